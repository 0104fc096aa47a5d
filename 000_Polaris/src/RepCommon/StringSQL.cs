using System;
using System.Collections.Generic;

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

		public static string GenerationIN<T>(IEnumerable<T> Liste)
		{
			return string.Join(",", Liste);
		}
	}
}
