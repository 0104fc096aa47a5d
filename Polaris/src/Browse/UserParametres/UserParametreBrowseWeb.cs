/*
 * Side panel that lists the saved filters of the current profile and lets the user pick one, clear
 * filtering or open the custom filter window. It is bound to a FilterComponent, and that
 * component's SelectionChanged event repaints the panel. RefreshMenu builds an SQL query
 * restricted to the component's tables and runs it through a Traitment. It fills bListView only if
 * that processing succeeds. Picking a filter copies its definition into the component, raises
 * SelectedFilter and closes the owner form's integrated toolbox. The filter window paths reload
 * the menu when saved filters were modified.
 */
using AvForm;
using Browses;
using Browses.Liste;
using DesignProgress;
using ExtractionWindow;
using LienSGBDM;
using Listes;
using PlugIns.Fonction;
using RepGestionBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using VegaControl;
using VegaControl.Block;
using RepGestionSQL;

namespace Browse.UserParametres
{
    public partial class UserParametreBrowseWeb : UserParametreWeb
    {
        /// <summary>
        /// Guards the enumeration of _FilterComponent while RefreshMenu builds its table
        /// conditions.
        /// </summary>
        private object _Mutex = new object();

		/// <summary>
		/// Booléen indiquant si un filtre est actuellement sélectionné ou non.
		/// </summary>
		[Browsable(false)]
        public bool IsFiltre
        {
            get
            {
                // False both when no component is bound and when its XMLFilter is the empty
                // string.
                return _FilterComponent != null && _FilterComponent.XMLFilter != "";
            }
        }

        private Filters.FilterComponent _FilterComponent;

        public UserParametreBrowseWeb()
        {
            InitializeComponent();
            // Overrides the designer value, which sets Metro to false.
            bListView.Metro = true;
        }

        public UserParametreBrowseWeb(UFichePhoto UFichePhoto) : this()
        {
            // ShowDirect returns early without this value, and the filter window handlers refocus
            // it after the window closes.
            _UFichePhoto = UFichePhoto;
        }

        /// <summary>
        /// Méthode permettant de modifier l'affichage des composants de cette UserParamètre.
        /// </summary>
        /// <param name="UserConfort">Tableau de paramètres permettant de gérer la taille des composants.</param>
        public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);

            SuspendLayout();
            try
            {
                // Both link labels are scaled by ATaille. The title is scaled twice: a 10 pt font
                // with ATaille 1.2 gives 12 pt links and a 14.4 pt title.
                vAucun.Font = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * ATaille, FontStyle.Regular);
                vPerso.Font = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * ATaille, FontStyle.Regular);
                titleLabel.Font = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre, FontStyle.Bold);

                titleLabel.Font = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.FontFamily, Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre.Size * ATaille * ATaille, FontStyle.Bold);

                // All four controls dock Top, and WinForms docks them from the back of the
                // z-order. After these calls the stack reads title, Aucun, Perso, then the list,
                // from top to bottom.
                titleLabel.BringToFront();
                vAucun.BringToFront();
                vPerso.BringToFront();
                bListView.BringToFront();

                bListView.BackColorExt(MetroColor.FondFoncer());
            }
            finally
            {
                ResumeLayout();
            }


        }
		/// <summary>
		/// Retourne ou définit le composant de sélection de filtre.
		/// </summary>
		[Description("Composant de filtre associé"), Category("Data")]
		public Filters.FilterComponent FilterComponent
        {
            get
            {
                return _FilterComponent;
            }
            set
            {
                // The handler is detached from the previous component so that it no longer
                // repaints this panel. Assigning null leaves all four controls disabled.
                if (_FilterComponent != null)
                {
                    _FilterComponent.SelectionChanged -= value_SelectionChanged;
                }
                _FilterComponent = value;
                if (value != null)
                {
                    value.SelectionChanged += value_SelectionChanged;
                }
                ComposantEnabled = value != null;
            }
        }

		/// <summary>
		/// Evènement signalant la sélection d'un nouveau filtre dans le cadre d'une sélection via ce menu.
		/// </summary>
		[Description("Se produit lors de la sélection d'un filtre via ce menu"), Category("Comportement")]
        public event EventHandler SelectedFilter;

        private void value_SelectionChanged(object sender, EventArgs e)
        {
            // The event may arrive off the UI thread, so Refresh is posted asynchronously through
            // the main window rather than called directly.
            if (AvForm.WindowsManager.Manager.MainWindow.InvokeRequired)
            {
                AvForm.WindowsManager.Manager.MainWindow.BeginInvoke(new System.Threading.ThreadStart(Refresh));
                return;
            }
            Refresh();
        }

        /// <summary>
        /// Setter only: it switches all four child controls at once, and ComposantVisible does the
        /// same for visibility.
        /// </summary>
        internal bool ComposantEnabled
        {
            set
            {
                titleLabel.Enabled = value;
                vAucun.Enabled = value;
                vPerso.Enabled = value;
                bListView.Enabled = value;
            }
        }

        internal bool ComposantVisible
        {
            set
            {
                titleLabel.Visible = value;
                vAucun.Visible = value;
                vPerso.Visible = value;
                bListView.Visible = value;
            }
        }

        public void ShowDirect(EventHandler EventHandler)
        {
            // Does nothing without a photo sheet; the filter window is owned by that sheet's form.
            Form f = null;
            if (_UFichePhoto != null)
            {
                f = _UFichePhoto.FindForm();
            }
            else
            {
                return;
            }
            FiltersWindow Filters = new FiltersWindow(_FilterComponent);
            // On OK the window raises SelectedFilter. In every case it refocuses the sheet, and it
            // reloads the menu only if saved filters were changed.
            Filters.ApresParentReactive += new EventHandler(delegate (object sender, EventArgs e)
            {
                if (Filters.DialogResult == DialogResult.OK)
                {
                    string s_Filtre = Filters._ExtractComponent.XMLFilter;
                    if (SelectedFilter != null)
                    {
                        SelectedFilter(this, e);
                    }
                }
                if (_UFichePhoto != null)
                {
                    _UFichePhoto.Focus();
                    _UFichePhoto.FindForm().Activate();
                }

                if (Filters.HaveModifiedFilters)
                {
                    RefreshMenu(_UFichePhoto);
                }
            });
            if (EventHandler != null)
            {
                // The caller's handler is added after the internal one, so it runs after it.
                Filters.ApresParentReactive += EventHandler;
            }

            Filters.ShowOwned(f);
        }

        public void RefreshMenu(System.Windows.Forms.Control CtrlParent)
        {
            List<UserParametreBrowse.DonneeFilter> list = new List<UserParametreBrowse.DonneeFilter>();

            StringBuilder AddonQuery = new StringBuilder();

            // Selects name, definition and key of the filters that belong to the current profile
            // and are not in quarantine; the rows come back sorted by name.
            AddonQuery.AppendFormat("SELECT nom, xml_def, no_mr_filtre FROM mr_filtre WHERE no_profil = {0} AND quarantaine = '0'",
                Parametre.CurrentUser.Params.No_Profil
                );

            // With no entries in the component there is no table condition, so every filter of the
            // profile is listed. FilterComponent must be set before this call.
            if (_FilterComponent.Count > 0)
            {
                AddonQuery.Append(" AND (");
                // The counter places OR only between terms. Keys "Stock" and "Vente" give " AND
                // (concerned_tables LIKE '%,stock,%' OR concerned_tables LIKE '%,vente,%')". Keys
                // are lowercased and their single quotes doubled.
                int i = 0;
                lock (_Mutex)
                {
                    foreach (var key in _FilterComponent)
                    {
                        if (i != 0)
                        {
                            AddonQuery.AppendFormat(" OR ");
                        }
                        AddonQuery.AppendFormat("concerned_tables LIKE '%,{0},%'", key.Key.ToLower().Replace("'", "''"));
                        i++;
                    }
                }
                AddonQuery.Append(")");
            }

            AddonQuery.Append(" ORDER BY nom");

            Traitment trait = new Traitment();

            // Each row read is appended to the local list as a DonneeFilter built from the three
            // selected columns, in query order.
            trait.TraitmentProc += new Traitment.TraitmentEventHandler(delegate (Traitment Source, TemplateObjet.ProgressStats Stats)
            {
                new ContexteFrontEnd(Source).SQLReader(AddonQuery.ToString(), delegate (SQLReaderResult Data)
                {
                    list.Add(new UserParametreBrowse.DonneeFilter(Data.DataReader.GetString(0), Data.DataReader.GetString(1), Data.DataReader.GetString(2)));
                });
            });

            trait.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // On error the handler does nothing, so bListView keeps the filters it was already
                // showing.
                if (Error == null)
                {
                    bListView.Liste = list;
                    bListView.GeneListeNonThread();
                }
            });
            // Processing is started against the form that contains the given control.
            trait.BeginExecute(CtrlParent.FindForm());
        }

        private void vAucun_Click(object sender, EventArgs e)
        {
            // Clears the sheet's filter and closes the integrated toolbox. The panel's form must
            // have an owner of type VForm.
            _UFichePhoto.ClearFiltre();
            ((VForm)FindForm().Owner).CloseIntegratedToolbox(null);
        }

        private void vPerso_Click(object sender, EventArgs e)
        {
            // Works like ShowDirect, but the window is owned by this panel's owner form. The
            // toolbox is closed right after the window is shown, without waiting for its result.
            FiltersWindow Filters = new FiltersWindow(_FilterComponent);
            Filters.ApresParentReactive += new EventHandler(delegate (object sender2, EventArgs e2)
            {
                if (Filters.DialogResult == DialogResult.OK)
                {
                    string s_Filtre = Filters._ExtractComponent.XMLFilter;
                    if (SelectedFilter != null)
                    {
                        SelectedFilter(this, e2);
                    }
                }
                if (_UFichePhoto != null)
                {
                    _UFichePhoto.Focus();
                    _UFichePhoto.FindForm().Activate();
                }

                if (Filters.HaveModifiedFilters)
                {
                    RefreshMenu(_UFichePhoto);
                }
            });
            Filters.ShowOwned(FindForm().Owner);
            ((VForm)FindForm().Owner).CloseIntegratedToolbox(null);
        }


        private void bListView_Click(object sender, EventArgs e)
        {
            if (bListView.SelectValide())
            {
                // The selected row stores its DonneeFilter in the data slot just past the last
                // column; with the single designer column that is data[1].
                UserParametreBrowse.DonneeFilter donneeFilter = bListView.Items[bListView.Selected].data[bListView.Columns.Count].donnee as UserParametreBrowse.DonneeFilter;
                // Clicking the filter that is already applied changes nothing and raises no event.
                if (_FilterComponent.XMLFilter != donneeFilter.Xml_Def)
                {
                    _FilterComponent.XMLFilter = donneeFilter.Xml_Def;
                    _FilterComponent.No_OwnedFilter = donneeFilter.No_Mr_Filtre;
                    _FilterComponent.Name_OwnedFilter = donneeFilter.Nom;
                    if (SelectedFilter != null)
                    {
                        SelectedFilter(this, e);
                    }
                }
            }
            ((VForm)FindForm().Owner).CloseIntegratedToolbox(null);
        }
    }
}
