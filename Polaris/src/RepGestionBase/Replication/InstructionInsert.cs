/*
 * Inserts a row, returns the key the database generated, and fills the matching MagicFields with
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace RepGestionBase.Replication
{
	public class InstructionInsert : Instruction
	{
		private Field[] _Fields;

		public InstructionInsert(string Table, Field[] Fields) : base(Table)
		{
			_Fields = Fields;
		}

		protected internal override string Applique(DbCommand Command, Field CleParent)
		{
			List<string> noms = new List<string>();
			List<string> valeurs = new List<string>();
			// An empty MagicField for this table's key is left out, so the database assigns the
			// key instead of receiving ''.
			Field[] fields = Array.FindAll(_Fields, f => !(f is MagicField && f.Nom == Cle && f.Valeur as string == ""));
			foreach (KeyValuePair<string, string> valeur in Valeurs(fields, CleParent))
			{
				noms.Add(valeur.Key);
				valeurs.Add(valeur.Value);
			}
			// With no columns left, DEFAULT VALUES is used, since an empty column list is not
			// valid SQL.
			Command.CommandText = noms.Count == 0 ? string.Format("INSERT INTO {0} DEFAULT VALUES RETURNING {1}", Table, Cle)
				: string.Format("INSERT INTO {0} ({1}) VALUES ({2}) RETURNING {3}", Table, string.Join(", ", noms), string.Join(", ", valeurs), Cle);
			string no = Convert.ToString(Command.ExecuteScalar(), CultureInfo.InvariantCulture);
			RenseigneMagic(_Fields, no);
			return no;
		}
	}
}
