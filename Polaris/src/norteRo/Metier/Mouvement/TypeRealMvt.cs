namespace norteRo.Metier.Mouvement
{
	/// <summary>
	/// Type réel d'un bon de mouvement entre magasins (mvtmagasin.typeent, 16 bits hauts de MetierMvt.TypeUniversalMvt) :
	/// l'émission d'un transfert est au magasin émetteur (no_magasinlien : le récepteur), sa réception au récepteur
	/// </summary>
	public enum TypeRealMvt
	{
		AjustementStock = 8,
		ReceptionFournisseur = 16,
		EmissionStock = 32,
		CommandeInterne = 64,
		ReceptionStock = 128,
		/// <summary>
		/// 192 is 128 plus 64, so a bit test against ReceptionStock or CommandeInterne also matches
		/// VenteClient.
		/// </summary>
		VenteClient = 192
	}
}
