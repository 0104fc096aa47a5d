/*
 * Updates one row by its no_<table> key, combines UField columns with their current value, and
 * returns the number for the children.
 */
using System.Data.Common;

namespace RepGestionBase.Replication
{
	public class InstructionUpdate : Instruction
	{
		private Field[] _Fields;
		private string _No;

		public InstructionUpdate(string Table, Field[] Fields, string No) : base(Table)
		{
			_Fields = Fields;
			_No = No;
		}

		protected internal override string Applique(DbCommand Command, Field CleParent)
		{
			Execute(Command, string.Format("UPDATE {0} SET {1} WHERE {2} = {3}", Table, Affectations(_Fields, CleParent), Cle, Field.ToSQL(_No)));
			return _No;
		}
	}
}
