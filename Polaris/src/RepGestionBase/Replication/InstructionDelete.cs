/*
 * Deletes one row by its no_<table> key and returns that number, so child instructions receive it
 * as their parent key.
 */
using System.Data.Common;

namespace RepGestionBase.Replication
{
	public class InstructionDelete : Instruction
	{
		private string _No;

		public InstructionDelete(string Table, string No) : base(Table)
		{
			_No = No;
		}

		protected internal override string Applique(DbCommand Command, Field CleParent)
		{
			Execute(Command, string.Format("DELETE FROM {0} WHERE {1} = {2}", Table, Cle, Field.ToSQL(_No)));
			return _No;
		}
	}
}
