using System.Windows.Forms;

namespace AvSaisie.Lieur
{
	// L'écran de vente ouvert, vu de la saisie : ce qu'on y recherche s'ajoute au débit en cours
	public interface IOVentesNF525
	{
		/// <summary>
		/// Control is where the search was typed; p100 is 0 when omitted.
		/// </summary>
		void Add(string Recherche, Control control, decimal p100 = 0);
	}
}
