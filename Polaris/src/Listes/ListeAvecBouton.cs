/*
 * Extends the list with command buttons, a context menu, a search panel, background loading and a
 * saved sort. Lance runs ThreadProc, which is virtual and empty here, through a Traitment, and
 * folds any requests made meanwhile into one rerun. GestionBouton re-derives the button states
 * from the selection and AutorisationDeModification on each button assignment, after each rebuild
 * and on each selection change. The five menu items stand for the five buttons by position. The
 * sort is read from UserConfort on first load and written back on header clicks, under the key
 * NomDeSauveGarde.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using AvForm;
using DesignProgress;
using Filters;
using LoadResources;
using TemplateObjet;
using TemplateRecord;

namespace Listes
{
	// La liste avec ses boutons (Créer, Modifier, Supprimer, Sélectionner, Cloner) et son panneau de recherche et de filtres.
	// GeneListe lance la requête hors du fil de l'interface (ThreadProc) ; FinDeConstruction en affiche les lignes sur lui.
	// Les boutons ouvrent la fiche que nomme TypeFormSaisie (un IBrowseRecordFormTemplate).
	public class ListeAvecBouton : BListView
	{
		public event EventHandler EvOpenMenu;
		public event EventBrowse ApresConstructionListe;
		public event EventHandler EvAffichageProgress;
		public event EventData EventCreation;
		public event EventData EventModification;
		public event EventData EventClone;
		public event EventData EventSuppression;
		public event EventHandler<BrowseEventDataArgs> EventSelection;

		public PanelRecherche vPanelRecherche = new PanelRecherche();
		public ContextMenu MBrowse = new ContextMenu();
		protected UserConfort _UserConfort;
		protected Thread _ThreadGraph;
		protected bool _StartThread;
		protected object _SelectReference = "";
		protected bool _ControlMono;
		protected bool _ModifListe;
		protected bool _Quarantaine = true;
		protected int compmoSauv;
		protected readonly Dictionary<string, decimal> _TotalMonnaie = new Dictionary<string, decimal>();
		/// <summary>
		/// Volatile, so a write on one thread is seen by reads on another, such as the progress
		/// timer's check of _Chargement on the interface thread.
		/// </summary>
		private volatile bool _Sortie;
		private volatile bool _Chargement;
		/// <summary>
		/// Non-null exactly while a load runs; it is both Lance's busy flag and the source of
		/// EnCours.
		/// </summary>
		private Traitment _Traitment;
		/// <summary>
		/// Set by a request that arrives mid-load; any number of such requests yield a single
		/// rerun.
		/// </summary>
		private bool _Relance;
		/// <summary>
		/// Keeps VBrowse_Load to one run even if OnLoad is raised again.
		/// </summary>
		private bool _Charge;
		/// <summary>
		/// Once DisableCreer sets it, nothing here clears it, so GestionBouton keeps Créer
		/// disabled.
		/// </summary>
		private bool _CreerInterdit;
		private IListBouton _BCreer, _BModifier, _BSupprimer, _BSelect, _BClone;
		/// <summary>
		/// A one-shot delay: each tick stops the timer and raises EvAffichageProgress only if
		/// loading is still under way, so a load that finishes within a second shows no progress.
		/// </summary>
		private System.Windows.Forms.Timer _Progression = new System.Windows.Forms.Timer { Interval = 1000 };

		public ListeAvecBouton()
		{
			_ThreadGraph = Thread.CurrentThread;
			Controls.Add(vPanelRecherche);
			ContextMenu = MBrowse;
			// Boutons always has five slots, so five menu items are made even before any button is
			// assigned; the popup later hides the item of an empty slot.
			for (int i = 0; i < Boutons.Length; i++)
			{
				// A copy per pass, so each handler captures its own index; the slot is read at
				// click time, so a button assigned later is the one clicked.
				int n = i;
				MBrowse.MenuItems.Add("", (sender, e) => Boutons[n].PerformClick());
			}
			MBrowse.Popup += (sender, e) => MBrowse_Popup();
			vPanelRecherche.bMenu.Click += (sender, e) => OuvreParametres();
			// Each keystroke searches with Validated false, and Enter or leaving the box searches
			// again with true; the Search here ignores that flag.
			vPanelRecherche.vTextBoxRecherche.TextChanged += (sender, e) => Search(vPanelRecherche.vTextBoxRecherche.Text, false);
			vPanelRecherche.vTextBoxRecherche.Validated += (sender, e) => Search(vPanelRecherche.vTextBoxRecherche.Text, true);
			vPanelRecherche.vTextBoxRecherche.KeyDown += (sender, e) =>
			{
				if (e.KeyCode == Keys.Return)
					Search(vPanelRecherche.vTextBoxRecherche.Text, true);
			};
			_Progression.Tick += (sender, e) =>
			{
				_Progression.Stop();
				if (_Chargement)
					EvAffichageProgress?.Invoke(this, EventArgs.Empty);
			};
			// Disposing the list goes through VBrowse_Closed, which sets Sortie and cancels a
			// running load.
			Disposed += (sender, e) => VBrowse_Closed(this, e);
		}

		// La liste commence sous son panneau de recherche
		protected override int Haut
		{
			get { return vPanelRecherche.Visible ? vPanelRecherche.Height : 0; }
		}

		public string TypeFormSaisie { get; set; } = "";
		public bool SauveIcone { get; set; }
		public bool MenuSauve { get; set; }
		public bool SauveBrowseList { get; set; }
		public bool SauveColList { get; set; }
		public bool SaisieBox { get; set; }
		public EditeurCellule ControlSaisies { get; } = new EditeurCellule();
		public bool ActifFiltre { get; set; }
		public object BrowseContext { get; set; }
		// Le profil peut créer, modifier et supprimer (les droits de la fenêtre)
		public bool AutorisationDeModification { get; set; } = true;

		public bool Sortie
		{
			get { return _Sortie; }
			set { _Sortie = value; }
		}

		public bool ActifRecherche
		{
			set { vPanelRecherche.vTextBoxRecherche.BackColor = value ? System.Drawing.Color.LightYellow : System.Drawing.SystemColors.Window; }
		}

		public bool ActiveFocus
		{
			set
			{
				if (value)
					Focus();
			}
		}

		public virtual bool Quarantaine
		{
			get { return _Quarantaine; }
			set { _Quarantaine = value; }
		}

		// Le nom sous lequel les préférences de la liste sont gardées : sa fenêtre et son nom
		public string NomDeSauveGarde
		{
			// An explicit value wins. Otherwise the form's full type name and a dot come before
			// Name, so a list lst in form type App.FClients gives App.FClients.lst; with no form
			// it is just lst.
			get { Form form = FindForm(); return _NomDeSauveGarde ?? (form == null ? "" : form.GetType().FullName + ".") + Name; }
			set { _NomDeSauveGarde = value; }
		}

		private string _NomDeSauveGarde;

		public IListBouton BCreer { get { return _BCreer; } set { Branche(ref _BCreer, value, (s, e) => Ouvre(null, false)); } }
		public IListBouton BModifier { get { return _BModifier; } set { Branche(ref _BModifier, value, (s, e) => Ouvre(ChampDeReference, false)); } }
		public IListBouton BClone { get { return _BClone; } set { Branche(ref _BClone, value, (s, e) => Ouvre(ChampDeReference, true)); } }
		public IListBouton BSupprimer { get { return _BSupprimer; } set { Branche(ref _BSupprimer, value, (s, e) => Supprime()); } }
		public IListBouton BSelect { get { return _BSelect; } set { Branche(ref _BSelect, value, (s, e) => Selectionne()); } }

		// Les boutons dans l'ordre où le menu de la liste reprend leurs commandes, avant les siennes
		private IListBouton[] Boutons
		{
			get { return new[] { _BCreer, _BModifier, _BClone, _BSupprimer, _BSelect }; }
		}

		/// <summary>
		/// Stores the button, wires its action and syncs every button's enabled state at once, so a
		/// new button starts in the right state.
		/// </summary>
		private void Branche(ref IListBouton Bouton, IListBouton Valeur, EventHandler Action)
		{
			Bouton = Valeur;
			if (Valeur != null)
				Valeur.Click += Action;
			GestionBouton();
		}

		#region Références

		// La référence de la ligne sélectionnée (cellule Columns.Count)
		public virtual object ChampDeReference
		{
			get { return SelectValide() && Items[Selected].data.Length > Columns.Count ? Items[Selected].data[Columns.Count].Text : ""; }
		}

		public virtual int CustomDatasIndex
		{
			// The cell after the reference (Columns.Count) and the quarantine (Columns.Count + 1):
			// with 4 columns, this is cell 6.
			get { return Columns.Count + 2; }
		}

		public virtual object GetChampDeReference(int Index)
		{
			return Index >= 0 && Index < Items.Count ? GetChampDeReference(Items[Index]) : "";
		}

		public object GetChampDeReference(BListViewItem Item)
		{
			return Item.data.Length > Columns.Count ? Item.data[Columns.Count].Text : "";
		}

		// Les lignes cochées d'une liste à choix multiple : celles choisies
		public List<BListViewItem> GetMultiSelectCheck()
		{
			return new List<BListViewItem>(SelectedItems);
		}

		public void AddMultiCheck(int Index)
		{
			// Out-of-range indexes and rows already chosen are ignored, but the list is repainted
			// in every case.
			if (Index >= 0 && Index < Items.Count && !SelectedItems.Contains(Items[Index]))
				SelectedItems.Add(Items[Index]);
			Invalidate();
		}

		public void RemoveMultiCheck(BListViewItem Ligne)
		{
			SelectedItems.Remove(Ligne);
			Invalidate();
		}

		public void AnnuleMultiSelect()
		{
			SelectedItems.Clear();
			Invalidate();
		}

		// Les références des lignes choisies (la ligne courante seule quand elle n'en est pas)
		public string[] GetSelectedNoInterne()
		{
			if (Selected < 0 || Selected >= Items.Count)
				return new string[0];
			// When the current row is among the chosen ones, the reference of every chosen row is
			// returned, in SelectedItems order.
			List<BListViewItem> lignes = SelectedItems.Contains(Items[Selected]) ? SelectedItems : new List<BListViewItem> { Items[Selected] };
			return lignes.ConvertAll(l => Convert.ToString(GetChampDeReference(l))).ToArray();
		}

		public string retourneRef(int Index)
		{
			return Convert.ToString(GetChampDeReference(Index));
		}

		// La quarantaine d'une ligne (cellule Columns.Count + 1) : "0" pour une ligne normale
		public virtual string ChampDeQuarantaine(int Index)
		{
			return Index >= 0 && Index < Items.Count ? ChampDeQuarantaine(Items[Index]) : "0";
		}

		public virtual string ChampDeQuarantaine(BListViewItem Item)
		{
			// With Quarantaine off, every row reads as normal, whatever its cells hold.
			return Quarantaine && Item.data.Length > Columns.Count + 1 ? Item.data[Columns.Count + 1].Text : "0";
		}

		public virtual string ChampDeQuarantaine()
		{
			return ChampDeQuarantaine(Selected);
		}

		protected virtual bool IsReference()
		{
			return true;
		}

		#endregion

		#region Construction

		public virtual void GeneListe()
		{
			Lance();
		}

		public virtual void GeneListe(object ChampDeSelection)
		{
			_SelectReference = ChampDeSelection ?? "";
			Lance();
		}

		public virtual void GeneListeNonActif(object ChampDeSelection)
		{
			GeneListe(ChampDeSelection);
		}

		// Une requête à la fois : celle demandée pendant qu'une autre tourne est relancée à la fin de celle-ci
		private void Lance()
		{
			if (Parametre.Params.DesignMode)
				return;
			if (_Traitment != null)
			{
				_Relance = true;
				return;
			}
			_Traitment = new Traitment();
			_Traitment.TraitmentProc += ThreadProc;
			// _Traitment is cleared before the rerun so that the nested Lance does not see itself
			// as busy and set _Relance again.
			_Traitment.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
			{
				_Traitment = null;
				_Progression.Stop();
				if (_Relance)
				{
					_Relance = false;
					Lance();
				}
			};
			_StartThread = true;
			_Progression.Start();
			_Traitment.BeginExecute(FindForm());
		}

		// Vrai tant qu'une requête de la liste tourne
		public bool EnCours
		{
			get { return _Traitment != null; }
		}

		public virtual void ThreadProc(Traitment Source, ProgressStats Stats)
		{
		}

		protected void UIInformLoading()
		{
			_Chargement = true;
		}

		protected void UIInformLoaded()
		{
			_Chargement = false;
		}

		// Appelé hors du fil de l'interface, les lignes lues, avant leur tri et leur affichage
		protected virtual void OnAppelTraitement(Traitment Source, ProgressStats Stats, ref BListViewItem Selection, BListViewItemCollection Items)
		{
		}

		// Les lignes lues remplacent celles de la liste ; la sélection va à la ligne de la référence demandée, sinon reste à sa place
		public void FinDeConstruction(ref BListViewItem Selection, BListViewItemCollection Liste)
		{
			// The rows are swapped and earlier choices dropped. Without a row to select, the old
			// index is clamped to the new list: an old 7 over 5 rows gives 4, an old -1 gives 0
			// when ActiveSelection is true, and an empty list gives -1.
			int ancienne = _Selected;
			Items.Remplace(Liste);
			SelectedItems.Clear();
			_Selected = Selection != null ? Items.IndexOf(Selection) : Math.Min(ActiveSelection ? Math.Max(ancienne, 0) : ancienne, Items.Count - 1);
			_SelectReference = "";
			MiseAJourDefilement();
			PApres();
			// Raised even when the index did not change, so the buttons and listeners always catch
			// up with the new rows.
			OnSelectedIndexChanged();
		}

		protected void PApres()
		{
			MiseAJourDefilement();
			Invalidate();
			GestionBouton();
			ApresConstructionListe?.Invoke(this, new EventBrowseArgs(Items));
		}

		protected void InitTotal()
		{
			donneeTotal = LigneTotal ? new BListViewItem(Columns.Count) : null;
		}

		protected void AddMonnaies(object[] Valeurs, int Colonne)
		{
			// Needs an amount plus a second value for the key; null or shorter arrays add nothing.
			if (Valeurs == null || Valeurs.Length < 2)
				return;
			// The key joins the column and the second value: column 3 with {12.5, "A"} adds 12.5
			// under "3|A".
			string cle = Colonne + "|" + Convert.ToString(Valeurs[1]);
			// The lock keeps concurrent additions to the dictionary from interleaving.
			lock (_TotalMonnaie)
			{
				decimal total;
				_TotalMonnaie.TryGetValue(cle, out total);
				// A missing key leaves total at 0, and a null or DBNull amount counts as 0.
				_TotalMonnaie[cle] = total + Convert.ToDecimal(Valeurs[0] is DBNull ? 0 : Valeurs[0] ?? 0);
			}
		}

		// Les colonnes de la grille de tailles : chacune prend le libellé de sa taille, celles sans taille sont cachées
		public void AddTableColAdd(BColumnHeader[] Colonnes, ChampsGrille[] Tailles)
		{
			// Columns beyond the end of Tailles, or with a null entry, are hidden; a kept column
			// of width 0 gets its SauvWidth back.
			for (int i = 0; i < Colonnes.Length; i++)
			{
				if (i < Tailles.Length && Tailles[i] != null)
				{
					Colonnes[i].Text = Tailles[i].Libelle;
					if (Colonnes[i].Width == 0)
						Colonnes[i].Width = Colonnes[i].SauvWidth;
				}
				else
					Colonnes[i].Cacher();
			}
			Invalidate();
		}

		protected virtual void AvantSauvOriginalPosCol()
		{
		}

		public void DisableCreer()
		{
			_CreerInterdit = true;
			if (_BCreer != null)
				_BCreer.Enabled = false;
		}

		public virtual bool DoitOnTrier()
		{
			return false;
		}

		#endregion

		#region Boutons

		/// <summary>
		/// Créer needs only the permission and must not be disabled; Modifier, Clone and Supprimer
		/// also need a valid selection; Select needs only the selection.
		/// </summary>
		public void GestionBouton()
		{
			bool selection = SelectValide();
			if (_BCreer != null)
				_BCreer.Enabled = AutorisationDeModification && !_CreerInterdit;
			if (_BModifier != null)
				_BModifier.Enabled = selection && AutorisationDeModification;
			if (_BClone != null)
				_BClone.Enabled = selection && AutorisationDeModification;
			if (_BSupprimer != null)
				_BSupprimer.Enabled = selection && AutorisationDeModification;
			if (_BSelect != null)
				_BSelect.Enabled = selection;
		}

		protected override void OnSelectedIndexChanged()
		{
			// The buttons are updated and AnnounceNewSelection runs before the base handling, so
			// whatever the base triggers already sees the new state.
			GestionBouton();
			AnnounceNewSelection();
			base.OnSelectedIndexChanged();
		}

		public virtual void AnnounceNewSelection()
		{
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (_BModifier != null && _BModifier.Enabled)
				_BModifier.PerformClick();
			else if (_BSelect != null && _BSelect.Enabled)
				_BSelect.PerformClick();
		}

		private IBrowseRecordFormTemplate CreeFiche()
		{
			// Type.GetType finds a type in another assembly only from an assembly-qualified name.
			// An unknown type, or one that does not implement IBrowseRecordFormTemplate, yields
			// null, and then no form opens.
			Type type = Type.GetType(TypeFormSaisie);
			return type == null ? null : Activator.CreateInstance(type) as IBrowseRecordFormTemplate;
		}

		// Ouvre la fiche en création (Reference null), en modification ou en clone ; à sa fermeture, la liste se relit sur la fiche enregistrée
		private void Ouvre(object Reference, bool Clone)
		{
			// A null reference picks EventCreation; otherwise Clone chooses EventClone over
			// EventModification. A handler can cancel, or swap the BrowseContext the form
			// receives.
			BrowseEventDataArgs args = new BrowseEventDataArgs(false, Reference) { BrowseContext = BrowseContext };
			(Reference == null ? EventCreation : Clone ? EventClone : EventModification)?.Invoke(this, args);
			IBrowseRecordFormTemplate fiche = args.Cancel ? null : CreeFiche();
			if (fiche == null)
				return;
			Form proprietaire = FindForm();
			VForm fenetre = fiche.CreateRecordWindow(proprietaire);
			fiche.SetBrowseContext(args.BrowseContext);
			// Creation loads an empty reference; the form is built, given its context and loaded
			// before it is shown.
			fiche.LoadData(Reference ?? "", Clone, "");
			fenetre.ApresParentReactive += (sender, e) =>
			{
				// When the form has recorded, the list reloads and selects the saved record;
				// either way, focus returns to the list.
				if (fiche.GetIfRecordValidated())
					GeneListe(fiche.GetActiveReference());
				ActiveFocus = true;
			};
			fenetre.ShowOwned(proprietaire);
		}

		// Après confirmation, la fiche met la ligne sélectionnée en quarantaine (ou l'en sort) ; RefreshAfterDelete relit la liste
		private void Supprime()
		{
			if (!SelectValide())
				return;
			// Only the current row is sent, even in a list with several chosen rows.
			object[] nos = { ChampDeReference };
			object[] quarantaines = { ChampDeQuarantaine() };
			BrowseEventDataArgs args = new BrowseEventDataArgs(false, nos, quarantaines) { BrowseContext = BrowseContext };
			EventSuppression?.Invoke(this, args);
			// A handler's cancel skips the confirmation dialog entirely, and any answer but Yes
			// stops.
			if (args.Cancel || MessageBox.Show(FindForm(), MessageSuppression(false), LoadPack.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;
			IBrowseRecordFormTemplate fiche = CreeFiche();
			fiche?.SetBrowseContext(args.BrowseContext);
			fiche?.DeleteRecord(nos, quarantaines, RefreshAfterDelete);
		}

		private void Selectionne()
		{
			if (SelectValide())
				EventSelection?.Invoke(this, new BrowseEventDataArgs(false, ChampDeReference));
		}

		protected virtual string MessageSuppression(bool Multi)
		{
			return LoadPack.Translate("Souhaitez-vous supprimer cet enregistrement ?");
		}

		public virtual void RefreshAfterDelete(object Source, EventArgs args)
		{
			GeneListe();
		}

		#endregion

		#region Recherche, filtres et préférences

		// Hors mode recherche : la sélection va à la première ligne dont la colonne triée commence par le texte
		public virtual void Search(string ChampRecherche, bool Validated)
		{
			// The search column is the first one with ImageIndex >= 0, the one that carries the
			// sort mark LoadBrowse sets.
			BColumnHeader colonne = null;
			foreach (BColumnHeader c in Columns)
				if (c.ImageIndex >= 0 && colonne == null)
					colonne = c;
			if (colonne == null || ChampRecherche == "")
				return;
			for (int i = 0; i < Items.Count; i++)
			{
				// A linear scan of formatted cells: "du" matches "Dupont" in any case, and the
				// first match wins.
				if (Format(colonne, Items[i].data[colonne.Index].Donnee).StartsWith(ChampRecherche, StringComparison.CurrentCultureIgnoreCase))
				{
					Selected = i;
					return;
				}
			}
		}

		protected virtual UserParametre CreateUserParametre()
		{
			return null;
		}

		// Le bouton des filtres ouvre le panneau des paramètres de la liste sur le côté de sa fenêtre
		public void OuvreParametres()
		{
			// Nothing opens unless an override supplies parameters and the list sits in a VForm.
			UserParametre parametres = CreateUserParametre();
			VForm fenetre = FindForm() as VForm;
			if (parametres == null || fenetre == null)
				return;
			EvOpenMenu?.Invoke(parametres, EventArgs.Empty);
			parametres.UpdateIU(_UserConfort);
			// The panel is refreshed from _UserConfort first, and the factory returns that same
			// instance.
			fenetre.OpenIntegratedToolbox(LoadPack.Translate("Filtres"), c => parametres, null);
		}

		protected virtual FilterShowData[] GetTextualsFilters(Traitment ReportComputeTraitment)
		{
			return new FilterShowData[0];
		}

		public void OnRezisePanlRecherche()
		{
			vPanelRecherche.Disposition();
		}

		public void AddControl(Control Controle)
		{
			if (!Controls.Contains(Controle))
				Controls.Add(Controle);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!Parametre.Params.DesignMode && !_Charge)
			{
				_Charge = true;
				VBrowse_Load(this, e);
			}
		}

		protected virtual void VBrowse_Load(object sender, EventArgs e)
		{
			// UserConfort exists only from here on, which is why HeaderClick checks it before
			// saving.
			_UserConfort = new UserConfort();
			LoadBrowse();
			UpdateIU(_UserConfort);
		}

		public virtual void UpdateIU(UserConfort UserConfort)
		{
			OnRezisePanlRecherche();
		}

		// Le tri gardé : la colonne triée et son sens
		protected virtual void LoadBrowse()
		{
			// The value reads "index:sens": "2:1" clears every column's mark and gives column 2
			// ImageIndex 1; malformed text, or an index past the last column, changes nothing.
			string tri = (string)_UserConfort.LoadParam(NomDeSauveGarde + ".Tri", "");
			string[] parties = tri.Split(':');
			int index, sens;
			if (parties.Length == 2 && int.TryParse(parties[0], out index) && int.TryParse(parties[1], out sens) && index < Columns.Count)
			{
				foreach (BColumnHeader c in Columns)
					c.ImageIndex = -1;
				Columns[index].ImageIndex = sens;
			}
		}

		protected virtual void SauveBrowse()
		{
			// Writes under the key that LoadBrowse reads; with no sorted column, nothing is
			// written and the previously saved sort stays.
			foreach (BColumnHeader c in Columns)
				if (c.ImageIndex >= 0)
					_UserConfort.SauvParam(NomDeSauveGarde + ".Tri", c.Index + ":" + c.ImageIndex);
		}

		protected override void HeaderClick(object sender, int Index)
		{
			// The base handles the click first, so the new sort state is the one saved.
			base.HeaderClick(sender, Index);
			if (_UserConfort != null)
				SauveBrowse();
		}

		protected virtual void MBrowse_Popup()
		{
			IListBouton[] boutons = Boutons;
			for (int i = 0; i < boutons.Length; i++)
			{
				MBrowse.MenuItems[i].Text = boutons[i]?.Text ?? "";
				// An item shows only for a visible Control; an empty slot, or a button that is not
				// a Control, keeps its item hidden.
				MBrowse.MenuItems[i].Visible = boutons[i] is Control bouton && bouton.Visible;
				MBrowse.MenuItems[i].Enabled = boutons[i] != null && boutons[i].Enabled;
			}
		}

		public virtual void CancelClose()
		{
			Sortie = true;
			_Traitment?.Cancel();
		}

		protected void CloseBrowse(object sender, EventArgs e)
		{
			CancelClose();
		}

		protected virtual void VBrowse_Closed(object sender, EventArgs e)
		{
			CloseBrowse(sender, e);
		}

		#endregion

		// Une taille d'une grille : son numéro, sa place, son libellé, sa disponibilité
		public class ChampsGrille
		{
			public readonly string No = "";
			public readonly int Ordre;
			public readonly string Libelle = "";
			public readonly string Dispo = "";
			public readonly bool ADispo;

			public ChampsGrille(IDataReader Reader)
			{
				No = Reader.GetString(0);
				Ordre = Reader.GetInt32(1);
				Libelle = Reader.GetString(2);
				Dispo = Reader.GetString(3);
				ADispo = Reader.GetBoolean(4);
			}

			public ChampsGrille(string Libelle)
			{
				this.Libelle = Libelle;
				// The order comes from a numeric label: "38" gives 38, and "XL" gives 0.
				Ordre = int.TryParse(Libelle, out int ordre) ? ordre : 0;
			}
		}

		// Les éditeurs de cellule de la liste (le 0 : le texte) ; Visible quand l'un est posé sur une cellule
		public class EditeurCellule : List<ControlSaisie>
		{
			public EditeurCellule()
			{
				Add(new EditBoxSaisie());
			}

			public bool Visible
			{
				get { return Exists(c => c.Visible); }
			}

			public void SetVisibleFalse()
			{
				ForEach(c => c.Visible = false);
			}
		}
	}
}
