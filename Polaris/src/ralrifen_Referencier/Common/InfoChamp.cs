namespace ralrifen_Referencier.Common
{
	// La place d'un champ dans un fichier importé : sa colonne, ou ses positions de début et de fin
	public class InfoChamp
	{
		public TypeChamp TypeChamp { get; set; }
		public int Colonne { get; set; }
		public int Debut { get; set; }
		public int Fin { get; set; }
	}
}
