/*
 * Seven priority values, numbered 0 to 6 in declaration order.
 */
namespace RepCommon.Constantes
{
	public enum RepPriorities
	{
		RootPriority,
		Normales,
		eLevel4,
		Normal,
		NormalPRO,
		TransactionCur,
		TLR
	}
}
