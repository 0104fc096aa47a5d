namespace RepCommon
{
	// Présentation des clients dans les listes (paramètre TypeMembre)
	public enum TypeMembre
	{
		/// <summary>
		/// No explicit values: reordering the members changes their underlying numbers.
		/// </summary>
		nom_prenom,
		nom,
		prenom_nom
	}
}
