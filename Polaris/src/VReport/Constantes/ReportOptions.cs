/*
 * Report switches combined as bits: title, label lookup, grouping, repeated headings.
 */
using System;

namespace VReport.Constantes
{
	[Flags]
	public enum ReportOptions
	{
		Title = 1,
		AutomatedDatasRequest = 2,
		EnhancedGroupBy = 4,
		MultiList = 8
	}
}
