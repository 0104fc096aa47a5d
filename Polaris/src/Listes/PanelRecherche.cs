using System.Drawing;
using System.Windows.Forms;

namespace Listes
{
	// Le panneau au-dessus d'une liste : la zone de recherche et le bouton des filtres
	public class PanelRecherche : Panel
	{
		public readonly ToolTip Tooltip = new VegaControl.VTooltip();
		public readonly TextBoxRecherche vTextBoxRecherche = new TextBoxRecherche();
		public readonly Button bMenu = new ZalvarenControl.Boutonliste();

		public PanelRecherche()
		{
			Height = 24;
			Dock = DockStyle.Top;
			vTextBoxRecherche.Name = "vTextBoxRecherche";
			bMenu.Name = "bMenu";
			bMenu.Text = "...";
			bMenu.Size = new Size(24, 24);
			Controls.Add(vTextBoxRecherche);
			Controls.Add(bMenu);
		}

		// La zone de recherche prend la place que laissent les boutons, à droite
		public void Disposition()
		{
			// Visible controls other than the text box are laid from the right edge leftwards, at
			// full height.
			int x = ClientSize.Width;
			foreach (Control c in Controls)
			{
				if (c == vTextBoxRecherche || !c.Visible)
					continue;
				x -= c.Width;
				c.Location = new Point(x, 0);
				c.Height = Height;
			}
			// With width 300 and one 24-wide button, x is 276 and the box is 274 wide. The width
			// is never under 20. Height 24 gives a 20-high box.
			vTextBoxRecherche.SetBounds(0, 2, System.Math.Max(20, x - 2), Height - 4);
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);
			Disposition();
		}

		// La zone de recherche, son texte d'invite (TextInterieur) montré tant qu'elle est vide
		public class TextBoxRecherche : LienSGBDM.UIs.SchemaTextBox
		{
		}
	}
}
