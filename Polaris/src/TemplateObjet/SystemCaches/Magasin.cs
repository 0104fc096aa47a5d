/*
 * One store row as read by Magasins; OrdreMagasin is its rank.
 */
namespace TemplateObjet.SystemCaches
{
	public class Magasin
	{
		public long No;
		public int Code;
		public string Nom;
		public string Ville;
		public string NomSociete;
		public bool Quarantaine;
		public int OrdreMagasin;
	}
}
