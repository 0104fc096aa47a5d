/*
 * Combo box listing every value of an enum type named by a string, showing each value by its
 * description. Rows get alternating colors, and DataChanged is raised on each selection change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TemplateObjet;

namespace VegaControl
{
	// Liste déroulante des valeurs d'une énumération (Enumeration : son nom qualifié), affichées par leur description
	public class AvComboBoxEnum : ComboBox
	{
		private string _Enumeration = "";

		public event EventHandler DataChanged;

		public Color BackColor_ligne1 { get; set; } = SystemColors.Window;
		public Color BackColor_ligne2 { get; set; } = SystemColors.Window;
		public Color ForeColor_ligne1 { get; set; } = SystemColors.WindowText;
		public Color ForeColor_ligne2 { get; set; } = SystemColors.WindowText;

		public AvComboBoxEnum()
		{
			// Enum items show their description, and any other item falls back to
			// Convert.ToString.
			Format += (sender, e) => e.Value = e.ListItem is Enum ? EnumDescription.ReturnDescription((Enum)e.ListItem) : Convert.ToString(e.ListItem);
		}

		public string Enumeration
		{
			get { return _Enumeration; }
			set
			{
				_Enumeration = value;
				// A null name is treated as empty, and a name that does not resolve leaves the
				// list cleared and empty.
				Type type = Type.GetType(value ?? "");
				Items.Clear();
				if (type != null)
					foreach (object valeur in Enum.GetValues(type))
						Items.Add(valeur);
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0)
				return;
			bool choisi = (e.State & DrawItemState.Selected) != 0;
			// Used only in an owner-draw DrawMode: selected rows get highlight colors, even
			// indexes (0, 2, …) get the ligne1 colors and odd ones get ligne2.
			using (SolidBrush fond = new SolidBrush(choisi ? SystemColors.Highlight : e.Index % 2 == 0 ? BackColor_ligne1 : BackColor_ligne2))
				e.Graphics.FillRectangle(fond, e.Bounds);
			TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), Font, e.Bounds, choisi ? SystemColors.HighlightText : e.Index % 2 == 0 ? ForeColor_ligne1 : ForeColor_ligne2, TextFormatFlags.VerticalCenter);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			DataChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
