namespace Filters
{
	// Un critère du filtre, en texte, pour les éditions
	public class FilterShowData
	{
		public readonly string Categorie;
		public readonly string Texte;

		public FilterShowData(string Categorie, string Texte)
		{
			this.Categorie = Categorie;
			this.Texte = Texte;
		}
	}
}
