namespace norteRo.Metier.Mouvement
{
	/// <summary>
	/// Une ligne de code-barres d'une saisie de transfert : modèle, magasins émetteur et récepteur, taille, quantités
	/// </summary>
	public class InfoTra
	{
		public long No_Critmod;
		public long No_MagasinE;
		public long No_MagasinR;
		public int Ordre;
		/// <summary>Quantité saisie</summary>
		public int Qte_d;
		/// <summary>Quantité déjà mise à jour</summary>
		public int Qte_m;
		public long No_Tracode;
		public long No_LibTaille;
		public int Qte_Reliquat;
		public long No_Magasin;
		public decimal Coef_Pa;

		public InfoTra(long no_critmod, long no_magasinE, long no_magasinR, int ordre, int qte_d, int qte_m, long no_tracode, long no_libtaille, int qte_reliquat, long no_magasin, decimal coef_pa)
		{
			No_Critmod = no_critmod;
			No_MagasinE = no_magasinE;
			No_MagasinR = no_magasinR;
			Ordre = ordre;
			Qte_d = qte_d;
			Qte_m = qte_m;
			No_Tracode = no_tracode;
			No_LibTaille = no_libtaille;
			Qte_Reliquat = qte_reliquat;
			No_Magasin = no_magasin;
			Coef_Pa = coef_pa;
		}

		/// <summary>
		/// La quantité qui reste à mettre à jour
		/// </summary>
		public int Qte()
		{
			// Quantity still to apply. Example: Qte_d 5 with Qte_m 2 leaves 3. The result is not
			// clamped, so it goes negative when Qte_m exceeds Qte_d.
			return Qte_d - Qte_m;
		}
	}
}
