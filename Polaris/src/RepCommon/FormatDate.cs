/*
 * Checks and parses typed dates with fr-FR rules and times with invariant rules, from the format
 * lists below.
 */
using System;
using System.Globalization;

namespace RepCommon
{
	// Les dates et heures saisies à la française (jj/mm/aaaa, jj/mm/aa, jj/mm ; hh:mm)
	public static class FormatDate
	{
		private static readonly string[] _Dates = { "d/M/yyyy", "d/M/yy", "d/M", "d-M-yyyy", "d.M.yyyy", "yyyy-M-d" };
		/// <summary>
		/// "14h" and "14h30" are accepted as well as "14:30" and "14:30:15".
		/// </summary>
		private static readonly string[] _Heures = { "H:m", "H:m:s", "H\\hm", "H\\h" };

		/// <summary>
		/// True if the text fits any date format or any time format.
		/// </summary>
		public static bool IsPossibleDate(string Texte)
		{
			DateTime date;
			return DateTime.TryParseExact(Texte, _Dates, CultureInfo.GetCultureInfo("fr-FR"), DateTimeStyles.None, out date)
				|| DateTime.TryParseExact(Texte, _Heures, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
		}

		/// <summary>
		/// Throws FormatException on text that fits no date format; "5/3" takes the current year.
		/// </summary>
		public static DateTime GetDate(string Texte)
		{
			return DateTime.ParseExact(Texte, _Dates, CultureInfo.GetCultureInfo("fr-FR"), DateTimeStyles.None);
		}

		public static TimeSpan GetTime(string Texte)
		{
			return DateTime.ParseExact(Texte, _Heures, CultureInfo.InvariantCulture, DateTimeStyles.None).TimeOfDay;
		}
	}
}
