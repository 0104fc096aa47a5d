using System;

namespace RepMetier
{
	// La définition d'une table de l'objet métier ; EvConstruction complète chaque ligne créée sur elle.
	public class TRefTable
	{
		public class EventArgsConstruction : EventArgs
		{
			public TClassTable Parent { get; }

			public EventArgsConstruction(TClassTable Parent)
			{
				this.Parent = Parent;
			}
		}

		public event EventHandler<EventArgsConstruction> EvConstruction;

		public string Table { get; }
		public TypeInsWrite TypeInsWrite { get; set; }

		public TRefTable(string Table)
		{
			this.Table = Table;
		}

		internal void Construit(TClassTable Classe)
		{
			// Runs for every line built on this table, with the new line as Parent. It does
			// nothing without subscribers.
			EvConstruction?.Invoke(this, new EventArgsConstruction(Classe));
		}
	}
}
