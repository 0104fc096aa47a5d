namespace RepCommon.Constantes
{
	// État d'une commande client du site (si_entcdecli.etat).
	public enum EtatEntcdecli
	{
		/// <summary>
		/// The explicit values match stored etat numbers, so don't renumber them.
		/// </summary>
		Reappro = 1,
		Receptionne = 2,
		Expediee = 3
	}
}
