namespace RepCommon
{
	// Présentations des magasins et des vendeurs dans les listes (paramètres TypeMagasin, TypeVendeur)
	public static class Formats
	{
		/// <summary>
		/// Members are numbered from 0 in declaration order; inserting one renumbers the rest.
		/// </summary>
		public enum TypeMagasin
		{
			Numero,
			Code,
			Nom,
			Code_et_nom,
			Nom_et_libellecourt,
			LibelleCourt
		}

		public enum TypeVendeur
		{
			Code,
			Nom,
			Prenom,
			Code_et_nom,
			Code_et_prenom,
			Code_et_nom_court,
			Code_et_prenom_court,
			Nom_Prenom,
			Prenom_Nom
		}
	}
}
