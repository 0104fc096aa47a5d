using System;
using System.Collections.Generic;
using System.Globalization;

namespace RepCommon
{
	public static class StringSQL
	{
		public static string FormatSQLDate(DateTime Date)
		{
			return Date.ToString("yyyy-MM-dd");
		}

		public static string FormatSQLDateTime(DateTime Date)
		{
			return Date.ToString("yyyy-MM-dd HH:mm:ss");
		}

		// Une date lue en texte (UPPER(date) : aaaa-mm-jj), avec ou sans heure
		public static DateTime FromSQLDateTime(string Texte)
		{
			return DateTime.Parse(Texte, CultureInfo.InvariantCulture);
		}

		public static string GenerationIN<T>(IEnumerable<T> Liste)
		{
			return string.Join(",", Liste);
		}
	}
}
