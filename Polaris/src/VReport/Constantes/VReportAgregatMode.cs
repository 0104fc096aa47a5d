/*
 * How a column combines in totals: not at all, summed, or averaged.
 */
namespace VReport.Constantes
{
	public enum VReportAgregatMode
	{
		None,
		Total,
		Average
	}
}
