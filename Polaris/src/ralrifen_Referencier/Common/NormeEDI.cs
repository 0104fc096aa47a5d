namespace ralrifen_Referencier.Common
{
	// La norme EDI des fichiers d'un référencier (Aucune : pas d'EDI)
	public enum NormeEDI
	{
		/// <summary>
		/// Aucune must stay first: as value 0 it is what unset fields hold.
		/// </summary>
		Aucune,
		EANCOM
	}
}
