namespace RepCommon.Constantes
{
	public enum RepPriorities
	{
		RootPriority,
		Normal,
		NormalPRO,
		// Dans la transaction en cours du contexte
		TransactionCur
	}
}
