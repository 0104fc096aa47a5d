namespace AvSaisie.Lieur
{
	// Lien d'une colonne de numéros de débit d'une liste vers la fiche du débit : le programme n'a pas de fiche de débit à ouvrir
	public class LieurDebit
	{
		/// <summary>
		/// Both fixed at construction.
		/// </summary>
		public readonly Browse.Browse Liste;
		public readonly int Colonne;

		public LieurDebit(Browse.Browse Liste, int Colonne, bool Modification)
		{
			this.Liste = Liste;
			this.Colonne = Colonne;
		}
	}
}
