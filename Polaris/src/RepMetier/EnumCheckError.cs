namespace RepMetier
{
	// Erreurs de contrôle communes aux objets métier (numéros de leur ListCheckData).
	public enum EnumCheckError
	{
		/// <summary>
		/// The same numbers as in a ListCheckData result list.
		/// </summary>
		CHECK_ERROR_CODE = 1,
		CHECK_ERROR_LIBELLE = 2,
		CHECK_ERROR_CODE_ALREADYEXIST = 3
	}
}
