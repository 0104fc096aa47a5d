/*
 * Kinds of report line; the PDF renderer draws each differently.
 */
namespace VReport.Constantes
{
	public enum LineType
	{
		Header,
		Detail,
		Total,
		GrandTotal
	}
}
