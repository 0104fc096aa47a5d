/*
 * Text box that paints TextInterieur in gray after each paint message while it is empty and
 * unfocused. ForceColor and SupportTransparency are only stored as flags.
 */
using System.Drawing;
using System.Windows.Forms;

namespace VegaControl
{
	// Zone de texte ; TextInterieur est écrit en gris tant qu'elle est vide.
	public class VTextBox : TextBox
	{
		private string _TextInterieur = "";

		public bool ForceColor { get; set; }
		public bool SupportTransparency { get; set; }

		public string TextInterieur
		{
			get { return _TextInterieur; }
			set
			{
				_TextInterieur = value ?? "";
				Invalidate();
			}
		}

		protected override void WndProc(ref Message m)
		{
			// Base painting runs first, so the hint is drawn on top rather than painted over.
			base.WndProc(ref m);
			// WM_PAINT
			if (m.Msg == 0x000F && Text == "" && _TextInterieur != "" && !Focused)
			{
				using (Graphics g = CreateGraphics())
					TextRenderer.DrawText(g, _TextInterieur, Font, ClientRectangle, SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.Top);
			}
		}
	}
}
