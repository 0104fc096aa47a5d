using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DesignProgress;
using Filters.Extractor;
using RepGestionSQL;
using TemplateObjet.ParamsControl;

namespace Filters
{
	// Le filtre d'une liste : le filtre de l'utilisateur, plus sa condition de quarantaine sur la colonne quarantaine de la première table de la requête ;
	// ses catégories sont les tables de la requête et leurs colonnes ; No_OwnedFilter/Name_OwnedFilter nomment le filtre gardé choisi (mr_filtre).
	public class FilterComponent : UserFilterComponent, IEnumerable<KeyValuePair<string, List<SQLExtractedCategory>>>
	{
		public event EventHandler SelectionChanged;

		/// <summary>
		/// Set only by AddBuiltinCategories. Until then Count is 0 and enumeration yields nothing.
		/// </summary>
		private bool _Categories;

		public FilterComponent(ISqlConnectionsPool Pool, IParamsValues UserParams, string XMLForcedFilter) : base(Pool, UserParams, XMLForcedFilter)
		{
		}

		public bool ActiveHaving { get; set; }
		public bool RestrictQuarantines { get; set; }
		public string No_OwnedFilter { get; set; } = "";
		public string Name_OwnedFilter { get; set; } = "";

		/// <summary>
		/// This hides the base property, so SelectionChanged is raised only when the setter is
		/// reached through this type.
		/// </summary>
		public new string XMLFilter
		{
			get { return base.XMLFilter; }
			set
			{
				base.XMLFilter = value;
				SelectionChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public void ResetFilter()
		{
			// Empty XML parses to an empty filter, so the criteria and the quarantine choice both
			// go.
			XMLFilter = "";
		}

		// Les lignes de la catégorie (une table) se limitent à celles que Include ajoute par leur clé no_<table>
		public void ExcludeAll(string Categorie)
		{
			// Any criterion on this table is removed first, so exactly one no_<table> criterion
			// remains. It has no values until Include adds one.
			RAWFilter.Criteres.RemoveAll(c => c.Table == Categorie);
			RAWFilter.Criteres.Add(new Critere { Table = Categorie, Champ = "no_" + Categorie });
			XMLFilter = RAWFilter.ToXml();
		}

		public void Include(string Categorie, string Valeur)
		{
			// The criterion created by ExcludeAll for this category must already exist.
			RAWFilter.Criteres.Find(c => c.Table == Categorie && c.Champ == "no_" + Categorie).Valeurs.Add(Valeur);
			XMLFilter = RAWFilter.ToXml();
		}

		// Les catégories du filtre sont celles de la requête
		public void AddBuiltinCategories()
		{
			_Categories = true;
		}

		// La colonne quarantaine de la première table de la requête ; "0" si elle n'en a pas
		public string ColonneQuarantaine
		{
			get
			{
				// Key is the table name and Value is the alias, so "FROM facture f" gives
				// "f.quarantaine".
				if (_Tables.Count > 0 && _Colonnes.Contains(_Tables[0].Key + ".quarantaine"))
					return _Tables[0].Value + ".quarantaine";
				return "0";
			}
		}

		public override string SQLFilter
		{
			get
			{
				string filtre = base.SQLFilter;
				string quarantaine = null;
				// Without a quarantine column, OnlyNormal adds nothing, while OnlyQuarantine gives
				// "0 <> 0", which matches no row.
				if (RAWFilter.QuarantineMethod == Extractor.Filters.QuarantineState.OnlyNormal && ColonneQuarantaine != "0")
					quarantaine = ColonneQuarantaine + " = 0";
				else if (RAWFilter.QuarantineMethod == Extractor.Filters.QuarantineState.OnlyQuarantine)
					quarantaine = ColonneQuarantaine + " <> 0";
				if (quarantaine == null)
					return filtre;
				// For example, "f.x = '1'" with OnlyNormal gives "f.x = '1' AND f.quarantaine =
				// 0".
				return filtre == "" ? quarantaine : filtre + " AND " + quarantaine;
			}
		}

		// Les critères ne portent pas sur des agrégats
		public string SQLFilterHaving
		{
			get { return ""; }
		}

		public bool FilterActive
		{
			// Only the chosen filter counts here. The forced filter alone does not make it active.
			get { return RAWFilter.Criteres.Count > 0 || RAWFilter.QuarantineMethod != Extractor.Filters.QuarantineState.All; }
		}

		public int Count
		{
			get { return _Categories ? _Tables.Count : 0; }
		}

		public FilterShowData[] GetTextualFilters(Traitment Source, CultureInfo Culture, bool Detail)
		{
			List<FilterShowData> textes = new List<FilterShowData>();
			foreach (Critere critere in RAWFilter.Criteres)
				textes.Add(new FilterShowData(critere.Table + "." + critere.Champ, critere.Operateur + " " + string.Join(", ", critere.Valeurs)));
			return textes.ToArray();
		}

		public IEnumerator<KeyValuePair<string, List<SQLExtractedCategory>>> GetEnumerator()
		{
			if (!_Categories)
				yield break;
			foreach (KeyValuePair<string, string> table in _Tables)
			{
				List<SQLExtractedCategory> colonnes = new List<SQLExtractedCategory>();
				foreach (string colonne in _Colonnes)
					if (colonne.StartsWith(table.Key + "."))
						colonnes.Add(new SQLExtractedCategory(table.Key, colonne.Substring(table.Key.Length + 1)));
				yield return new KeyValuePair<string, List<SQLExtractedCategory>>(table.Key, colonnes);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
