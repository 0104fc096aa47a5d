/*
 * Draws a list control by hand: a header row of column titles, the visible rows starting at the
 * first shown index, and an optional totals row pinned to the bottom, with a vertical scrollbar
 * kept in step. Painting, hit-testing in OnMouseDown and Cellule all compute row positions from
 * the same values (Haut, TailleHeader, Tailleligne and the first shown index), so changing one
 * changes all of them. Selection is held twice: the current index, moved by clicks and arrow keys
 * through Selected so the row is scrolled into view, and the SelectedItems list built with Ctrl
 * and Shift. Clicking a sortable header sets its sort direction and re-sorts the rows through the
 * nested comparer, keeping the selected row by reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using RepCommon;

namespace Listes
{
	// La liste dessinée : un entête de colonnes, les lignes (grisées en quarantaine), la ligne des totaux ; tri par clic sur l'entête
	public class BListView : UserControl
	{
		public delegate void PSelectedIndexChanged(object sender, EventArgs e);
		public delegate void PEdit(object sender, EventArgsEdit e);

		/// <summary>
		/// Raised by OnSelectedIndexChanged each time the Selected setter receives a different
		/// value; Trie writes the index directly and does not raise it.
		/// </summary>
		public event PSelectedIndexChanged SelectedIndexChanged;
		/// <summary>
		/// Raised by ChangeCheck after the check states are written, with the changed rows and
		/// their column.
		/// </summary>
		public event EventHandler<EventArgsCheckBox> EvCheckBoxChange;
		/// <summary>
		/// Raised whenever SelectedItems is changed by BasculeSelection or by a click.
		/// </summary>
		public event EventHandler EvMultiSelectCheckChange;

		private ListColumnHeader _Columns;
		private BListViewItemCollection _Items = new BListViewItemCollection();
		/// <summary>
		/// -1 means no row; SelectValide tells whether the value points into Items.
		/// </summary>
		protected int _Selected = -1;
		/// <summary>
		/// Index of the row drawn just under the header; the scrollbar handler, the wheel and
		/// MontreLigne move it, and MiseAJourDefilement clamps it.
		/// </summary>
		private int _Premiere;
		protected VScrollBar _Defilement = new VScrollBar();
		protected IComparer _myComparer;
		/// <summary>
		/// Painted at the bottom when LigneTotal is set; it is not in Items, so it is never sorted,
		/// selected or scrolled.
		/// </summary>
		public BListViewItem donneeTotal;

		public BListView()
		{
			_Columns = new ListColumnHeader(this);
			DoubleBuffered = true;
			SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw, true);
			BackColor = SystemColors.Window;
			_Defilement.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			// Setting _Defilement.Value in MiseAJourDefilement also lands here, so the scrollbar
			// and _Premiere end up equal either way.
			_Defilement.ValueChanged += (sender, e) => { _Premiere = _Defilement.Value; Invalidate(); };
			Controls.Add(_Defilement);
			// The comparer keeps this list so that each comparison reads the columns' current sort
			// state.
			_myComparer = new myReverserClass(this);
		}

		public ListColumnHeader Columns
		{
			get { return _Columns; }
			set { _Columns = value; }
		}

		public BListViewItemCollection Items
		{
			get { return _Items; }
		}

		public int Selected
		{
			get { return _Selected; }
			set
			{
				// Same value: no scrolling, repaint or event.
				if (_Selected == value)
					return;
				_Selected = value;
				// A negative value is ignored by MontreLigne, so clearing the selection does not
				// scroll.
				MontreLigne(value);
				Invalidate();
				OnSelectedIndexChanged();
			}
		}

		// Sélection de plusieurs lignes (Ctrl, Maj), les styles des cellules (BListViewData.Apparence 2 et plus : StyleCase[Apparence - 2]) et leurs icônes
		public bool MultiSelect { get; set; }
		/// <summary>
		/// Holds row references rather than indexes, so the set still matches the right rows after
		/// a sort.
		/// </summary>
		public readonly List<BListViewItem> SelectedItems = new List<BListViewItem>();
		/// <summary>
		/// Apparence 2 uses StyleCase[0], 3 uses StyleCase[1]; a value past the end of the list
		/// paints the cell with no style.
		/// </summary>
		public List<BStyle> StyleCase { get; } = new List<BStyle>();
		public ImageList SmallImageList { get; set; }

		public int TailleHeader { get; set; } = 20;
		public int TailleSupHeader { get; set; } = 20;
		public int Tailleligne { get; set; } = 18;
		public bool HeaderCliquable { get; set; } = true;
		public bool LigneTotal { get; set; }
		public int SelectNiveauTree { get; set; }
		public BColumnHeader TreeColumn { get; set; }
		public BColumnHeader ActiveColumn { get; private set; }
		public bool ActiveBoldRecherche { get; set; }
		public bool ActiveLecture { get; set; }
		// Une ligne reste sélectionnée (la première, quand la liste se remplit)
		public bool ActiveSelection { get; set; } = true;
		public bool FenetrePop { get; set; }
		public bool Metro { get; set; }
		public Color BackColor_ligne1 { get; set; } = SystemColors.Window;
		public Color BackColor_ligne2 { get; set; } = Color.FromArgb(245, 245, 245);
		public Color ForeColor_ligne1 { get; set; } = SystemColors.WindowText;
		public Color ForeColor_ligne2 { get; set; } = SystemColors.WindowText;
		public Color ColorDisable { get; set; } = SystemColors.GrayText;
		public Color ColorFondTotal { get; set; } = SystemColors.Control;
		public Color ColorGrille { get; set; } = Color.LightGray;
		public Color ColorPreSelectFond { get; set; } = Color.FromArgb(233, 242, 250);
		public Color ColorSelectContour { get; set; } = SystemColors.Highlight;
		public Color ColorSelectFond { get; set; } = Color.FromArgb(189, 219, 248);
		public Color ColorTotal { get; set; } = SystemColors.WindowText;

		/// <summary>
		/// The window and both alternating row colors get the same color, so the rows no longer
		/// alternate.
		/// </summary>
		public void BackColorExt(Color Couleur)
		{
			BackColor = BackColor_ligne1 = BackColor_ligne2 = Couleur;
		}

		public bool SelectValide()
		{
			return _Selected >= 0 && _Selected < _Items.Count;
		}

		protected virtual void OnSelectedIndexChanged()
		{
			SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
		}

		public static long ConvertEntier(object Valeur)
		{
			// Null, DBNull or a value whose text is empty gives 0 instead of a conversion error.
			if (Valeur == null || Valeur is DBNull || Convert.ToString(Valeur) == "")
				return 0;
			return Convert.ToInt64(Valeur, CultureInfo.InvariantCulture);
		}

		public static double ConvertDouble(object Valeur)
		{
			if (Valeur == null || Valeur is DBNull || Convert.ToString(Valeur) == "")
				return 0;
			// Invariant culture: the text "3.5" reads as 3.5 whatever the user's regional
			// settings.
			return Convert.ToDouble(Valeur, CultureInfo.InvariantCulture);
		}

		// Le texte affiché d'une cellule : celui de la procédure de formatage de sa colonne, sinon selon son format
		public static string Format(BColumnHeader Colonne, object Valeur)
		{
			if (Colonne.procStyle != null)
				return Colonne.procStyle(Parametre.CurrentUser.Params.UserParams, null, Valeur as object[] ?? new object[] { Valeur });
			if (Valeur == null || Valeur is DBNull)
				return "";
			if (Valeur is object[] valeurs)
				return string.Join(" ", Array.ConvertAll(valeurs, v => Convert.ToString(v)));
			switch (Colonne.FormatChamp)
			{
				case ColumnCasing.DateShort:
				case ColumnCasing.DateFr:
				case ColumnCasing.Date:
					return Valeur is DateTime d ? d.ToString("dd/MM/yyyy") : Valeur.ToString();
				case ColumnCasing.JourJJ_MM_AA:
					return Valeur is DateTime j ? j.ToString("dd/MM/yy") : Valeur.ToString();
				case ColumnCasing.DateHeure:
				case ColumnCasing.DateHeureFr:
					return Valeur is DateTime h ? h.ToString("dd/MM/yyyy HH:mm") : Valeur.ToString();
				case ColumnCasing.HeureFr:
				case ColumnCasing.HeureFrAs:
					return Valeur is DateTime t ? t.ToString("HH:mm") : Valeur.ToString();
				case ColumnCasing.Decimal:
				case ColumnCasing.DecimalNegatif:
				case ColumnCasing.Monnaie:
				case ColumnCasing.Prix:
					// Two decimals with French separators: 1234.5 shows with a decimal comma and
					// grouped thousands.
					return ConvertDouble(Valeur).ToString("N2", CultureInfo.GetCultureInfo("fr-FR"));
				case ColumnCasing.Entier:
				case ColumnCasing.EntierNegatif:
					return ConvertEntier(Valeur).ToString(CultureInfo.InvariantCulture);
				case ColumnCasing.TexteMAJ:
				case ColumnCasing.Uppercase:
				case ColumnCasing.Upper:
					return Valeur.ToString().ToUpper();
				case ColumnCasing.TexteMinuscule:
					return Valeur.ToString().ToLower();
				case ColumnCasing.TextePremiereMaj:
					return FormatString.Style(Valeur.ToString());
				case ColumnCasing.Bool:
					// Bool cells show no text; DessineLigne draws a check box for them.
					return "";
				default:
					return Valeur is DateTime v ? v.ToString("dd/MM/yyyy") : Convert.ToString(Valeur, CultureInfo.GetCultureInfo("fr-FR"));
			}
		}

		// Le haut de l'entête (sous ce que la liste place au-dessus)
		protected virtual int Haut
		{
			get { return 0; }
		}

		private int LignesVisibles
		{
			// Example: height 200, Haut 0, header 20, no totals row, rows of 18 gives (200 - 20) /
			// 18 = 10 rows; the two Math.Max calls keep at least one row and avoid dividing by
			// zero.
			get { return Math.Max(1, (ClientSize.Height - Haut - TailleHeader - (LigneTotal ? Tailleligne : 0)) / Math.Max(1, Tailleligne)); }
		}

		protected void MiseAJourDefilement()
		{
			// With LargeChange equal to the visible rows, the highest value the user can scroll to
			// is Maximum - LargeChange + 1, that is Count minus the visible rows, the same bound
			// as the clamp below. Example: 25 rows, 10 visible: Maximum 24, top row at most 15.
			_Defilement.Maximum = Math.Max(0, _Items.Count - 1);
			_Defilement.LargeChange = LignesVisibles;
			_Defilement.Visible = _Items.Count > LignesVisibles;
			if (_Premiere > Math.Max(0, _Items.Count - LignesVisibles))
				_Premiere = Math.Max(0, _Items.Count - LignesVisibles);
			// Setting Value raises ValueChanged when it differs, which copies it back to _Premiere
			// and repaints.
			_Defilement.Value = Math.Min(_Premiere, _Defilement.Maximum);
		}

		private void MontreLigne(int Index)
		{
			if (Index < 0)
				return;
			// Scrolls as little as possible: with 10 visible rows and _Premiere 0, showing row 12
			// sets _Premiere to 3, so row 12 becomes the last visible row.
			if (Index < _Premiere)
				_Premiere = Index;
			else if (Index >= _Premiere + LignesVisibles)
				_Premiere = Index - LignesVisibles + 1;
			MiseAJourDefilement();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// The scrollbar starts below the header and runs to the bottom edge, covering the
			// totals row area too.
			_Defilement.SetBounds(ClientSize.Width - _Defilement.Width, Haut + TailleHeader, _Defilement.Width, Math.Max(0, ClientSize.Height - Haut - TailleHeader));
			MiseAJourDefilement();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			// Rows and header stop short of the scrollbar only when it is shown.
			int largeur = ClientSize.Width - (_Defilement.Visible ? _Defilement.Width : 0);
			int x = 0;
			int haut = Haut;
			g.FillRectangle(SystemBrushes.Control, 0, haut, largeur, TailleHeader);
			foreach (BColumnHeader colonne in Columns.Affichage())
			{
				if (colonne.IsCacher())
					continue;
				Rectangle r = new Rectangle(x, haut, colonne.Width, TailleHeader);
				// ImageIndex 0 marks an ascending sort and 1 a descending one; any other value
				// shows no arrow.
				string titre = colonne.Text + (colonne.ImageIndex == 0 ? " ▲" : colonne.ImageIndex == 1 ? " ▼" : "");
				TextRenderer.DrawText(g, titre, colonne.Font ?? Font, r, colonne.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				g.DrawLine(SystemPens.ControlDark, r.Right - 1, haut, r.Right - 1, haut + TailleHeader);
				x += colonne.Width;
			}
			g.DrawLine(SystemPens.ControlDark, 0, haut + TailleHeader - 1, largeur, haut + TailleHeader - 1);
			int y = haut + TailleHeader;
			for (int i = _Premiere; i < _Items.Count && y < ClientSize.Height; i++, y += Tailleligne)
				DessineLigne(g, _Items[i], y, i == _Selected || SelectedItems.Contains(_Items[i]), i % 2 == 0 ? BackColor_ligne1 : BackColor_ligne2, i % 2 == 0 ? ForeColor_ligne1 : ForeColor_ligne2);
			// Painted after the rows, so it covers whatever row falls at the bottom.
			if (LigneTotal && donneeTotal != null)
				DessineLigne(g, donneeTotal, ClientSize.Height - Tailleligne, false, ColorFondTotal, ColorTotal);
		}

		private void DessineLigne(Graphics g, BListViewItem Item, int y, bool Selection, Color Fond, Color Texte)
		{
			int largeur = ClientSize.Width - (_Defilement.Visible ? _Defilement.Width : 0);
			using (SolidBrush fond = new SolidBrush(Selection ? ColorSelectFond : Fond))
				g.FillRectangle(fond, 0, y, largeur, Tailleligne);
			if (Selection)
				using (Pen contour = new Pen(ColorSelectContour))
					g.DrawRectangle(contour, 0, y, largeur - 1, Tailleligne - 1);
			int x = 0;
			foreach (BColumnHeader colonne in Columns.Affichage())
			{
				if (colonne.IsCacher())
					continue;
				int index = colonne.Index;
				// Cells are looked up by the column's Index, not its display position; a row with
				// fewer cells leaves that cell empty.
				BListViewData cellule = index < Item.data.Length ? Item.data[index] : null;
				Rectangle r = new Rectangle(x + 2, y, colonne.Width - 4, Tailleligne);
				if (cellule != null)
				{
					if (colonne == TreeColumn)
						r = new Rectangle(r.X + 12 * Item.NiveauAbs, r.Y, r.Width - 12 * Item.NiveauAbs, r.Height);
					Font police = colonne.ColFont ?? Font;
					if (cellule.Apparence == 1)
						police = new Font(police, FontStyle.Strikeout);
					// A struck-out cell uses ColorDisable; otherwise Metro paints unselected text
					// white, and a column color of Black means the row's alternating text color.
					Color couleur = cellule.Apparence == 1 ? ColorDisable : Metro && !Selection ? Color.White : (colonne.ColForeColor == Color.Black ? Texte : colonne.ColForeColor);
					BStyle style = cellule.Apparence >= 2 && cellule.Apparence - 2 < StyleCase.Count ? StyleCase[cellule.Apparence - 2] : null;
					if (style != null)
					{
						couleur = Selection ? style.SelectForeColor : style.ForeColor;
						// The 16 by 16 icon is centred vertically, and the text moves 18 pixels
						// right to clear it.
						if (SmallImageList != null && style.ImageIndex >= 0 && style.ImageIndex < SmallImageList.Images.Count)
						{
							g.DrawImage(SmallImageList.Images[style.ImageIndex], r.X, y + (Tailleligne - 16) / 2, 16, 16);
							r = new Rectangle(r.X + 18, r.Y, r.Width - 18, r.Height);
						}
					}
					if (colonne.CheckBox)
					{
						// A check box column always draws a box at the start of the cell and
						// shifts the text 16 pixels.
						ControlPaint.DrawCheckBox(g, new Rectangle(r.X, y + (Tailleligne - 13) / 2, 13, 13), cellule.Check == CheckState.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
						r = new Rectangle(r.X + 16, r.Y, r.Width - 16, r.Height);
					}
					// In other columns a Bool format, or any check state other than Unchecked,
					// draws the box in place of the text.
					if (!colonne.CheckBox && (colonne.FormatChamp == ColumnCasing.Bool || cellule.Check != CheckState.Unchecked))
						ControlPaint.DrawCheckBox(g, new Rectangle(r.X, y + (Tailleligne - 13) / 2, 13, 13), cellule.Check == CheckState.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat);
					else
						TextRenderer.DrawText(g, Format(colonne, cellule.Donnee), police, r, couleur, Alignement(colonne.ColAlign));
				}
				x += colonne.Width;
				using (Pen grille = new Pen(ColorGrille))
					g.DrawLine(grille, x - 1, y, x - 1, y + Tailleligne);
			}
		}

		private static TextFormatFlags Alignement(ContentAlignment Alignement)
		{
			// Left alignment is the default; only the right and center variants add a flag.
			TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
			if (Alignement == ContentAlignment.MiddleRight || Alignement == ContentAlignment.TopRight || Alignement == ContentAlignment.BottomRight)
				flags |= TextFormatFlags.Right;
			else if (Alignement == ContentAlignment.MiddleCenter || Alignement == ContentAlignment.TopCenter || Alignement == ContentAlignment.BottomCenter)
				flags |= TextFormatFlags.HorizontalCenter;
			return flags;
		}

		private int CelluleX(BColumnHeader Colonne)
		{
			// Sums the widths of the shown columns before the given one; a column not in Affichage
			// gives the width of all shown columns.
			int x = 0;
			foreach (BColumnHeader colonne in Columns.Affichage())
			{
				if (colonne == Colonne)
					break;
				if (!colonne.IsCacher())
					x += colonne.Width;
			}
			return x;
		}

		// Ctrl + clic : la ligne entre dans les lignes choisies ou en sort
		public void BasculeSelection(BListViewItem Ligne)
		{
			// Remove returns false when the row was not in the set, so the same call adds or
			// removes it.
			if (!SelectedItems.Remove(Ligne))
				SelectedItems.Add(Ligne);
			Invalidate();
			EvMultiSelectCheckChange?.Invoke(this, EventArgs.Empty);
		}

		public void ChangeCheck(BColumnHeader Colonne, BListViewItem[] Lignes, bool Coche)
		{
			foreach (BListViewItem ligne in Lignes)
				ligne.data[Colonne.Index].Check = Coche ? CheckState.Checked : CheckState.Unchecked;
			Invalidate();
			EvCheckBoxChange?.Invoke(this, new EventArgsCheckBox { Items = Lignes, Column = Colonne });
		}

		// La colonne sous l'abscisse x
		private BColumnHeader ColonneA(int X)
		{
			int x = 0;
			foreach (BColumnHeader colonne in Columns.Affichage())
			{
				if (colonne.IsCacher())
					continue;
				if (X >= x && X < x + colonne.Width)
					return colonne;
				x += colonne.Width;
			}
			// Null when the point is right of the last shown column.
			return null;
		}

		// Le clic sélectionne la liste avant OnMouseDown ; si le focus est déjà en elle (sa zone de recherche), Mono validerait la zone en l'y remettant
		protected override void Select(bool directed, bool forward)
		{
			if (!ContainsFocus)
				base.Select(directed, forward);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// ActiveColumn is set on every press, even on the header or below the last row.
			Focus();
			ActiveColumn = ColonneA(e.X);
			// The band above the header belongs to whatever the list places there.
			if (e.Y < Haut)
				return;
			if (e.Y < Haut + TailleHeader)
			{
				if (HeaderCliquable && ActiveColumn != null && e.Button == MouseButtons.Left)
					HeaderClick(this, ActiveColumn.Index);
			}
			else
			{
				// Example: Haut 0, header 20, rows of 18, _Premiere 5, click at y 60: 5 + 40 / 18
				// = row 7; a click below the last row selects nothing.
				int index = _Premiere + (e.Y - Haut - TailleHeader) / Tailleligne;
				if (index < _Items.Count)
				{
					BListViewItem item = _Items[index];
					// Ctrl toggles the clicked row; Shift replaces the set with the range from the
					// current row to the clicked one; a plain click on a row already in the set
					// leaves the set intact.
					if (MultiSelect && (ModifierKeys & Keys.Control) != 0)
						BasculeSelection(item);
					else if (MultiSelect && (ModifierKeys & Keys.Shift) != 0 && _Selected >= 0)
					{
						SelectedItems.Clear();
						// From current row 3 to a click on row 6 the set is rows 3, 4, 5 and 6, in
						// either click order.
						for (int i = Math.Min(_Selected, index); i <= Math.Max(_Selected, index); i++)
							SelectedItems.Add(_Items[i]);
						EvMultiSelectCheckChange?.Invoke(this, EventArgs.Empty);
					}
					else if (!SelectedItems.Contains(item))
					{
						SelectedItems.Clear();
						SelectedItems.Add(item);
						EvMultiSelectCheckChange?.Invoke(this, EventArgs.Empty);
					}
					Selected = index;
					Invalidate();
					// La case à cocher de la colonne : changée sur les lignes choisies
					if (ActiveColumn != null && ActiveColumn.CheckBox && e.X - CelluleX(ActiveColumn) < 18)
						ChangeCheck(ActiveColumn, SelectedItems.Contains(item) ? SelectedItems.ToArray() : new[] { item }, item.data[ActiveColumn.Index].Check != CheckState.Checked);
				}
			}
			base.OnMouseDown(e);
		}

		// La place de la cellule de la ligne dans la colonne
		public Rectangle Cellule(int Ligne, BColumnHeader Colonne)
		{
			// Rows scrolled out of view get a y above the header or below the bottom edge.
			return new Rectangle(CelluleX(Colonne), Haut + TailleHeader + (Ligne - _Premiere) * Tailleligne, Colonne.Width, Tailleligne);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			// Each wheel event moves three rows whatever its Delta size; the clamp keeps the top
			// row between 0 and Count minus the visible rows.
			_Premiere = Math.Max(0, Math.Min(_Items.Count - LignesVisibles, _Premiere - Math.Sign(e.Delta) * 3));
			MiseAJourDefilement();
			Invalidate();
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Declaring the arrows input keys keeps them from moving the focus, so OnKeyDown
			// receives them.
			return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// With no row selected (-1), Down selects the first row; the bounds checks stop at
			// both ends.
			if (e.KeyCode == Keys.Down && _Selected < _Items.Count - 1)
				Selected = _Selected + 1;
			else if (e.KeyCode == Keys.Up && _Selected > 0)
				Selected = _Selected - 1;
		}

		// Un clic sur l'entête trie sur la colonne : croissant, puis décroissant
		protected virtual void HeaderClick(object sender, int Index)
		{
			BColumnHeader colonne = Columns[Index];
			if (!colonne.AutoTrie)
				return;
			// A column sorted ascending turns descending; a descending or unsorted one turns
			// ascending.
			int sens = colonne.ImageIndex == 0 ? 1 : 0;
			foreach (BColumnHeader c in Columns)
				c.ImageIndex = -1;
			colonne.ImageIndex = sens;
			Trie();
		}

		protected void Trie()
		{
			BListViewItem reference = SelectValide() ? _Items[_Selected] : null;
			_Items.Sort(_myComparer);
			// The selected row is found again by reference; _Selected is written directly, so no
			// scroll and no SelectedIndexChanged.
			_Selected = reference == null ? -1 : _Items.IndexOf(reference);
			Invalidate();
		}

		// Compare deux lignes sur les colonnes triées (ImageIndex 0 : croissant, 1 : décroissant)
		public class myReverserClass : IComparer
		{
			private BListView _Liste;

			public myReverserClass(BListView Liste)
			{
				_Liste = Liste;
			}

			public int Compare(object x, object y)
			{
				BListViewItem a = (BListViewItem)x, b = (BListViewItem)y;
				// Columns are tried in collection order; the first sorted column whose values
				// differ decides, and ImageIndex 1 reverses it.
				foreach (BColumnHeader colonne in _Liste.Columns)
				{
					int index = colonne.Index;
					if (colonne.ImageIndex < 0 || index >= a.data.Length || index >= b.data.Length)
						continue;
					int resultat = CompareValeurs(a.data[index].Donnee, b.data[index].Donnee);
					if (resultat != 0)
						return colonne.ImageIndex == 1 ? -resultat : resultat;
				}
				return 0;
			}

			private static int CompareValeurs(object a, object b)
			{
				if (a == null || b == null)
					return a == null ? (b == null ? 0 : -1) : 1;
				if (a is IComparable ca && a.GetType() == b.GetType())
					return ca.CompareTo(b);
				// Values of different types compare as text, ignoring case: 10 against "9"
				// compares "10" with "9", so 10 comes first.
				return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCultureIgnoreCase);
			}

			// Une colonne et son tri, tels que les préférences les gardent
			public class ColonneTri
			{
				public string Nom;
				public bool AutoTrie;
				public int PosIndex;
				public int ImageIndex;
				public int SauvWidth;
				public bool NonVisible;
				public bool Visible;
			}
		}
	}
}
