namespace TemplateObjet
{
	// L'avancement d'un traitement : l'étape et sa part faite
	public class ProgressStats
	{
		/// <summary>
		/// Starts empty rather than null.
		/// </summary>
		public string Etape { get; set; } = "";
		public int Pourcentage { get; set; }
		public int CurrentNbMade { get; set; }
	}
}
