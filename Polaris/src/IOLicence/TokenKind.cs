namespace IOLicence
{
	// Le jeton de licence d'un profil (profil.token)
	public enum TokenKind
	{
		/// <summary>
		/// The underlying values are 0 and 1, in this order.
		/// </summary>
		T_PROPRIETAIRE,
		T_CAISSE
	}
}
