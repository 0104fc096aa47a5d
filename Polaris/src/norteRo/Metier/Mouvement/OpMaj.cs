namespace norteRo.Metier.Mouvement
{
	/// <summary>
	/// État de mise à jour d'un bon (colonne maj : 0 brouillon ou erreur, 1 contrôlé, 2 clôturé) ;
	/// à l'enregistrement d'un bon d'entrée, ce qu'il met à jour (All : stock et prix moyen, None : le stock seul)
	/// </summary>
	public enum OpMaj
	{
		BrouillonOuErreur = 0,
		/// <summary>
		/// None has the same value as BrouillonOuErreur, so a stored 0 reads as either name.
		/// </summary>
		None = 0,
		ControleReussi = 1,
		Cloture = 2,
		All = 3
	}
}
