/*
 * Holds the fields and the row number, and Applique updates that row by its no_<table> key,
 * returning the number so child instructions get it as their parent key.
 */
using System;
using System.Data.Common;
using System.Globalization;

namespace RepGestionBase.Replication
{
	// Mise à jour de la ligne de numéro No (sans numéro, rien).
	public class InsUpdateMagic : Instruction
	{
		private Field[] _Fields;
		private object _No;

		public InsUpdateMagic(string Table, Field Field, object No) : this(Table, new[] { Field }, No)
		{
		}

		public InsUpdateMagic(string Table, Field Field1, Field Field2, object No) : this(Table, new[] { Field1, Field2 }, No)
		{
		}

		public InsUpdateMagic(string Table, Field Field1, Field Field2, Field Field3, object No) : this(Table, new[] { Field1, Field2, Field3 }, No)
		{
		}

		public InsUpdateMagic(string Table, Field[] Fields, object No) : base(Table)
		{
			_Fields = Fields;
			_No = No;
		}

		protected internal override string Applique(DbCommand Command, Field CleParent)
		{
			// A null No converts to "", so nothing runs and "" is passed on to the children.
			string no = Convert.ToString(_No, CultureInfo.InvariantCulture);
			if (no != "")
				Execute(Command, string.Format("UPDATE {0} SET {1} WHERE {2} = {3}", Table, Affectations(_Fields, CleParent), Cle, Field.ToSQL(no)));
			return no;
		}
	}
}
