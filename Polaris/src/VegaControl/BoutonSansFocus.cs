using System.Drawing;
using System.Windows.Forms;

namespace VegaControl
{
	// Bouton qui ne prend pas le focus : la saisie reste où elle est quand on le clique.
	// Sa police et sa couleur sont les siennes : l'éditeur qui le porte (SBouton) lui renvoie les siennes.
	public class BoutonSansFocus : Button
	{
		public BoutonSansFocus()
		{
			SetStyle(ControlStyles.Selectable, false);
			// Fixed here, so the button does not take its parent's font or colour.
			Font = Control.DefaultFont;
			BackColor = SystemColors.Control;
		}
	}
}
