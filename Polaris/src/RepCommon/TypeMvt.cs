namespace RepCommon
{
	// Types des bons de mouvement : entmvt.flag_type (réceptions jusqu'à 127, mouvements de stock de 128 à 255, casse et bris 133-134)
	// et mvtmagasin.typeent / mvtdet.t_typeent des transferts.
	public enum TypeMvt
	{
		MvtEntrer = 11,
		MvtEntrerCdeSolde = 12,
		StkRetourFourn = 20,
		/// <summary>
		/// Transfer out (32) falls in the reception range; transfer in (128) falls in the stock
		/// movement range.
		/// </summary>
		TypeSortie_Transfert = 32,
		TypeEntree_Transfert = 128,
		StkAjustementEntree = 130,
		StkAjustementSortie = 131,
		StkCasse = 133,
		StkBris = 134
	}
}
