namespace RepCommon.Constantes
{
	public enum RepPriorities
	{
		RootPriority,
		eLevel4
	}
}
