namespace ralrifen_Referencier.Common
{
	// Un champ du fichier (brut) et le champ filtré qui lui répond
	public class InfoFiltre
	{
		public string ChampBrut { get; set; }
		public string ChampFiltrer { get; set; }
	}
}
