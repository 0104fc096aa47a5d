using System.Drawing;
using System.Windows.Forms;

namespace Listes
{
	// Libellé cliquable des panneaux des listes ; Desactivation : un simple titre, sans effet au survol
	public class BLabel : Label
	{
		/// <summary>
		/// Checked on both enter and leave, so changing it while hovered can leave the underline in
		/// place.
		/// </summary>
		public bool Desactivation { get; set; }

		public BLabel()
		{
			AutoSize = true;
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			base.OnMouseEnter(e);
			// The underline is added to the current style, so bold or italic is kept.
			if (!Desactivation)
				Font = new Font(Font, Font.Style | FontStyle.Underline);
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave(e);
			if (!Desactivation)
				Font = new Font(Font, Font.Style & ~FontStyle.Underline);
		}
	}
}
