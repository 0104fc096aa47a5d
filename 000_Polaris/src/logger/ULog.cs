using System.Collections.Generic;
using System.Data.Common;

namespace logger
{
	// Journal d'un traitement : ses lignes, et celles des opérations filles qui se propagent.
	public class ULog
	{
		private ULog _Parent;
		private List<string> _Lignes = new List<string>();

		public AuditNF525 NF525 { get; }
		public bool Propagate { get; set; }

		public ULog(DbConnection Connexion) : this(new AuditNF525(Connexion), null)
		{
		}

		private ULog(AuditNF525 NF525, ULog Parent)
		{
			this.NF525 = NF525;
			_Parent = Parent;
		}

		public ULog CreateLogOperation(string Nom)
		{
			return new ULog(NF525, this);
		}

		public void Info(string Message)
		{
			_Ajoute(Message);
		}

		private void _Ajoute(string Ligne)
		{
			_Lignes.Add(Ligne);
			if (Propagate && _Parent != null)
			{
				_Parent._Ajoute(Ligne);
			}
		}

		public override string ToString()
		{
			return string.Join("\n", _Lignes);
		}
	}
}
