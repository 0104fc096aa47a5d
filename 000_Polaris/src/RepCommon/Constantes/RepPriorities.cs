namespace RepCommon.Constantes
{
	public enum RepPriorities
	{
		RootPriority,
		eLevel4,
		Normal,
		NormalPRO,
		TransactionCur,
		TLR
	}
}
