namespace RepCommon.Constantes
{
	public enum RepPriorities
	{
		RootPriority,
		Normales,
		eLevel4
	}
}
