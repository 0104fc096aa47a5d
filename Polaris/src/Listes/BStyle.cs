/*
 * Holds colors, fonts and an image choice for one cell style; BListView picks it by the cell's
 * Apparence and, when painting, reads ForeColor, SelectForeColor and ImageIndex.
 */
using System.Drawing;

namespace Listes
{
	// Style d'une cellule (BListViewData.Apparence - 2 : l'index dans StyleCase de la liste)
	public class BStyle
	{
		public Color BackColor { get; set; } = Color.White;
		public Color CadreColor { get; set; } = Color.Black;
		public Font Font { get; set; }
		public Color ForeColor { get; set; } = SystemColors.ControlText;
		public string IconPackImg { get; set; }
		public int IconSize { get; set; } = 32;
		/// <summary>
		/// -1 means no icon; the list draws one only for an index inside its image list.
		/// </summary>
		public int ImageIndex { get; set; } = -1;
		public Color SelectBackColor { get; set; } = SystemColors.Highlight;
		public Font SelectFont { get; set; }
		public Color SelectForeColor { get; set; } = SystemColors.ControlText;
	}
}
