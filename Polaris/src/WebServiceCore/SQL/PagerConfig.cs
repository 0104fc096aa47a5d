namespace WebServiceCore.SQL
{
	// Ce que demande l'appelant d'une liste : la taille et le numéro de la page, le tri, le compte total
	public class PagerConfig
	{
		// Objets par page (0 : tous)
		public int Nb { get; set; }
		// À partir de 1
		public int Page { get; set; } = 1;
		// Champs séparés de virgules, « -Champ » décroissant
		public string Sort { get; set; }
		// Compter le total des objets
		public bool TI { get; set; } = true;
	}
}
