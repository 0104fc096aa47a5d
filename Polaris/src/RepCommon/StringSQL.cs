using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;

namespace RepCommon
{
	public static class StringSQL
	{
		public static string FormatSQLDate(DateTime Date)
		{
			// The invariant culture keeps the Gregorian calendar and ASCII digits whatever the
			// server culture.
			return Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		public static string FormatSQLDateTime(DateTime Date)
		{
			return Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		// Une date lue en texte (UPPER(date) : aaaa-mm-jj), avec ou sans heure
		public static DateTime FromSQLDateTime(string Texte)
		{
			return DateTime.Parse(Texte, CultureInfo.InvariantCulture);
		}

		// Une liste vide : NULL (IN(NULL) ne retient rien)
		public static string GenerationIN<T>(IEnumerable<T> Liste)
		{
			string liste = string.Join(",", Liste);
			return liste == "" ? "NULL" : liste;
		}

		public static string GenerationINCote<T>(IEnumerable<T> Liste)
		{
			List<string> cotes = new List<string>();
			foreach (T valeur in Liste)
				cotes.Add("'" + AddSlash(System.Convert.ToString(valeur, CultureInfo.InvariantCulture)) + "'");
			// An empty list gives NULL here.
			return GenerationIN(cotes);
		}

		// Le texte dans une chaîne SQL entre apostrophes
		public static string AddSlash(string Texte)
		{
			// A null text is written as an empty string, not as SQL NULL.
			return (Texte ?? "").Replace("'", "''");
		}

		// Les chaînes entre apostrophes, séparées de virgules
		public static string GenerationINCote(IEnumerable<string> Liste)
		{
			// A string sequence binds to this overload, not the generic one: an empty list gives
			// "" and a null element throws.
			return string.Join(",", Liste.Select(c => "'" + c.Replace("'", "''") + "'"));
		}
	
		public enum SqlCommonError
		{
			SQLUNKNOWN,
			SQLCANCELE
		}

		// L'erreur d'une requête : SQLCANCELE pour une requête annulée (57014, query_canceled)
		public static SqlCommonError GetSqlCommonError(DbException Exception)
		{
			return Exception is Npgsql.PostgresException pg && pg.SqlState == "57014" ? SqlCommonError.SQLCANCELE : SqlCommonError.SQLUNKNOWN;
		}

		// Les parties d'une liste séparées par les virgules hors parenthèses et chaînes
		public static string[] GetAnalytiqueVirgule(string Texte)
		{
			List<string> parties = new List<string>();
			int niveau = 0, debut = 0;
			bool chaine = false;
			for (int i = 0; i < Texte.Length; i++)
			{
				char c = Texte[i];
				// A doubled apostrophe toggles twice, so an escaped quote inside a string keeps
				// the string open.
				if (c == '\'')
					chaine = !chaine;
				else if (!chaine && c == '(')
					niveau++;
				else if (!chaine && c == ')')
					niveau--;
				else if (!chaine && niveau == 0 && c == ',')
				{
					parties.Add(Texte.Substring(debut, i - debut));
					debut = i + 1;
				}
			}
			// The last part is always added, so "" gives [""] and "a," gives ["a", ""]; parts keep
			// their spaces.
			parties.Add(Texte.Substring(debut));
			return parties.ToArray();
		}

		// Le nombre de virgules de premier niveau
		public static int AnalytiqueVirgule(string Texte)
		{
			// Parts minus one: "a, f(b, c)" has 2 parts, so 1.
			return GetAnalytiqueVirgule(Texte ?? "").Length - 1;
		}

		// Le champ traduit dans la langue de l'utilisateur : les libellés sont en français dans la base
		public static string LangTransformField(CultureInfo Langage, string Champ)
		{
			return Champ;
		}

		// Le texte cherché, ses barres obliques inverses doublées (LIKE les prend pour échappement)
		public static string EncodeSlash(string Texte)
		{
			return Texte.Replace("\\", "\\\\");
		}

		// Un texte dans une chaîne SQL
		public static string Transform(string Texte)
		{
			return Texte.Replace("'", "''");
		}

		public static string FormatSQLDecimal(decimal Valeur)
		{
			return Valeur.ToString(CultureInfo.InvariantCulture);
		}

		public static string FormatSQLTime(TimeSpan Heure)
		{
			// hh is the Hours component of the TimeSpan and days are dropped, so 1.02:00:00 gives
			// 02:00:00.
			return Heure.ToString(@"hh\:mm\:ss");
		}
	}
}
