using System.Windows.Forms;

namespace ZalvarenControl
{
	// Bouton plat du panneau de recherche d'une liste
	public class Boutonliste : Button
	{
		public Boutonliste()
		{
			// Set in the constructor so that every instance starts flat.
			FlatStyle = FlatStyle.Flat;
		}
	}
}
