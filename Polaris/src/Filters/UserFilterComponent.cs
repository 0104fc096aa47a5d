using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using RepCommon;
using RepGestionSQL;
using TemplateObjet.ParamsControl;
using Filters.Extractor;

namespace Filters
{
	// Le filtre d'un utilisateur (son filtre imposé et le filtre choisi) traduit en condition SQL sur la requête que reçoit FilterQuery.
	// Un critère porte sur une colonne d'une table de la requête, par son alias ; sur la clé no_<table> d'une table absente, par la première table de la requête qui a cette colonne ;
	// sinon la requête ne peut l'extraire et il est écarté.
	public class UserFilterComponent
	{
		/// <summary>
		/// Captures the table after FROM or JOIN and an optional alias, with or without AS. The
		/// lookahead keeps keywords such as WHERE or LEFT from being taken as the alias. "FROM
		/// facture f JOIN client c" gives facture/f and client/c.
		/// </summary>
		private static readonly Regex _TableRegex = new Regex(@"\b(?:FROM|JOIN)\s+(\w+)(?:\s+(?:AS\s+)?(?!(?:LEFT|RIGHT|INNER|OUTER|FULL|CROSS|NATURAL|JOIN|ON|USING|WHERE|GROUP|ORDER|HAVING|LIMIT|UNION)\b)(\w+))?", RegexOptions.IgnoreCase);
		private static readonly string[] _Operateurs = { "=", "<>", "<", "<=", ">", ">=", "LIKE" };

		private ISqlConnectionsPool _Pool;
		private Extractor.Filters _ForcedFilter;
		private Extractor.Filters _RAWFilter = new Extractor.Filters();
		/// <summary>
		/// Never null, because the setter turns null into "".
		/// </summary>
		private string _XMLFilter = "";
		/// <summary>
		/// Only ever added to, never cleared.
		/// </summary>
		private List<string> _ImpossibleExtractions = new List<string>();
		/// <summary>
		/// Pairs of lower-cased table name and alias, in query order. When there is no alias, the
		/// alias is the name itself.
		/// </summary>
		protected List<KeyValuePair<string, string>> _Tables = new List<KeyValuePair<string, string>>();
		/// <summary>
		/// Entries are "table.column", taken from the current schema only.
		/// </summary>
		protected HashSet<string> _Colonnes = new HashSet<string>();

		public UserFilterComponent(ISqlConnectionsPool Pool, IParamsValues UserParams, string XMLForcedFilter) : this(Pool, UserParams, XMLForcedFilter, "")
		{
		}

		public UserFilterComponent(ISqlConnectionsPool Pool, IParamsValues UserParams, string XMLForcedFilter, string XMLFilter)
		{
			_Pool = Pool;
			_ForcedFilter = Extractor.Filters.Lit(XMLForcedFilter);
			this.XMLFilter = XMLFilter;
		}

		public bool ActifDynamique { get; set; }

		public string XMLFilter
		{
			get { return _XMLFilter; }
			set
			{
				// The parsed filter and its text are always set together.
				_RAWFilter = Extractor.Filters.Lit(value);
				_XMLFilter = value ?? "";
			}
		}

		// La requête que reçoit FilterQuery
		public string FilteredSQLQuery { get; private set; } = "";

		public Extractor.Filters RAWFilter
		{
			get { return _RAWFilter; }
		}

		// Les tables (et alias) de la requête, et les colonnes de ces tables dans la base
		public void FilterQuery(string Query)
		{
			FilteredSQLQuery = Query;
			// Rebuilt on every call so that the tables of an earlier query do not remain.
			_Tables = new List<KeyValuePair<string, string>>();
			List<string> noms = new List<string>();
			foreach (Match match in _TableRegex.Matches(Query))
			{
				string table = match.Groups[1].Value.ToLower();
				// The alias keeps the case it was written in, while the name is lower-cased for
				// comparison with table_name.
				_Tables.Add(new KeyValuePair<string, string>(table, match.Groups[2].Success ? match.Groups[2].Value : table));
				// Quotes are doubled so each name stays a single SQL literal.
				noms.Add("'" + table.Replace("'", "''") + "'");
			}
			_Colonnes = new HashSet<string>();
			// With no table found there are no columns, so every criterion is dropped.
			if (noms.Count == 0)
				return;
			SQLDirectReader reader = new SQLDirectReader(_Pool, "SELECT table_name, column_name FROM information_schema.columns WHERE table_schema = current_schema() AND table_name IN (" + string.Join(", ", noms) + ")");
			reader.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			{
				while (SqlDataResult.DataReader.Read())
					_Colonnes.Add(SqlDataResult.DataReader.GetString(0) + "." + SqlDataResult.DataReader.GetString(1));
			};
			reader.Execute(null);
		}

		public void AddImpossibleExtraction(IEnumerable<string> Extractions)
		{
			_ImpossibleExtractions.AddRange(Extractions);
		}

		// Les conditions du filtre imposé et du filtre choisi, jointes par AND ; "" s'il n'y en a pas
		public virtual string SQLFilter
		{
			get
			{
				List<string> conditions = new List<string>();
				// The forced filter comes first, then the chosen one, and both always apply
				// together.
				foreach (Extractor.Filters filtre in new Extractor.Filters[] { _ForcedFilter, _RAWFilter })
				{
					foreach (Critere critere in filtre.Criteres)
					{
						string condition = Condition(critere);
						if (condition != null)
							conditions.Add(condition);
					}
				}
				// Empty when no criterion yields a condition.
				return string.Join(" AND ", conditions);
			}
		}

		private string Condition(Critere Critere)
		{
			string colonne = Colonne(Critere.Table.ToLower(), Critere.Champ.ToLower());
			// A criterion is dropped, not rejected, when its column cannot be resolved, its
			// Extraction is listed as impossible, or it has no values.
			if (colonne == null || _ImpossibleExtractions.Contains(Critere.Extraction) || Critere.Valeurs.Count == 0)
				return null;
			string operateur = Critere.Operateur.ToUpper();
			if (Array.IndexOf(_Operateurs, operateur) < 0)
				throw new NotSupportedException(Critere.Operateur);

			List<string> valeurs = Critere.Valeurs.ConvertAll(Valeur);
			// For any other operator only the first value is used.
			if (valeurs.Count > 1 && operateur == "=")
				return colonne + " IN (" + string.Join(", ", valeurs) + ")";
			if (valeurs.Count > 1 && operateur == "<>")
				return colonne + " NOT IN (" + string.Join(", ", valeurs) + ")";
			return colonne + " " + operateur + " " + valeurs[0];
		}

		private string Colonne(string Table, string Champ)
		{
			// The table is looked up by exact name first. A no_<table> key then falls back to the
			// first table in the query with that column, e.g. no_client resolved through facture
			// as "f.no_client".
			foreach (KeyValuePair<string, string> table in _Tables)
				if (table.Key == Table && _Colonnes.Contains(Table + "." + Champ))
					return table.Value + "." + Champ;
			if (Champ == "no_" + Table)
				foreach (KeyValuePair<string, string> table in _Tables)
					if (_Colonnes.Contains(table.Key + "." + Champ))
						return table.Value + "." + Champ;
			return null;
		}

		private string Valeur(string Texte)
		{
			// Null becomes ''. Quotes are doubled, so l'eau becomes 'l''eau'.
			return "'" + (Texte ?? "").Replace("'", "''") + "'";
		}
	}
}
