namespace RepMetier.Gestion
{
	// Codes des contrôles des ventes et factures (CheckData) ; MCE_NO_LIGNE_VENTE : le 3 de MetierFacture, aucune ligne
	public enum MCErrors
	{
		MCE_NO_LIGNE_VENTE = 3,
		/// <summary>
		/// The members that follow take 102 to 105.
		/// </summary>
		MCE_VTE_EN_GROS_NON_VALIDE = 101,
		MCE_MEMBRES_ECART_REMISE,
		MCE_ECART_REMISE_COMMANDE,
		MCE_VTE_EN_GROS_SAUF_REMISE,
		MCE_ECART_REMISE
	}
}
