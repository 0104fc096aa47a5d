/*
 * Reads the current schema's catalog into a name-keyed map of tables. Columns come first, in
 * ordinal order, because the second query turns each foreign key's column names into positions
 * within those column lists. Each foreign key is then stored twice: on the table that carries it,
 * pointing up at the referenced table, and on the referenced table, pointing down at the carrier.
 * In both entries the positions refer to the other table's columns. Both queries run on the
 * caller's connection, which stays open afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace RepGestionSQL
{
	// Le schéma de la base, lu dans son catalogue : tables, colonnes et clés étrangères avec leur règle de suppression.
	public class BaseSchema
	{
		private Dictionary<string, DescriptionTable> _Tables = new Dictionary<string, DescriptionTable>();

		public BaseSchema(DbConnection Connexion)
		{
			_Lit(Connexion, "SELECT table_name::text, column_name::text FROM information_schema.columns WHERE table_schema = current_schema() ORDER BY table_name, ordinal_position", reader =>
			{
				_Table(reader.GetString(0)).Champs.Add(new DescriptionChamp(reader.GetString(1)));
			});
			_Lit(Connexion, "SELECT c.conname::text, t.relname::text, f.relname::text, c.confdeltype::text,"
				+ " ARRAY(SELECT a.attname::text FROM unnest(c.conkey) WITH ORDINALITY AS k(n, i) JOIN pg_attribute AS a ON (a.attrelid = c.conrelid AND a.attnum = k.n) ORDER BY k.i),"
				+ " ARRAY(SELECT a.attname::text FROM unnest(c.confkey) WITH ORDINALITY AS k(n, i) JOIN pg_attribute AS a ON (a.attrelid = c.confrelid AND a.attnum = k.n) ORDER BY k.i)"
				+ " FROM pg_constraint AS c JOIN pg_class AS t ON (t.oid = c.conrelid) JOIN pg_class AS f ON (f.oid = c.confrelid)"
				+ " WHERE c.contype = 'f' AND t.relnamespace = current_schema()::regnamespace", reader =>
			{
				string table = reader.GetString(1);
				string parent = reader.GetString(2);
				ActionRule regle;
				// These are PostgreSQL's confdeltype codes c, n and d; any other code, such as no
				// action or restrict, becomes Nothing.
				switch (reader.GetString(3))
				{
					case "c": regle = ActionRule.Cascade; break;
					case "n": regle = ActionRule.SetToNull; break;
					case "d": regle = ActionRule.SetToDefault; break;
					default: regle = ActionRule.Nothing; break;
				}
				// Column 5 holds the referenced columns and column 4 the carrying ones, so each
				// entry indexes into the Champs of its ForeignTable.
				_Table(table).RelationMontante.Add(new DescriptionRelation(reader.GetString(0), parent, _Index(parent, (string[])reader.GetValue(5)), regle));
				_Table(parent).RelationDescendante.Add(new DescriptionRelation(reader.GetString(0), table, _Index(table, (string[])reader.GetValue(4)), regle));
			});
		}

		public DescriptionTable ReturnObject(string Table)
		{
			return _Tables[Table];
		}

		private DescriptionTable _Table(string Nom)
		{
			DescriptionTable table;
			if (!_Tables.TryGetValue(Nom, out table))
			{
				table = new DescriptionTable();
				_Tables.Add(Nom, table);
			}
			return table;
		}

		private List<int> _Index(string Table, string[] Colonnes)
		{
			List<int> index = new List<int>();
			foreach (string colonne in Colonnes)
			{
				// FindIndex yields -1 for a name that is not among the table's columns.
				index.Add(_Table(Table).Champs.FindIndex(champ => champ.Nom == colonne));
			}
			return index;
		}

		private static void _Lit(DbConnection Connexion, string SQL, Action<IDataReader> Ligne)
		{
			SQLDirectReader reader = new SQLDirectReader(Connexion, SQL);
			reader.DatasTraitment += (r, result) =>
			{
				while (result.DataReader.Read())
				{
					Ligne(result.DataReader);
				}
			};
			reader.Execute(null);
		}
	}
}
