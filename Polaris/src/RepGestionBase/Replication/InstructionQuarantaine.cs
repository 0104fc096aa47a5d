/*
 * Sets or clears a row's quarantaine flag, or deletes the row only if it is flagged, and returns
 * the row number.
 */
using System.Data.Common;

namespace RepGestionBase.Replication
{
	public class InstructionQuarantaine : Instruction
	{
		private string _No;
		private TypeQuarantaine _Type;

		public InstructionQuarantaine(string Table, string No, TypeQuarantaine Type) : base(Table)
		{
			_No = No;
			_Type = Type;
		}

		protected internal override string Applique(DbCommand Command, Field CleParent)
		{
			// Any type other than Quarantaine and Restauration, which means JeterQuarantaine,
			// deletes; the quarantaine <> 0 test leaves a row that is not in quarantine untouched.
			if (_Type == TypeQuarantaine.Quarantaine)
				Execute(Command, string.Format("UPDATE {0} SET quarantaine = 1 WHERE {1} = {2}", Table, Cle, Field.ToSQL(_No)));
			else if (_Type == TypeQuarantaine.Restauration)
				Execute(Command, string.Format("UPDATE {0} SET quarantaine = 0 WHERE {1} = {2}", Table, Cle, Field.ToSQL(_No)));
			else
				Execute(Command, string.Format("DELETE FROM {0} WHERE {1} = {2} AND quarantaine <> 0", Table, Cle, Field.ToSQL(_No)));
			return _No;
		}
	}
}
