using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DesignProgress;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace Listes
{
	// La liste d'objets en mémoire : AppelLigneParLigne remplit la ligne de chaque objet de Liste (l'objet en cellule Columns.Count).
	// Un clic sur une cellule y pose l'éditeur de ControlSaisies que AvantEdit choisit ; ValideEdit suit la saisie.
	public class BrowseMem<T> : ListeAvecBouton
	{
		public delegate void TAppelLigneParLigne(List<T> Liste, T DonneeDansListe, BListViewItem Ligne);

		public event TAppelLigneParLigne AppelLigneParLigne;
		public event PEdit AvantEdit;
		public event PEdit ValideEdit;

		private ControlSaisie _Edition;
		private EventArgsEdit _Cellule;

		public List<T> Liste { get; set; } = new List<T>();

		public BrowseMem()
		{
			vPanelRecherche.Visible = false;
		}

		// La référence d'une ligne : son objet
		public override object ChampDeReference
		{
			// The object sits in the cell just after the columns (index Columns.Count). A row with
			// fewer cells gives null.
			get { return SelectValide() && Items[Selected].data.Length > Columns.Count ? Items[Selected].data[Columns.Count].donnee : null; }
		}

		private BListViewItemCollection Construit()
		{
			BListViewItemCollection lignes = new BListViewItemCollection();
			foreach (T donnee in Liste)
			{
				// With 3 columns this makes 5 cells: 0 to 2 for the columns, 3 for the object, and
				// one more.
				BListViewItem ligne = new BListViewItem(Columns.Count + 2) { Height = Tailleligne };
				AppelLigneParLigne?.Invoke(Liste, donnee, ligne);
				lignes.Add(ligne);
			}
			if (DoitOnTrier())
				lignes.Sort(_myComparer);
			return lignes;
		}

		public void GeneListeNonThread()
		{
			BListViewItem selection = null;
			FinDeConstruction(ref selection, Construit());
		}

		public override void ThreadProc(Traitment Source, ProgressStats Stats)
		{
			BListViewItemCollection lignes = Construit();
			// The rows are built on the worker thread, then handed to FinDeConstruction on the
			// main window's thread, because controls may only be touched there.
			AvForm.WindowsManager.Manager.MainWindow.Invoke(new ListDelegateOrder(FinDeConstruction), null, lignes);
		}

		public override void RefreshAfterDelete(object Source, System.EventArgs args)
		{
			GeneListeNonThread();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Any open edit is closed first, so it is committed before the click can start another
			// one.
			FinEdit();
			base.OnMouseDown(e);
			if (e.Y >= Haut + TailleHeader && SelectValide() && ActiveColumn != null && Cellule(Selected, ActiveColumn).Contains(e.Location))
				Edite(Selected, ActiveColumn);
		}

		private void Edite(int Ligne, BColumnHeader Colonne)
		{
			EventArgsEdit cellule = new EventArgsEdit(Ligne, Colonne);
			AvantEdit?.Invoke(this, cellule);
			// An AvantEdit handler must set a valid index. Left at -1, the cell is not edited.
			if (cellule.Saisisseur < 0 || cellule.Saisisseur >= ControlSaisies.Count)
				return;
			ControlSaisie editeur = ControlSaisies[cellule.Saisisseur];
			// An editor is added and wired only once. Later edits reuse it, so its handlers are
			// never attached twice.
			if (!Controls.Contains(editeur))
			{
				Controls.Add(editeur);
				editeur.Leave += (sender, e) => FinEdit();
				if (editeur is IHotModifiableCtrl modifiable)
					modifiable.DataChanged += (sender, e) => Rafraichit();
			}
			editeur.Donnee = Items[Ligne].data[Colonne.Index].Donnee;
			Rectangle place = editeur.DefBounds(Cellule(Ligne, Colonne));
			editeur.SetBounds(place.X, place.Y, place.Width, place.Height);
			editeur.Visible = true;
			editeur.BringToFront();
			editeur.SelectEdit(Colonne, Ligne);
			editeur.Focus();
			editeur.SelectAll();
			_Edition = editeur;
			_Cellule = cellule;
		}

		// Fin de l'édition : la valeur validée va dans la cellule (et, par l'éditeur, dans l'objet), puis ValideEdit
		private void FinEdit()
		{
			ControlSaisie editeur = _Edition;
			if (editeur == null)
				return;
			_Edition = null;
			// After a rebuild the row may be gone. Nothing is then written back.
			bool valide = _Cellule.Ligne < Items.Count && editeur.OnValidating();
			if (valide)
				Items[_Cellule.Ligne].data[_Cellule.Column.Index].Donnee = editeur.Donnee;
			// ValideEdit runs even when the entry was refused.
			ValideEdit?.Invoke(this, _Cellule);
			// Une saisie refusée reprend la valeur de la cellule : l'éditeur caché ne retient plus le focus
			if (!valide && _Cellule.Ligne < Items.Count)
				editeur.Donnee = Items[_Cellule.Ligne].data[_Cellule.Column.Index].Donnee;
			editeur.Visible = false;
			Rafraichit();
		}

		// Les lignes se relisent sur leurs objets
		private void Rafraichit()
		{
			foreach (BListViewItem ligne in Items)
				if (ligne.data[Columns.Count].donnee is T donnee)
					AppelLigneParLigne?.Invoke(Liste, donnee, ligne);
			Invalidate();
		}
	}
}
