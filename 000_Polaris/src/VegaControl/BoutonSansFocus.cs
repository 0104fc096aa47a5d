using System.Windows.Forms;

namespace VegaControl
{
	// Bouton qui ne prend pas le focus : la saisie reste où elle est quand on le clique.
	public class BoutonSansFocus : Button
	{
		public BoutonSansFocus()
		{
			SetStyle(ControlStyles.Selectable, false);
		}
	}
}
