/*
 * Value kinds that choose how PrintableFormater formats a key or cell.
 */
namespace VReport.Constantes
{
	public enum ElementFieldType
	{
		eNone,
		eText,
		eMonetary,
		eQuantity,
		eValue,
		eDate
	}
}
