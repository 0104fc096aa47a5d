/*
 * Holds one list column's display, sort and formatting settings as a Component. Hiding sets Width
 * to zero and keeps the last real width in SauvWidth. A column counts as hidden either by zero
 * width or by NonVisible. Its index comes from the owning BListView, and two events let owners add
 * behaviour and supply context values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using RepCommon;

namespace Listes
{
	// Une colonne d'une liste : son titre, sa largeur, sa place, son format, son tri (ImageIndex : 0 croissant, 1 décroissant, -1 aucun)
	public class BColumnHeader : Component
	{
		public event EventHandler Comportement;
		public event EventHandler<ContextEventArgs> EvContextAffichage;

		public string Text { get; set; } = "";
		public int Width { get; set; } = 60;
		public int SauvWidth { get; set; }
		public int PosIndex { get; set; }
		public int ImageIndex { get; set; } = -1;
		public bool NonVisible { get; set; }
		public bool AutoTrie { get; set; } = true;
		public bool AutoTotal { get; set; }
		public string InfoToolTip { get; set; } = "";
		[DefaultValue(ColumnCasing.Default)]
		public ColumnCasing FormatChamp { get; set; } = ColumnCasing.Default;
		public ProcedureFormatage.PTransform procStyle { get; set; }
		public BListView ListView { get; set; }
		public object ContextData { get; set; }
		public Font Font { get; set; }
		public Font ColFont { get; set; }
		public Font SFont { get; set; }
		public Color ColForeColor { get; set; } = Color.Black;
		public Color ForeColor { get; set; } = SystemColors.ControlText;
		public ContentAlignment ColAlign { get; set; } = ContentAlignment.MiddleLeft;
		public ContentAlignment TextAlign { get; set; } = ContentAlignment.MiddleLeft;
		public Rectangle MargeColumn { get; set; }
		public Image IconPackImg { get; set; }
		public bool ReturnLigneCol { get; set; }
		public bool VideSiDouble { get; set; }
		public string TitreSuperieur { get; set; } = "";
		public bool Lieur { get; set; }
		public bool CheckBox { get; set; }

		// Place dans la collection : l'indice des cellules de la colonne
		public int Index
		{
			// -1 while no ListView is set.
			get { return ListView == null ? -1 : ListView.Columns.IndexOf(this); }
		}

		public void Cacher()
		{
			// Hiding twice keeps the first width: Width 120 gives SauvWidth 120 and Width 0, and a
			// second call leaves SauvWidth at 120.
			if (Width > 0)
				SauvWidth = Width;
			Width = 0;
		}

		public bool IsCacher()
		{
			return Width == 0 || NonVisible;
		}

		public void OnComportement()
		{
			Comportement?.Invoke(this, EventArgs.Empty);
		}

		public int[] OnContextAffichage()
		{
			ContextEventArgs e = new ContextEventArgs();
			EvContextAffichage?.Invoke(this, e);
			// Returns whatever the handlers left in ContextAffichage. With no handler, it returns
			// the value a new ContextEventArgs holds.
			return e.ContextAffichage;
		}
	}
}
