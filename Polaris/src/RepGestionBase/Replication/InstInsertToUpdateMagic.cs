using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace RepGestionBase.Replication
{
	// Met à jour la ligne dont les colonnes clés ont les valeurs des champs (sans clés données : les champs qui ne sont pas des UField),
	// ou l'insère s'il n'y en a pas.
	public class InstInsertToUpdateMagic : Instruction
	{
		private string[] _Cles;
		private Field[] _Fields;

		public bool ForceUpdateMaster { get; set; }

		public InstInsertToUpdateMagic(string Table, string[] Cles, params Field[] Fields) : base(Table)
		{
			_Cles = Cles;
			_Fields = Fields;
		}

		/// <summary>
		/// With no keys given, every non-UField is a key, so only the UFields are updated.
		/// </summary>
		public InstInsertToUpdateMagic(string Table, Fields Fields) : this(Table, Fields.Where(f => !(f is UField)).Select(f => f.Nom).ToArray(), Fields.ToArray())
		{
		}

		protected internal override string Applique(DbCommand Command, Field CleParent)
		{
			List<KeyValuePair<string, string>> valeurs = Valeurs(_Fields, CleParent);
			// A NULL key is matched with IS NULL, since = NULL matches no row. There must be at
			// least one key, or nothing follows WHERE.
			string condition = string.Join(" AND ", valeurs.Where(v => _Cles.Contains(v.Key)).Select(v => v.Value == "NULL" ? v.Key + " IS NULL" : v.Key + " = " + v.Value));
			Field[] miseAJour = _Fields.Where(f => !_Cles.Contains(f.Nom)).ToArray();
			string no = null;
			// The UPDATE comes first, and the INSERT runs only when no row matched. If several
			// rows matched, the number of the first returned row is used.
			if (miseAJour.Length > 0)
				no = _Ligne(Command, string.Format("UPDATE {0} SET {1} WHERE {2} RETURNING *", Table, Affectations(miseAJour, CleParent), condition));
			else
				no = _Ligne(Command, string.Format("SELECT * FROM {0} WHERE {1}", Table, condition));
			if (no == null)
			{
				// The insert writes every field, keys included, and a UField is written as its
				// plain value.
				no = _Ligne(Command, string.Format("INSERT INTO {0} ({1}) VALUES ({2}) RETURNING *", Table,
					string.Join(", ", valeurs.Select(v => v.Key)), string.Join(", ", valeurs.Select(v => v.Value))));
			}
			return no;
		}

		// Le numéro de la première ligne que rend SQL ("" si la table n'a pas de colonne no_<table>), null sans ligne.
		private string _Ligne(DbCommand Command, string SQL)
		{
			Command.CommandText = SQL;
			using (DbDataReader reader = Command.ExecuteReader())
			{
				if (!reader.Read())
					return null;
				for (int i = 0; i < reader.FieldCount; i++)
				{
					if (reader.GetName(i) == Cle)
						return Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
				}
				return "";
			}
		}
	}
}
