using System.Collections.Generic;
using System.Data.Common;
using RepCommon;

namespace RepGestionBase.Replication
{
	// Met en quarantaine (quarantaine = 1) les lignes de la table dont les numéros sont donnés.
	public class InstQuarantaineMasse : Instruction
	{
		public List<string> ListNo { get; }

		public InstQuarantaineMasse(string Table, List<string> ListNo) : base(Table)
		{
			this.ListNo = ListNo;
		}

		protected internal override string Applique(DbCommand Command, Field CleParent)
		{
			// Returns null: children receive NULL in place of an empty parent key.
			Execute(Command, string.Format("UPDATE {0} SET quarantaine = 1 WHERE {1} IN ({2})", Table, Cle, StringSQL.GenerationIN(ListNo)));
			return null;
		}
	}
}
