using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using LoadResources;

namespace RepGestionSQL.AutoSql
{
	// Requête d'objets T : chaque champ public marqué AutoSqlAttribute est une colonne du SELECT ;
	// dans Where, Having et OrderBy, @@Champ désigne l'expression de ce champ.
	public class AutoSqlQuery<T> where T : IAutoSql
	{
		/// <summary>
		/// Words that can follow a table name in From without being its alias. "client c JOIN"
		/// gives c, while "client JOIN" gives no alias.
		/// </summary>
		private static readonly string[] _MotsCles = { "left", "right", "inner", "outer", "full", "cross", "join", "on", "using", "natural", "lateral", "where", "and", "or" };

		public string From { get; set; }
		public string Where { get; set; }
		public string Having { get; set; }
		public string GroupBy { get; set; }
		// Tri quand le pager n'en donne pas
		public string OrderBy { get; set; }

		public AutoSqlQuery(string From, string Where, string Having = null, string GroupBy = null, string OrderBy = "")
		{
			this.From = From;
			this.Where = Where;
			this.Having = Having;
			this.GroupBy = GroupBy;
			this.OrderBy = OrderBy;
		}

		// Les champs lus, dans l'ordre du SELECT
		public static IEnumerable<(FieldInfo Champ, AutoSqlAttribute Attribut)> Champs
		{
			get
			{
				// Select() and Remplit both walk this same sequence, so column i of a row is field
				// i here.
				return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)
					.Select(f => (f, f.GetCustomAttribute<AutoSqlAttribute>()))
					.Where(c => c.Item2 != null);
			}
		}

		// L'expression SQL du champ, chaque {table} remplacé par l'alias de la table dans From (son nom, sans alias)
		public string Expression(string Champ)
		{
			foreach (var c in Champs)
			{
				if (c.Champ.Name == Champ)
				{
					// With SQL "{client}.nom" and From "client c JOIN ...", this gives "c.nom".
					return Regex.Replace(c.Attribut.SQL, @"\{(\w+)\}", m => _Alias(m.Groups[1].Value));
				}
			}
			// An unknown name in @@Champ or in Sort ends up here.
			throw new ArgumentException(LoadPack.StringFormat("{0} n'a pas de champ {1}", typeof(T).Name, Champ));
		}

		private string _Alias(string Table)
		{
			// The lookbehind keeps "x.client" and "sousclient" from matching "client". The first
			// match not followed by a keyword gives the alias.
			foreach (Match m in Regex.Matches(From, @"(?<![\w.])" + Regex.Escape(Table) + @"\s+(?:as\s+)?(\w+)", RegexOptions.IgnoreCase))
			{
				if (!_MotsCles.Contains(m.Groups[1].Value.ToLower()))
				{
					return m.Groups[1].Value;
				}
			}
			return Table;
		}

		// Le texte, chaque @@Champ remplacé par son expression
		public string Substitue(string Texte)
		{
			// A null text gives "". GroupBy is never passed through here, so it is sent as
			// written.
			return Regex.Replace(Texte ?? "", @"@@(\w+)", m => Expression(m.Groups[1].Value));
		}

		public string Select()
		{
			return "SELECT " + string.Join(", ", Champs.Select(c => Expression(c.Champ.Name)));
		}

		// FROM, WHERE, GROUP BY, HAVING
		public string Corps()
		{
			string sql = " FROM " + From;
			if (!string.IsNullOrWhiteSpace(Where))
			{
				sql += " WHERE " + Substitue(Where);
			}
			if (!string.IsNullOrWhiteSpace(GroupBy))
			{
				sql += " GROUP BY " + GroupBy;
			}
			if (!string.IsNullOrWhiteSpace(Having))
			{
				sql += " HAVING " + Substitue(Having);
			}
			return sql;
		}

		// ORDER BY : les champs du tri (« -Champ » : décroissant), ou OrderBy, puis la clé
		public string OrderByClause(string Sort)
		{
			List<string> tri = new List<string>();
			List<string> champs = new List<string>();
			// "nom,-date" gives "<nom> , <date> DESC". A sort given here replaces OrderBy.
			foreach (string s in (Sort ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string champ = s.Trim().TrimStart('-');
				champs.Add(champ);
				tri.Add(Expression(champ) + (s.Trim().StartsWith("-") ? " DESC" : ""));
			}
			if (tri.Count == 0 && !string.IsNullOrWhiteSpace(OrderBy))
			{
				tri.Add(Substitue(OrderBy));
			}
			// Key fields not already sorted on are added last, so rows equal on the sort still
			// come in a fixed order.
			foreach (var c in Champs.Where(c => c.Attribut.PK && !champs.Contains(c.Champ.Name)))
			{
				tri.Add(Expression(c.Champ.Name));
			}
			// Without a sort, an OrderBy or a key field, no ORDER BY clause is written.
			return tri.Count == 0 ? "" : " ORDER BY " + string.Join(", ", tri);
		}

		// L'objet d'une ligne lue par Select()
		public T Remplit(IDataReader Ligne)
		{
			// true allows a constructor that is not public.
			T objet = (T)Activator.CreateInstance(typeof(T), true);
			int i = 0;
			// PostFill runs once every field has been set.
			foreach (var c in Champs)
			{
				c.Champ.SetValue(objet, AutoSqlConvert.Convertit(Ligne.GetValue(i++), c.Champ.FieldType));
			}
			(objet as IAutoSqlFillExt)?.PostFill();
			return objet;
		}
	}
}
