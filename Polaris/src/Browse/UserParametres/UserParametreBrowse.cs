/*
 * Shows a panel where the user picks the filter applied to a browse: no filter, a custom filter
 * edited in a filters window, or a saved filter from the mr_filtre table for the current profile.
 * Assigning FilterComponent enables the controls and subscribes to its SelectionChanged, so the
 * panel refreshes on the main window's thread. RefreshMenu builds the query from the component's
 * table keys and fills the list in a background treatment. Clicking a choice writes the XML
 * definition, number and name into the filter component, raises SelectedFilter when the XML
 * changes, and closes the owner's integrated toolbox.
 */
using AvForm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Filters.Extractor;

namespace Browse.UserParametres
{
    /// <summary>
    /// UserParametre permettant de proposer à l'utilisateur final les parametres qu'il peut manipuler en fonction des browsers en cours
    /// </summary>
    public class UserParametreBrowse : Listes.UserParametre
    {
        /// <summary>
        /// Raised when a click changes the component's XML, or after the filters window closes with
        /// OK.
        /// </summary>
        [Category("Comportement")]
        [Description("Se produit lors de la sélection d'un filtre via ce menu")]
        public event EventHandler SelectedFilter;

        private Filters.FilterComponent _FilterComponent;

        /// <summary>
        /// Définition du composant de filtre au browse auquel le VForm de gestion des filtres est lié 
        /// </summary>
        [Category("Data")]
        [Description("Composant de filtre associé")]
        public Filters.FilterComponent FilterComponent {
            get { return this._FilterComponent; }
            set {
                // The old component is unsubscribed before the swap, so a replaced component no
                // longer refreshes this panel.
                if (this._FilterComponent != null) this._FilterComponent.SelectionChanged -= value_SelectionChanged;
                this._FilterComponent = value;
                if (value != null) value.SelectionChanged += value_SelectionChanged;
                // The controls are usable only while a component is attached; assigning null
                // disables them.
                this.ComposantEnabled = value != null;
            }
        }

        private void value_SelectionChanged(object sender, EventArgs e) {
            // SelectionChanged may arrive off the UI thread; BeginInvoke queues Refresh on the
            // main window's thread without blocking the sender.
            if (AvForm.WindowsManager.Manager.MainWindow.InvokeRequired) {
                AvForm.WindowsManager.Manager.MainWindow.BeginInvoke(new System.Threading.ThreadStart(this.Refresh));
            }
            else
                this.Refresh();
        }

        /// <summary>
        /// Savoir si le filtre en cours est valide
        /// </summary>
        [Browsable(false)]
        public bool IsFiltre {
            get {
                // A filter counts as set when a component is attached and its XML is non-empty;
                // vAucun_Click resets it to "".
                return this._FilterComponent != null && this._FilterComponent.XMLFilter != "";
            }
        }

        /// <summary>
        /// Write-only switches that apply one value to the four child controls together.
        /// </summary>
        internal bool ComposantEnabled {
            set {
                this.titleLabel.Enabled = value;
                this.vAucun.Enabled = value;
                this.vPerso.Enabled = value;
                this.bListView.Enabled = value;
            }
        }
        internal bool ComposantVisible {
            set {
                this.titleLabel.Visible = value;
                this.vAucun.Visible = value;
                this.vPerso.Visible = value;
                this.bListView.Visible = value;
            }
        }

        /// <summary>
        /// Lock held while RefreshMenu enumerates the filter component's entries.
        /// </summary>
        readonly object _Mutex = new object();
        /// <summary>
        /// Afficher directement le filtre
        /// </summary>
        public void ShowDirect(EventHandler EventHandler) {
            // Without a browse there is no form to own the filters window, so the method returns
            // without showing anything.
            Form c = null;
            if (this._BListView != null) {
                c = this._BListView.FindForm();
            }
            else
                return;
            ExtractionWindow.FiltersWindow Filters = new ExtractionWindow.FiltersWindow(this._FilterComponent);
            // Runs when the filters window is gone and its parent is reactivated. OK raises
            // SelectedFilter, focus goes back to the browse's form, and the saved-filter list is
            // reloaded if filters were modified.
            Filters.ApresParentReactive += ((object sender, EventArgs e) => {
                if (Filters.DialogResult == DialogResult.OK) {
                    string newFilter = Filters._ExtractComponent.XMLFilter;
                    if (this.SelectedFilter != null) this.SelectedFilter(this, e);
                }
                if (this._BListView != null) {
                    this._BListView.Focus();
                    this._BListView.FindForm().Activate();
                }
                if (Filters.HaveModifiedFilters == true) {
                    this.RefreshMenu(this._BListView);
                }
            });
            // The caller's optional handler is attached to the same event, so it also fires when
            // the window closes.
            if (EventHandler != null) {
                Filters.ApresParentReactive += new System.EventHandler(EventHandler);
            }
            Filters.ShowOwned(c);
        }

        /// <summary>
        /// Tableau des filtres
        /// </summary>
        public void RefreshMenu(Control CtrlParent) {
            // Filled row by row on the treatment, then handed to the list view on completion.
            List<DonneeFilter> list = new List<DonneeFilter>();
            System.Text.StringBuilder AddonQuery = new System.Text.StringBuilder();
            // Only filters of the current user's profile that are not in quarantine are listed.
            AddonQuery.AppendFormat("SELECT nom, xml_def, no_mr_filtre FROM mr_filtre WHERE no_profil = {0} AND quarantaine = '0'", Parametre.CurrentUser.Params.No_Profil);
            // With table keys, only filters naming one of them in concerned_tables are kept. For
            // example, keys "Article" and "Client" add AND (concerned_tables LIKE '%,article,%' OR
            // concerned_tables LIKE '%,client,%'). With no keys, every filter of the profile is
            // listed.
            if (this._FilterComponent.Count > 0) {
                AddonQuery.Append(" AND (");
                int pos = 0;
                // SECURITE SUPPLEMENTAIRE POUR CORRIGER TEMPO COEFF QUI MODIFIAIT LES FILTRES 
                lock (_Mutex) {
                    foreach (KeyValuePair<string, List<SQLExtractedCategory>> m in this._FilterComponent) {
                        // OR joins every condition after the first.
                        if (pos != 0) {
                            AddonQuery.AppendFormat(" OR ");
                        }
                        // Keys are lower-cased and single quotes are doubled so they stay inside
                        // the SQL literal. The surrounding commas match whole comma-separated
                        // entries.
                        AddonQuery.AppendFormat("concerned_tables LIKE '%,{0},%'", m.Key.ToLower().Replace("'", "''"));
                        ++pos;
                    }
                }
                AddonQuery.Append(")");
            }
            AddonQuery.Append(" ORDER BY nom");
            // The query runs in a progress treatment started on the parent's form. Each row
            // becomes a DonneeFilter built from columns 0 to 2 read as strings: name, XML
            // definition and number.
            DesignProgress.Traitment _LineParmTraitment = new DesignProgress.Traitment();
            _LineParmTraitment.TraitmentProc += delegate (DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats) {
                new LienSGBDM.ContexteFrontEnd(Source).SQLReader(AddonQuery.ToString(), (Data) => {
                    list.Add(new DonneeFilter(Data.DataReader.GetString(0), Data.DataReader.GetString(1), Data.DataReader.GetString(2)));
                });
            };
            // The list is assigned only when the query succeeded; after an error the previous list
            // stays displayed.
            _LineParmTraitment.TraitmentComplete += delegate (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled) {
                if (Error == null) {
                    this.bListView.Liste = list;
                    this.bListView.GeneListeNonThread();
                }
            };
            _LineParmTraitment.BeginExecute(CtrlParent.FindForm());
        }

        /// <summary>
        /// One saved filter row, stored as item data in the list view and read back in
        /// bListView_Click.
        /// </summary>
        internal class DonneeFilter
        {
            public readonly string Xml_Def, Nom = "", No_Mr_Filtre = "";
            public DonneeFilter(string Nom, string Xml_Def, string No_Mr_Filtre) {
                this.Nom = Nom;
                this.Xml_Def = Xml_Def;
                this.No_Mr_Filtre = No_Mr_Filtre;
            }
        }

        /// <summary>
        /// Clears the filter by setting empty XML, an empty number and the translated "Aucun
        /// filtre" name. The event fires only if a filter was set; the toolbox closes in every
        /// case.
        /// </summary>
        private void vAucun_Click(object sender, EventArgs e) {
            string newFilter = "";
            if (this._FilterComponent.XMLFilter != newFilter) {
                this._FilterComponent.XMLFilter = newFilter;
                this._FilterComponent.No_OwnedFilter = "";
                this._FilterComponent.Name_OwnedFilter = LoadResources.LoadPack.Translate("Aucun filtre");
                if (this.SelectedFilter != null) this.SelectedFilter(this, e);
            }
            (this.FindForm().Owner as VForm).CloseIntegratedToolbox(null);
        }

        /// <summary>
        /// Same flow as ShowDirect, but the window is owned by this panel's owner form, and the
        /// toolbox closes as soon as the window is shown.
        /// </summary>
        private void vPerso_Click(object sender, EventArgs e) {
            ExtractionWindow.FiltersWindow Filters = new ExtractionWindow.FiltersWindow(this._FilterComponent);
            Filters.ApresParentReactive += ((object sender2, EventArgs e2) => {
                if (Filters.DialogResult == DialogResult.OK) {
                    string newFilter = Filters._ExtractComponent.XMLFilter;
                    if (this.SelectedFilter != null) this.SelectedFilter(this, e2);
                }
                if (this._BListView != null) {
                    this._BListView.Focus();
                    this._BListView.FindForm().Activate();
                }
                if (Filters.HaveModifiedFilters == true) {
                    this.RefreshMenu(this._BListView);
                }
            });
            Filters.ShowOwned(this.FindForm().Owner);
            (this.FindForm().Owner as VForm).CloseIntegratedToolbox(null);
        }

        public UserParametreBrowse() {
            InitializeComponent();
            // Set after InitializeComponent, which leaves Metro false.
            this.bListView.Metro = true;
        }

        public UserParametreBrowse(Browse Browse) : this() {
            this._BListView = Browse;
        }

        private void bListView_Click(object sender, EventArgs e) {
            // Nothing is applied unless the selection is valid. The DonneeFilter sits in the data
            // slot at index Columns.Count, one past the last column.
            if (this.bListView.SelectValide()) {
                DonneeFilter donnee = this.bListView.Items[this.bListView.Selected].data[this.bListView.Columns.Count].donnee as DonneeFilter;
                string newFilter = donnee.Xml_Def;
                if (this._FilterComponent.XMLFilter != newFilter) {
                    this._FilterComponent.XMLFilter = newFilter;
                    this._FilterComponent.No_OwnedFilter = donnee.No_Mr_Filtre;
                    this._FilterComponent.Name_OwnedFilter = donnee.Nom;
                    if (this.SelectedFilter != null) this.SelectedFilter(this, e);
                }
            }
            (this.FindForm().Owner as VForm).CloseIntegratedToolbox(null);
        }

        public override void UpdateIU(TemplateObjet.UserConfort UserConfort) {
            base.UpdateIU(UserConfort);
            this.SuspendLayout();
            try {
                this.Font = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre;
                // Labels are scaled from the theme font; for example, 8 pt gives 10 pt for the two
                // labels and 12.5 pt bold for the title (1.25 × 1.25).
                this.vAucun.Font = new System.Drawing.Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * 1.25f);
                this.vPerso.Font = new System.Drawing.Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * 1.25f);

                // 2ième header 
                this.titleLabel.Font = new System.Drawing.Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre, FontStyle.Bold);
                this.titleLabel.Font = new System.Drawing.Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * 1.25f * 1.25f, FontStyle.Bold);

                // Each BringToFront moves a control to index 0, so titleLabel ends with the
                // highest index and docks at the top. The result, top to bottom, is titleLabel,
                // vAucun, vPerso, bListView.
                this.titleLabel.BringToFront();
                this.vAucun.BringToFront();
                this.vPerso.BringToFront();
                this.bListView.BringToFront();

                this.bListView.BackColorExt(VegaControl.Block.MetroColor.FondFoncer());
            }
            finally {
                // In finally, so layout resumes even if reading theme fonts throws.
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Designer container, disposed with this control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Browses.Liste.ListeFiltre bListView;
        internal Listes.BLabel vPerso;
        internal Listes.BLabel vAucun;
        private Listes.BColumnHeader bColumnHeader1;
        internal Listes.BLabel titleLabel;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; UpdateIU later replaces the fonts and the docking order set here.
        /// </summary>
        private void InitializeComponent() {
            this.vPerso = new Listes.BLabel();
            this.vAucun = new Listes.BLabel();
            this.titleLabel = new Listes.BLabel();
            this.bListView = new Browses.Liste.ListeFiltre();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.SuspendLayout();
            // 
            // vPerso
            // 
            this.vPerso.Desactivation = false;
            this.vPerso.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPerso.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vPerso.ForeColor = System.Drawing.Color.White;
            this.vPerso.Location = new System.Drawing.Point(0, 13);
            this.vPerso.Name = "vPerso";
            this.vPerso.Padding = new System.Windows.Forms.Padding(8);
            this.vPerso.Size = new System.Drawing.Size(260, 13);
            this.vPerso.TabIndex = 11;
            this.vPerso.Text = "Filtre &personnalisé...";
            this.vPerso.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vPerso.Click += new System.EventHandler(this.vPerso_Click);
            // 
            // vAucun
            // 
            this.vAucun.Desactivation = false;
            this.vAucun.Dock = System.Windows.Forms.DockStyle.Top;
            this.vAucun.ForeColor = System.Drawing.Color.White;
            this.vAucun.Location = new System.Drawing.Point(0, 0);
            this.vAucun.Name = "vAucun";
            this.vAucun.Padding = new System.Windows.Forms.Padding(8);
            this.vAucun.Size = new System.Drawing.Size(260, 13);
            this.vAucun.TabIndex = 10;
            this.vAucun.Text = "&Aucun filtre";
            this.vAucun.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vAucun.Click += new System.EventHandler(this.vAucun_Click);
            // 
            // titleLabel
            // 
            this.titleLabel.Desactivation = true;
            this.titleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.titleLabel.ForeColor = System.Drawing.Color.White;
            this.titleLabel.Location = new System.Drawing.Point(0, 401);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Padding = new System.Windows.Forms.Padding(0, 16, 8, 8);
            this.titleLabel.Size = new System.Drawing.Size(260, 13);
            this.titleLabel.TabIndex = 10;
            this.titleLabel.Text = "Définition des filtres";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bListView
            // 
            this.bListView.ActiveBoldRecherche = false;
            this.bListView.ActiveLecture = false;
            this.bListView.ActiveSelection = false;
            this.bListView.BackColor_ligne1 = System.Drawing.SystemColors.Window;
            this.bListView.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListView.BClone = null;
            this.bListView.BCreer = null;
            this.bListView.BModifier = null;
            this.bListView.BSelect = null;
            this.bListView.BSupprimer = null;
            this.bListView.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListView.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListView.ColorGrille = System.Drawing.Color.LightGray;
            this.bListView.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.bListView.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListView.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.bListView.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListView.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1});
            this.bListView.Dock = System.Windows.Forms.DockStyle.Top;
            this.bListView.FenetrePop = false;
            this.bListView.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListView.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListView.HeaderCliquable = false;
            this.bListView.Location = new System.Drawing.Point(0, 26);
            this.bListView.MenuSauve = false;
            this.bListView.Metro = false;
            this.bListView.Name = "bListView";
            this.bListView.SauveBrowseList = false;
            this.bListView.SauveColList = false;
            this.bListView.SelectNiveauTree = 0;
            this.bListView.Size = new System.Drawing.Size(260, 375);
            this.bListView.TabIndex = 9;
            this.bListView.TailleHeader = 20;
            this.bListView.Tailleligne = 18;
            this.bListView.TailleSupHeader = 20;
            this.bListView.Text = "bListView";
            this.bListView.TreeColumn = null;
            this.bListView.TypeFormSaisie = "";
            this.bListView.Click += new System.EventHandler(this.bListView_Click);
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.bListView;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Choisissez votre filtre :";
            this.bColumnHeader1.Width = 205;
            // 
            // UserParametreBrowse
            // 
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.bListView);
            this.Controls.Add(this.vPerso);
            this.Controls.Add(this.vAucun);
            this.Size = new System.Drawing.Size(260, 574);
            this.ResumeLayout(false);
        }

    }
}
