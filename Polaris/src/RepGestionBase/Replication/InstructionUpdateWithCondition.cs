using System.Data.Common;
using System.Linq;

namespace RepGestionBase.Replication
{
	// Mise à jour des lignes qui répondent à la condition ({0}, {1}… : les valeurs SQL des champs de Conditions).
	public class InstructionUpdateWithCondition : Instruction
	{
		private Field[] _Fields;
		private string _Condition;
		private Field[] _Conditions;

		public bool ForceUpdateMaster { get; set; }
		// Vrai si la mise à jour a échoué
		public bool Erreur { get; set; }

		public InstructionUpdateWithCondition(string Table, Field[] Fields, string Condition, Field[] Conditions) : base(Table)
		{
			_Fields = Fields;
			_Condition = Condition;
			_Conditions = Conditions;
		}

		protected internal override string Applique(DbCommand Command, Field CleParent)
		{
			// Example: Condition "a = {0} AND b = {1}" with field values 5 and "x" gives a = 5 AND
			// b = 'x'.
			string condition = string.Format(_Condition, Valeurs(_Conditions, CleParent).Select(v => (object)v.Value).ToArray());
			Execute(Command, string.Format("UPDATE {0} SET {1} WHERE {2}", Table, Affectations(_Fields, CleParent), condition));
			// Several rows may change, so children receive null as their parent number.
			return null;
		}
	}
}
