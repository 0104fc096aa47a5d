using System.Collections.Generic;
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
			List<string> affectations = new List<string>();
			foreach (KeyValuePair<string, string> valeur in Valeurs(_Fields, CleParent))
				affectations.Add(valeur.Key + " = " + valeur.Value);
			Execute(Command, string.Format("UPDATE {0} SET {1} WHERE {2} = {3}", Table, string.Join(", ", affectations), Cle, Field.ToSQL(_No)));
			return _No;
		}
	}
}
