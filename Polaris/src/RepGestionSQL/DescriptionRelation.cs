using System.Collections.Generic;

namespace RepGestionSQL
{
	// Une clé étrangère vue d'une de ses tables : ForeignTable est l'autre table, ForeignIndex les rangs de ses colonnes dans ses Champs.
	public class DescriptionRelation
	{
		public string Name { get; }
		public string ForeignTable { get; }
		/// <summary>
		/// One rank per key column, in constraint order. The value is -1 where the column was not
		/// read.
		/// </summary>
		public List<int> ForeignIndex { get; }
		public ActionRule TypeDelete { get; }

		public DescriptionRelation(string Name, string ForeignTable, List<int> ForeignIndex, ActionRule TypeDelete)
		{
			this.Name = Name;
			this.ForeignTable = ForeignTable;
			this.ForeignIndex = ForeignIndex;
			this.TypeDelete = TypeDelete;
		}
	}
}
