using System.Collections.Generic;
using System.Globalization;

namespace RepCommon
{
	public static class FormatString
	{
		// Les parties non vides, séparées d'une espace.
		public static string SansChaineVide(params string[] Chaines)
		{
			List<string> parties = new List<string>();
			foreach (string chaine in Chaines)
			{
				// Null, empty and blank parts are dropped and kept parts are trimmed: (" a ",
				// null, "b") gives "a b".
				if (!string.IsNullOrWhiteSpace(chaine))
				{
					parties.Add(chaine.Trim());
				}
			}
			return string.Join(" ", parties);
		}

		// Le texte sans ses accents (é : e).
		public static string RemoveDiacritics(string Chaine)
		{
			System.Text.StringBuilder texte = new System.Text.StringBuilder();
			// FormD splits é into e plus a combining accent, which is dropped; FormC recomposes
			// the rest. Null gives "".
			foreach (char c in (Chaine ?? "").Normalize(System.Text.NormalizationForm.FormD))
				if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
					texte.Append(c);
			return texte.ToString().Normalize(System.Text.NormalizationForm.FormC);
		}

		// Le texte pour une chaîne SQL entre apostrophes.
		public static string SqlEscape(string Chaine)
		{
			return Chaine.Replace("'", "''");
		}

		// Majuscule initiale, le reste en minuscules.
		public static string Style(string Chaine)
		{
			if (string.IsNullOrEmpty(Chaine))
			{
				return "";
			}
			// Only the first character is raised: "jEAN" gives "Jean".
			return Chaine.Substring(0, 1).ToUpper() + Chaine.Substring(1).ToLower();
		}

		// Chaque partie d'un prénom composé avec sa majuscule : « jean-marie » donne « Jean-Marie ».
		public static string StylePrenom(string Prenom)
		{
			char[] lettres = (Prenom ?? "").ToLower().ToCharArray();
			for (int i = 0; i < lettres.Length; i++)
			{
				// A space also starts a part: "anne marie" gives "Anne Marie". Null gives "".
				if (i == 0 || lettres[i - 1] == ' ' || lettres[i - 1] == '-')
				{
					lettres[i] = char.ToUpper(lettres[i]);
				}
			}
			return new string(lettres);
		}
	
		public static bool IsInt64(string Texte)
		{
			long valeur;
			// Only a leading sign is allowed, with no spaces or separators. Values beyond the long
			// range give false.
			return long.TryParse(Texte, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out valeur);
		}

		// Un nombre, décimales après une virgule ou un point
		public static bool IsNumeric(string Texte)
		{
			decimal valeur;
			// The comma becomes a point, so "1,5" and "1.5" both pass. Surrounding spaces and a
			// sign are accepted.
			return decimal.TryParse((Texte ?? "").Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out valeur);
		}

		// Une adresse électronique (nom@domaine.ext)
		public static bool IsMail(string Texte)
		{
			// Needs exactly one @, no whitespace, and at least one dot after the @.
			return Texte != null && System.Text.RegularExpressions.Regex.IsMatch(Texte, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
		}
	}
}
