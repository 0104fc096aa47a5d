/*
 * Builds one SQL SELECT from this list's column definitions and settings, runs it on a loading
 * thread and fills the list rows, either flat, as a tree, or with extra GT columns filled per row.
 * ConstructionSQL assembles the query under _MutexSQL from the column expressions, the reference
 * field, the quarantine column, the GT fields, the keyword search, filters, grouping, order and
 * limit. ThreadProc borrows a connection, optionally loads the GT column grid first, runs the
 * query, hands the reader to ReadLigne and passes the finished list back to the UI thread. Each
 * row's data array holds one cell per column, then the reference value at index Columns.Count,
 * then the quarantine value, then GT and custom fields, and the accessors below rely on that
 * layout. The running command is published in _CommandeAnnulation under _MutexAnnulation so
 * CancelRecherche, CancelClose and the loading overlay can stop it, and list generation is held
 * back until UpdateIU or DeVeouillage has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AvForm;
using AvForm.FormFlottante;
using DesignProgress;
using ExtractionWindow;
using Filters;
using logger;
using Listes;
using LoadResources;
using Parametre;
using norteRo.Metier.BaseSetup;
using LienSGBDM;
using RepGestionSQL;
using RepClient;
using RepCommon;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using ZalvarenControl;
using ZalvarenControl.Templates;

namespace Browse
{
    public class Browse : ListeAvecBouton
    {
        /// <summary>
        /// Lets ThreadProc marshal AddTableColAdd onto the main window's thread with Invoke,
        /// passing the GT grid data it read on the loading thread.
        /// </summary>
        private delegate void DAddTableColAdd(ListeAvecBouton.ChampsGrille[] TmpTableColAdd);

        /// <summary>
        /// Set by vAfficher_Click while a load runs and cleared at the start of each ThreadProc; if
        /// still true when ThreadProc's finally runs, _EndCancel opens the filter panel instead of
        /// _End.
        /// </summary>
        private bool _ChargeFiltre;
        /// <summary>
        /// Command currently executing for this browse, or null; it is written, read and cancelled
        /// only under _MutexAnnulation so a cancel from the UI thread reaches the live command.
        /// </summary>
        private IDbCommand _CommandeAnnulation;
        /// <summary>
        /// When true, filter SQL from SqlAddWhereAvancer is left out of every WHERE clause,
        /// XMLFilters reads as empty, UpdateForFilter pushes and saves nothing and the loading
        /// overlay stays hidden.
        /// </summary>
        private bool _DesActiveFiltre;

        /// <summary>
        /// Optional callback that turns the raw values of the tree column into a navigation path,
        /// with optional per-level references and quarantine values; when null, ReadLigne uses the
        /// raw values as the path.
        /// </summary>
        public TTreeFormat TreeFormat;

        /// <summary>
        /// Created only outside design mode, so it is null in the designer; the members that use it
        /// first check Params.DesignMode.
        /// </summary>
        internal FilterComponent _Browse_filters;

        /// <summary>
        /// Number of reader fields taken by SqlChampDonneeGT in the last built query: 1 makes
        /// procAutoGT read a single value, more makes it read an array. Reset to 0 by each
        /// ConstructionSQL.
        /// </summary>
        private int _CountSqlChampDonneeGT;

        /// <summary>
        /// Number of reader fields taken by SqlPosGT in the last built query; counted into
        /// CustomDatasIndex when AutoGT is on.
        /// </summary>
        private int _CountSqlPosGT;

        private ConteneurTabForm _LinkedTabForms;

        private bool _UseDistinct;

        private bool _AutoNum;

        private bool _bHasFilter;

        /// <summary>
        /// Reader ordinal of the first SqlPosGT field, set by ConstructionSQL from the running
        /// field count sqlpos.
        /// </summary>
        private int _ColsqlPosGT;

        /// <summary>
        /// Reader ordinal of the first SqlChampDonneeGT field, set the same way.
        /// </summary>
        private int _ColsqlChampDonneeGT;

        /// <summary>
        /// Called for every row read, after AutoGT handling, with the reader, the next reader
        /// ordinal, the GT columns, the item collection being built and the item just filled.
        /// </summary>
        public PTransformeGT procGT;

        /// <summary>
        /// GT columns created once by AvantSauvOriginalPosCol, NombreMaxTaille long; slot i
        /// receives the value whose position field equals i + 1.
        /// </summary>
        public BrowseColumnHeader[] TableColAdd;

        private bool _CreeGT;

        private bool _AutoGT;

        private bool _ActiveGroupeBy;

        public VMenuItem menuMenuAutoTaille;

        public VMenuItem menuCopieGuid;

        public VMenuItem menuArtiveRechercher;

        private bool _SupportLocalization;

        private int _SqlLimite;

        private bool _ActiveLimite;

        private bool _ActiveRecherche;

        /// <summary>
        /// Guards _CommandeAnnulation, the Sortie changes made while cancelling and _ChargeFiltre
        /// between the loading thread and UI handlers.
        /// </summary>
        private readonly Object _MutexAnnulation = new object();

        /// <summary>
        /// Installed as base.Columns in the constructor so the Columns property can hand it back
        /// with its own type.
        /// </summary>
        private BrowseColumnHeaderCollection BIColumns;

        private bool _SauveFiltre = true;

        /// <summary>
        /// Search text used in search mode; ConstructionSQL turns '*' and '?' into SQL wildcards
        /// before matching.
        /// </summary>
        private string _Recherche = "";

        private ColumnCasing _FormatChamp = ColumnCasing.NonDefini;

        /// <summary>
        /// Set after the GT grid is loaded to the upper-cased, trimmed first field of the last GT
        /// row read, or to "-1" when AutoNum numbers the slots.
        /// </summary>
        private string no_gt = "";

        private string _SqlNoGT = "";

        private string _SqlChampGT = "";

        private string _SqlTableGT = "";

        private string _SqlDispoGT = "";

        private string _SqlADispoGT = "";

        private string _SqlOrderGT = "";

        private string _SqlWhereGT = "";

        private string _SqlChampDonneeGT = "";

        private string _SqlPosGT = "";

        private string _SQLLien = "";

        /// <summary>
        /// Held by most SQL settings' setters, by ConstructionSQL and by ReadLigne for each row, so
        /// a setting changed from another thread does not land halfway through a query build or a
        /// row decode.
        /// </summary>
        public readonly Object _MutexSQL = new object();

        private string _SqlChampDeReference = "";

        private string _SqlAddColSelect = "";

        private string _SqlAddTable = "";

        private string _SqlAddLibre = "";

        private string _SqlHaving = "";

        private string _SqlManualGroupBy = "";

        private string _SqlHavingFiltre = "";

        private string _SqlAddWhereAvancer = "";

        private string _SqlAddWhere = "";

        private string _SqlAddWhereBLien = "";

        private string _SqlAddOrder = "";

        private int _Pmax = 1000;

        /// <summary>
        /// Passed, with the two collapse limits below, to SetOptimisation on the borrowed
        /// connection just before the main query and undone by RestaureOptimisation before the
        /// connection is released; AddGuidColonnes may replace all three.
        /// </summary>
        private int _Geqo_threshold = 12;

        private int _Join_collapse_limit = 8;

        private int _From_collapse_limit = 8;

        private IContainer components = null;

        private VButton vAfficher;

        private Browse _BLien;

        private Boutonliste vActiveRecherche;

        private bool _ActiveRechercheActif = true;

        /// <summary>
        /// False until UpdateIU or DeVeouillage runs; while false, GeneListe only records the
        /// request in _GeneListeUpdate.
        /// </summary>
        private bool _IsUpdate = false;

        /// <summary>
        /// Records a GeneListe call made before UpdateIU, which UpdateIU then replays once.
        /// </summary>
        private bool _GeneListeUpdate = false;

        /// <summary>
        /// Key used to look up a ParameBrowseSequence that can add table SQL, columns, forced
        /// grouping and planner values.
        /// </summary>
        private string _GuidBrowse = "";

        /// <summary>
        /// Makes AddGuidColonnes add the configured columns only once for this instance, even if
        /// UpdateIU runs again.
        /// </summary>
        private bool _addguidcolonnes = false;

        /// <summary>
        /// Snapshot of the filter XML taken when the parameter menu opens; OnSelectedFilter
        /// compares against it. The value "-1", set by ResetOldFiltre, forces one regeneration even
        /// when the XML is unchanged.
        /// </summary>
        private string _OldFilters = "";

        /// <summary>
        /// Read by ConstructionSQL, XMLFilters, UpdateForFilter, CreateUserParametre and the
        /// loading overlay; setting it does not rebuild or reload anything by itself.
        /// </summary>
        [System.ComponentModel.Description("Desactive les fonction de filtrage")]
        [System.ComponentModel.DefaultValue(false)]
        public bool DesActiveFiltre
        {
            get
            {
                return (this._DesActiveFiltre);
            }
            set
            {
                this._DesActiveFiltre = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Recherche
        {
            get
            {
                return (this._Recherche);
            }
            set
            {
                // Locked like the other SQL settings so ConstructionSQL never reads the search
                // text while it is being replaced.
                lock (this._MutexSQL)
                {
                    this._Recherche = value;
                }
            }
        }

        /// <summary>
        /// Becomes true after the first query built outside design mode, whether or not any filter
        /// is set.
        /// </summary>
        public bool HasFilter
        {
            get
            {
                return (this._bHasFilter);
            }
        }

        public FilterComponent CurrentFilter
        {
            get
            {
                return (this._Browse_filters);
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string XMLFilters
        {
            get
            {
                // Returns the filter component's XML only at run time with filters enabled, so
                // saving an empty string here means either design mode or disabled filters.
                if ((!Params.DesignMode) && (!_DesActiveFiltre))
                    return (this._Browse_filters.XMLFilter);
                else
                    return ("");
            }
            set
            {
                if (!Params.DesignMode)
                {
                    // Setting the XML updates the filter component and then UpdateForFilter copies
                    // its SQL into this browse and saves it; the list itself is not reloaded until
                    // GeneListe is called.
                    this._Browse_filters.XMLFilter = value;
                    UpdateForFilter();
                }
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Browse.Optimisation")]
        [System.ComponentModel.Description("Geqo_threshold")]
        [System.ComponentModel.DefaultValue(12)]
        public int Geqo_threshold
        {
            get
            {
                return (this._Geqo_threshold);
            }
            set
            {
                this._Geqo_threshold = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Browse.Optimisation")]
        [System.ComponentModel.Description("Join_collapse_limit")]
        [System.ComponentModel.DefaultValue(8)]
        public int Join_collapse_limit
        {
            get
            {
                return (this._Join_collapse_limit);
            }
            set
            {
                this._Join_collapse_limit = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Browse.Optimisation")]
        [System.ComponentModel.Description("From_collapse_limit")]
        [System.ComponentModel.DefaultValue(8)]
        public int From_collapse_limit
        {
            get
            {
                return (this._From_collapse_limit);
            }
            set
            {
                this._From_collapse_limit = value;
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Browse")]
        [System.ComponentModel.Description("Active la sauvegarde des filtres")]
        [System.ComponentModel.DefaultValue(true)]
        public bool SauveFiltre
        {
            get
            {
                return (this._SauveFiltre);
            }
            set
            {
                this._SauveFiltre = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ColsqlPosGT
        {
            get
            {
                return (this._ColsqlPosGT);
            }
        }

        [System.ComponentModel.Description("Retourne ou définit l'objet conteneur de TabForms lié à ce browse, si existant")]
        [System.ComponentModel.Category("Browse.LocalComportement")]
        [System.ComponentModel.Browsable(true)]
        public ConteneurTabForm LinkedTabForms
        {
            get
            {
                return (this._LinkedTabForms);
            }
            set
            {
                this._LinkedTabForms = value;
                // The linked tab forms are enabled only while a row is selected;
                // Browse_SelectedIndexChanged keeps that state in step afterwards.
                if (_LinkedTabForms != null)
                {
                    _LinkedTabForms.SuspendLayout();
                    if (Selected > -1)
                    {
                        _LinkedTabForms.Enabled = true;
                    }
                    else
                    {
                        _LinkedTabForms.Enabled = false;
                    }
                    _LinkedTabForms.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// When true, ConstructionSQL inserts "DISTINCT " right after SELECT.
        /// </summary>
        [System.ComponentModel.Description("Obtient ou définit si la requête générée doit comporter la clause sql DISTINCT")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        public bool SqlUseDistinct
        {
            get
            {
                return (this._UseDistinct);
            }
            set
            {
                this._UseDistinct = value;
            }
        }

        [System.ComponentModel.Description("Obtient ou définit la capacité du browse à rétribuer les libellés dans la langue de l'utilisateur")]
        [System.ComponentModel.Category("Browse.LocalComportement")]
        [System.ComponentModel.Browsable(true)]
        public bool SupportLocalization
        {
            get
            {
                return (this._SupportLocalization);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SupportLocalization = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit le champ de position des données dans la grille de tailles")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlPosGT
        {
            get
            {
                return (this._SqlPosGT);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlPosGT = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit le champ de donnée de remplissage en automatique des lignes et des colonnes des grilles de tailles")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlChampDonneeGT
        {
            get
            {
                return (this._SqlChampDonneeGT);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlChampDonneeGT = value;
                }
            }
        }

        /// <summary>
        /// Only with AutoGT does ConstructionSQL select the GT data and position fields and does
        /// ReadLigne call procAutoGT for each row.
        /// </summary>
        [System.ComponentModel.Description("Retourne ou définit si le remplissage automatique des colonnes de grille de tailles fonctionne")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        public bool AutoGT
        {
            get
            {
                return (this._AutoGT);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._AutoGT = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit le type d'affichage des lignes de la colonne")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.DefaultValue(ColumnCasing.NonDefini)]
        public ColumnCasing FormatChamp
        {
            get
            {
                return (this._FormatChamp);
            }
            set
            {
                this._FormatChamp = value;
            }
        }

        /// <summary>
        /// With AutoNum, ThreadProc labels the GT slots "1" to NombreMaxTaille instead of querying
        /// SqlTableGT.
        /// </summary>
        [System.ComponentModel.Description("Retourne ou définit si lors du remplissage automatique des colonnes, les colonnes sont juste numérotés de 1 a _TailleGT")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        public bool AutoNum
        {
            get
            {
                return (this._AutoNum);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._AutoNum = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit le champ de numéro de la grille de tailles")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlNoGT
        {
            get
            {
                return (this._SqlNoGT);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlNoGT = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit le champ du libellé de la taille")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlChampGT
        {
            get
            {
                return (this._SqlChampGT);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlChampGT = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit le champs donnant l'ordre d'affichage des tailles")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlOrderGT
        {
            get
            {
                return (this._SqlOrderGT);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlOrderGT = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit les conditions de this.Recherche des colonnes des grilles de taille")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlWhereGT
        {
            get
            {
                return (this._SqlWhereGT);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlWhereGT = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit la jointure donnant la grille de tailles")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlTableGT
        {
            get
            {
                return (this._SqlTableGT);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlTableGT = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit la variable de disponibilité")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlDispoGT
        {
            get
            {
                return (this._SqlDispoGT);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlDispoGT = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit la variable d'activation de la gestion de la disponibilité")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlADispoGT
        {
            get
            {
                return (this._SqlADispoGT);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlADispoGT = value;
                }
            }
        }

        /// <summary>
        /// With CreeGT, ThreadProc loads the GT grid before the main query, AvantSauvOriginalPosCol
        /// creates the GT columns, and ReadLigne merges consecutive rows sharing a reference.
        /// </summary>
        [System.ComponentModel.Description("Retourne ou définit si les colonnes représentant les tailles sont automatiquement créées")]
        [System.ComponentModel.Category("Browse.Browse GT")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        public bool CreeGT
        {
            get
            {
                return (this._CreeGT);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._CreeGT = value;
                }
            }
        }

        /// <summary>
        /// Browse that follows this one's selection: Browse_SelectedIndexChanged sets its
        /// SqlAddWhereBLien from SQLLien and the selected reference and reloads it.
        /// </summary>
        [System.ComponentModel.Description("Retourne ou définit le browse lié à celui-ci")]
        [System.ComponentModel.Category("Browse.Lien")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(true)]
        public Browse BLien
        {
            get
            {
                return (this._BLien);
            }
            set
            {
                this._BLien = value;
            }
        }

        [System.ComponentModel.Description("Retourne ou définit le champ reliant les deux browses")]
        [System.ComponentModel.Category("Browse.Lien")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(true)]
        public string SQLLien
        {
            get
            {
                return (this._SQLLien);
            }
            set
            {
                this._SQLLien = value;
            }
        }

        [System.ComponentModel.Description("Evènement se produisant au changement des filtres")]
        [System.ComponentModel.Category("Browse.Action")]
        [System.ComponentModel.Browsable(true)]
        public event FilterChangeEventHandler FilterChange;

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public override object ChampDeReference
        {
            get
            {
                // The reference value sits in the cell just past the visible columns, at index
                // Columns.Count, as laid out by ConstructionSQL.
                if ((this.Items.Count > 0) && (Selected >= 0))
                {
                    if (_SqlChampDeReference.Length < 0)
                    {
                        new UEG_Exception((int)UEG_Exception.Messages.APPEL_AU_RETOURNE_BROWSE_CHAMP_DE_REFERENCE_VIDE, "ChampDeReference");
                    }

                    // Rows too short to hold that cell, an empty list and no selection all give an
                    // empty string rather than an exception.
                    if (this.Items[Selected].data.Length > this.Columns.Count)
                    {
                        return this.Items[Selected].data[this.Columns.Count].Text.Trim();
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public override int CustomDatasIndex
        {
            get
            {
                // Custom fields start after the visible columns, the reference cell, the
                // quarantine cell when Quarantaine is on, and the GT data and position fields when
                // AutoGT is on. With 5 columns, a reference, Quarantaine on and AutoGT with 2 data
                // fields and 1 position field, the first custom cell is 5 + 3 + 2 = 10; without a
                // reference only the columns and GT fields are counted.
                int nbdonneegt = 0;
                if (this._AutoGT)
                {
                    nbdonneegt += _CountSqlChampDonneeGT;
                    nbdonneegt += _CountSqlPosGT;
                }

                if (this._SqlChampDeReference != "")
                {
                    if (Quarantaine)
                    {
                        return (Columns.Count + nbdonneegt + 2); //+ 1 car on compte a partir de 0 + Quarantaine
                    }
                    else
                    {
                        return (Columns.Count + nbdonneegt + 1);                // + 1 car on compte a partir de 0
                    }
                }
                else
                {
                    return (Columns.Count + nbdonneegt);
                }
            }
        }

        [System.ComponentModel.Description("Enumeration des entêtes de colonne")]
        [System.ComponentModel.Category("Browse.LocalComportement")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new BrowseColumnHeaderCollection Columns
        {
            get
            {
                return base.Columns as BrowseColumnHeaderCollection;
            }
        }

        [System.ComponentModel.Description("Retourne ou définit le nombre de lignes maximum traitées en une seule passe.")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(1000)]
        public int Pmax
        {
            get
            {
                return (this._Pmax);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._Pmax = value;
                }
            }
        }

        /// <summary>
        /// When true, ConstructionSQL builds GROUP BY from every selected field that is neither an
        /// aggregate nor a quoted literal, and SqlManualGroupBy is ignored.
        /// </summary>
        [System.ComponentModel.Description("Retourne ou définit l'activation de l'auto construction du Groupe By")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        public bool ActiveGroupeBy
        {
            get
            {
                return (this._ActiveGroupeBy);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._ActiveGroupeBy = value;
                }
            }
        }

        /// <summary>
        /// When true, the filter component's quarantine column is selected right after the
        /// reference field, which puts it at data index Columns.Count + 1.
        /// </summary>
        [System.ComponentModel.Description("Retourne ou définit si le browse génére une colonne Quarantaine à droite de la colonne champ de référence")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(true)]
        public override bool Quarantaine
        {
            get
            {
                return (this._Quarantaine);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._Quarantaine = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit le complément de requête de la liste de sélection de colonnes")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlAddColSelect
        {
            get
            {
                return (this._SqlAddColSelect);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlAddColSelect = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit la jointure de sélection des données du browse")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlAddTable
        {
            get
            {
                return (this._SqlAddTable);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlAddTable = value;
                    // Outside design mode the filter component is given the FROM part, with any
                    // sequence table SQL, as "FROM <table> <extra> WHERE", and the filter SQL is
                    // pushed again. ActiveHaving takes the value ActiveGroupeBy has at this
                    // moment, so a later change to ActiveGroupeBy reaches the filter component
                    // only when SqlAddTable is set again.
                    if (!Params.DesignMode && _Browse_filters != null)
                    {
                        string st = "";
                        var parameBrowseSequence = MetierDefinitions.GetParameBrowseSequence(GuidBrowse);
                        if (parameBrowseSequence != null)
                            st = parameBrowseSequence.AddSqlAddTable;
                        _Browse_filters.ActiveHaving = ActiveGroupeBy;
                        _Browse_filters.FilterQuery("FROM " + _SqlAddTable + " " + st + " WHERE");
                        UpdateForFilter();
                    }
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit un morceau de requête SQL libre après les jointures")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlAddLibre
        {
            get
            {
                return (this._SqlAddLibre);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlAddLibre = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit la condition HAVING de la requête")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlHaving
        {
            get
            {
                return (this._SqlHaving);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlHaving = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit la condition GROUP BY manuelle de la requête")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlManualGroupBy
        {
            get
            {
                return (this._SqlManualGroupBy);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlManualGroupBy = value;
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SqlAddWhereAvancer
        {
            get
            {
                return (this._SqlAddWhereAvancer);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlAddWhereAvancer = value;
                }
            }
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SqlHavingFiltre
        {
            get
            {
                return (this._SqlHavingFiltre);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlHavingFiltre = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit les conditions de sélection")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlAddWhere
        {
            get
            {
                return (this._SqlAddWhere);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlAddWhere = value;
                }
            }
        }

        /// <summary>
        /// Set by the master browse's Browse_SelectedIndexChanged to "&lt;SQLLien&gt; =
        /// '&lt;reference&gt;'", or to "false" so this browse shows nothing while the master has no
        /// valid selection.
        /// </summary>
        internal string SqlAddWhereBLien
        {
            get
            {
                return (this._SqlAddWhereBLien);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlAddWhereBLien = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit le champ de référence (la clé primaire)")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlChampDeReference
        {
            get
            {
                return (this._SqlChampDeReference);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlChampDeReference = value;
                }
            }
        }

        [System.ComponentModel.Description("Ordre de sélection")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string SqlAddOrder
        {
            get
            {
                return (this._SqlAddOrder);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlAddOrder = value;
                }
            }
        }

        /// <summary>
        /// UpdateIU overwrites SqlLimite and ActiveLimite from the user's settings, so designer
        /// values only last until then.
        /// </summary>
        [System.ComponentModel.Description("Retourne ou définit la limite de la liste")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(0)]
        public int SqlLimite
        {
            get
            {
                return (this._SqlLimite);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._SqlLimite = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit si la limite sur le nombre d'éléments est active")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        public bool ActiveLimite
        {
            get
            {
                return (this._ActiveLimite);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    this._ActiveLimite = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit si la recherche par clavier est active")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        public bool ActiveRecherche
        {
            get
            {
                // Search mode reads as off whenever ActiveRechercheActif is false, whatever was
                // stored in _ActiveRecherche.
                if (!_ActiveRechercheActif)
                    return false;
                else
                    return _ActiveRecherche;
            }
            set
            {
                lock (this._MutexSQL)
                {
                    ActifRecherche = value;
                    _ActiveRecherche = value;

                    // The panel look is picked from the getter, so with ActiveRechercheActif false
                    // the plain search look is shown even when value is true.
                    if (ActiveRecherche)
                    {
                        vPanelRechercheModeRecherche();
                    }
                    else
                    {
                        vPanelRechercheRecherche();
                    }
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit l'activation de la recherche")]
        [System.ComponentModel.Category("Browse.Browse")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(true)]
        public bool ActiveRechercheActif
        {
            get
            {
                return (this._ActiveRechercheActif);
            }
            set
            {
                lock (this._MutexSQL)
                {
                    // Turns the base search flag off each time, then stores whether search mode
                    // may be used at all; MBrowse_Popup hides the menu entry when it is false.
                    ActifRecherche = false;
                    this._ActiveRechercheActif = value;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit l'événement se produisant après l'implémentation des totalisations en automatique")]
        [System.ComponentModel.Category("Browse.Action")]
        [System.ComponentModel.Browsable(true)]
        public event PEventDataTotal EventDataTotal;

        [System.ComponentModel.Description("Retourne ou définit l'événement se produisant à l'ajout d'une colonne pour la gestion des tailles")]
        [System.ComponentModel.Category("Browse.Action")]
        [System.ComponentModel.Browsable(true)]
        public event PEventAddColonneTaille AvantAddColonneTaille;

        [System.ComponentModel.Description("Evènement se produisant une fois le browse construit")]
        [System.ComponentModel.Category("Browse.Action")]
        [System.ComponentModel.Browsable(true)]
        public event EventHandler Load;

        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Browsable(true)]
        public string GuidBrowse
        {
            get
            {
                return _GuidBrowse;
            }
            set
            {
                _GuidBrowse = value;
            }
        }

        public Browse()
        {
            // The filter component exists only at run time, and gets the built-in categories
            // before any filter XML is loaded.
            if (!Params.DesignMode)
            {
                _Browse_filters = new FrontEndFilterComponent();
                _Browse_filters.AddBuiltinCategories();
            }

            // Swapped in before InitializeComponent and before any column is added, so the Columns
            // property can cast base.Columns back to BrowseColumnHeaderCollection.
            BIColumns = new BrowseColumnHeaderCollection(this);
            base.Columns = BIColumns;

            // Cet appel est requis par le concepteur Windows Form.
            this.InitializeComponent();
            vPanelRecherche.Controls.Add(vActiveRecherche);
            vActiveRecherche.Visible = false;
            vPanelRecherche.Tooltip.SetToolTip(vActiveRecherche, LoadPack.Translate("Active ou désative le mode recherche\n\nEn mode recherche, la recherche s'effectuera sur les colonnes triées et\nle résultat s'affichera dans la liste.\n\nAttention : sur certaine colonne cette fonction ne fonctionne pas"));
            // Toggling search mode saves the choice under NomDeSauveGarde + ".ActiveRecherche",
            // which LoadBrowse reads back. Entering search mode stops any running load and shows
            // an empty list until a search is validated; leaving it reloads the full list with
            // focus.
            vActiveRecherche.Click += (sender, e) =>
            {
                ActiveRecherche = !ActiveRecherche;
                _UserConfort.SauvParam(NomDeSauveGarde + ".ActiveRecherche", ActiveRecherche);
                UpdateUIFiltre();

                if (ActiveRecherche)
                {
                    CancelRecherche();
                    GeneListeVide();
                }
                else
                {
                    ActiveFocus = true;
                    GeneListe();
                }
            };

            if (!Params.DesignMode)
            {
                // Menu positions start at 6 here; MBrowse_Popup moves the first two entries to 5
                // and 6 each time the menu opens.
                int i = 6;
                menuArtiveRechercher = new VMenuItem(LoadPack.Translate("Mode Recherche"));
                menuArtiveRechercher.ActiveChecked = true;
                menuArtiveRechercher.Index = i++;
                menuArtiveRechercher.Visible = true;
                // Same toggle as the search button above, kept in step through ActiveRecherche and
                // the saved parameter.
                menuArtiveRechercher.Click += (sender, e) =>
                {
                    ActiveRecherche = !ActiveRecherche;
                    _UserConfort.SauvParam(NomDeSauveGarde + ".ActiveRecherche", ActiveRecherche);
                    UpdateUIFiltre();

                    if (ActiveRecherche)
                    {
                        CancelRecherche();
                        GeneListeVide();
                    }
                    else
                    {
                        ActiveFocus = true;
                        GeneListe();
                    }
                };

                menuMenuAutoTaille = new VMenuItem(LoadPack.Translate("Tailles des colonnes identiques"));
                menuMenuAutoTaille.Index = i++;
                menuMenuAutoTaille.Visible = false;
                menuMenuAutoTaille.Click += new EventHandler(menuMenuAutoTaille_Click);

                menuCopieGuid = new VMenuItem("Copie GUID");
                menuCopieGuid.Index = i++;
                menuCopieGuid.Visible = false;
                // Copies GuidBrowse with the table SQL and the three planner values, for
                // diagnosis; MBrowse_Popup shows this entry only when Ctrl is held as the menu
                // opens.
                menuCopieGuid.Click += (sender, e) =>
                {
                    if (GuidBrowse == "")
                        Clipboard.SetText(LoadPack.Translate("Aucun GUID de défini"));
                    else
                        Clipboard.SetText(GuidBrowse 
                        + "\r\n" 
                        + SqlAddTable
                        + "\r\nGeqo_threshold : " + this.Geqo_threshold.ToString()
                        + "\r\nJoin_collapse_limit : " + this.Join_collapse_limit.ToString()
                        + "\r\nFrom_collapse_limit : " + this.From_collapse_limit.ToString()
                        );
                };

                MBrowse.MenuItems.AddRange(new VMenuItem[] { menuArtiveRechercher, menuMenuAutoTaille, menuCopieGuid });
            }

            // When the parameter menu opens, the current filter XML is kept in _OldFilters so
            // OnSelectedFilter can tell whether the user changed it; a failure while building the
            // menu is logged and the menu stays open.
            EvOpenMenu += (object source, EventArgs e) =>
            {
                try
                {
                    _OldFilters = XMLFilters;

                    ((global::Browse.UserParametres.UserParametreBrowse)source).FilterComponent = _Browse_filters;
                    ((global::Browse.UserParametres.UserParametreBrowse)source).RefreshMenu(this);
                }
                catch (SystemException exc)
                {
                    ULog.AppLog.Error(new UEG_Exception(exc, (int)UEG_Exception.Messages.BROWSE_ECHEC_A_LA_CONSTRUCTION_DU_MENU_DES_COLONNES));
                }
            };
        }

        /// <summary>
        /// Reports whether the control can be seen on screen: every parent must be visible, each
        /// TabPage ancestor must be the selected tab of its TabControl, and the topmost parent must
        /// be a Form; after that the control's own Visible decides.
        /// </summary>
        private bool GetVisible()
        {
            bool visible = Visible;
            Control currentCtrl = this;

            while (currentCtrl.Parent != null)
            {
                if (!currentCtrl.Parent.Visible)
                {
                    return (false);
                }
                else
                {
                    if ((currentCtrl.Parent is TabPage) && (currentCtrl.Parent.Parent != null) && (((TabControl)currentCtrl.Parent.Parent).SelectedTab != (TabPage)currentCtrl.Parent))
                    {
                        return (false);
                    }
                }
                currentCtrl = currentCtrl.Parent;
            }
            if (!(currentCtrl is Form))
            {
                return (false);
            }
            return (visible);
        }

        public void DeVeouillage()
        {
            // Lets GeneListe run before UpdateIU has; a request recorded earlier is not replayed
            // here, only by UpdateIU.
            _IsUpdate = true;
        }

        public override void GeneListe()
        {
            // Before UpdateIU or DeVeouillage the call is only remembered, so no query is built
            // before user settings and GUID columns are in place.
            if (!_IsUpdate)
            {
                _GeneListeUpdate = true;
                return;
            }
            // In search mode an empty search with no active filter shows an empty list rather than
            // loading every row.
            if (ActiveRecherche)
            {
                if (Recherche == "" && !ActifFiltre)
                    GeneListeVide();
                else
                    base.GeneListe();
            }
            else
                base.GeneListe();
        }

        /// <summary>
        /// Sets the search box tooltip and placeholder for search mode, then lays the search panel
        /// out again.
        /// </summary>
        private void vPanelRechercheModeRecherche()
        {
            vPanelRecherche.Tooltip.SetToolTip(vPanelRecherche.vTextBoxRecherche, LoadPack.Translate("Le Mode Recherche est activé.\nSaisissez votre demande et valider par Tabulation.\nLa recherche s'effectuera sur les colonnes triées et\nle résultat s'affichera dans la liste.\n\nAttention : sur certaine colonne cette fonction ne fonctionne pas"));
            vPanelRecherche.vTextBoxRecherche.TextInterieur = LoadPack.Translate("Le mode recherche est activé");
            vActiveRecherche.Image = global::LoadResources.LoadPack.GetImage("barre_arround_ombre");
            OnRezisePanlRecherche();
        }

        /// <summary>
        /// Sets the plain search tooltip and placeholder, then lays the search panel out again.
        /// </summary>
        private void vPanelRechercheRecherche()
        {
            vPanelRecherche.Tooltip.SetToolTip(vPanelRecherche.vTextBoxRecherche, LoadPack.Translate("Saisissez ici votre recherche"));
            vPanelRecherche.vTextBoxRecherche.TextInterieur = LoadPack.Translate("Recherche");
            vActiveRecherche.Image = global::LoadResources.LoadPack.GetImage("barre_arround_ombre");
            OnRezisePanlRecherche();
        }

        /// <summary>
        /// Outside search mode the base search runs as the user types. In search mode nothing
        /// happens until the input is validated; the text then becomes Recherche and the list is
        /// queried again with the search WHERE clause.
        /// </summary>
        public override void Search(string ChampRecherche, bool Validated)
        {
            if (!ActiveRecherche)
                base.Search(ChampRecherche, Validated);
            else
            {
                if (Validated)
                {
                    Recherche = ChampRecherche;
                    GeneListe();
                }
            }
        }

        /// <summary>
        /// The filter part of the parameter panel is hidden and disabled when filters are off;
        /// choosing a filter in it goes through OnSelectedFilter.
        /// </summary>
        protected override UserParametre CreateUserParametre()
        {
            var res = new global::Browse.UserParametres.UserParametreBrowse(this);

            res.ComposantVisible = !_DesActiveFiltre;
            res.ComposantEnabled = !_DesActiveFiltre;
            res.SelectedFilter += (object sender, EventArgs e) => { OnSelectedFilter(); };

            return res;
        }

        /// <summary>
        /// Acts only when the filter XML differs from _OldFilters: it stores the new XML, pushes
        /// the filter SQL, reloads the list with focus and raises FilterChange. With no change it
        /// only refocuses and repaints, except that the "-1" sentinel from ResetOldFiltre still
        /// forces one reload.
        /// </summary>
        private void OnSelectedFilter()
        {
            if ((this._OldFilters != _Browse_filters.XMLFilter) && (!Params.DesignMode))
            {
                this._OldFilters = _Browse_filters.XMLFilter;
                this.UpdateForFilter();
                Focus();
                ActiveFocus = true;
                _ModifListe = true;
                this.GeneListe();

                if (FilterChange != null) FilterChange(this, _Browse_filters);
            }
            else
            {
                Focus();
                Refresh();

                if (_OldFilters == "-1")
                {
                    _OldFilters = _Browse_filters.XMLFilter;
                    GeneListe();
                }
            }
        }

        /// <summary>
        /// Picks one of four menu-button images from the filter state and search mode. An active
        /// filter also clears the search text, so from the UI a filter and a keyword search are not
        /// combined.
        /// </summary>
        private void UpdateUIFiltre()
        {
            if (ActifFiltre)
            {
                if (ActiveRecherche)
                    (vPanelRecherche.bMenu).Image = LoadPack.GetImage("barre_arround_red_recherche");
                else
                    (vPanelRecherche.bMenu).Image = LoadPack.GetImage("barre_arround_red");
                Recherche = "";
            }
            else
            {
                if (ActiveRecherche)
                    (vPanelRecherche.bMenu).Image = LoadPack.GetImage("barre_arround_ombre_recherche");
                else
                    (vPanelRecherche.bMenu).Image = LoadPack.GetImage("barre_arround_ombre");
            }
        }

        /// <summary>
        /// Stops any running load first, so the loading thread of the previous query stops at its
        /// next Sortie check before the new selection load starts.
        /// </summary>
        public override void GeneListe(object ChampDeSelection)
        {
            CancelRecherche();
            base.GeneListe(ChampDeSelection);
        }

        public override void GeneListeNonActif(object ChampDeSelection)
        {
            CancelRecherche();
            base.GeneListeNonActif(ChampDeSelection);
        }

        /// <summary>
        /// Opens the filter panel directly; when it closes, the list is reloaded only if
        /// _OldFilters still holds the "-1" sentinel, which OnSelectedFilter replaces when it has
        /// already applied a change.
        /// </summary>
        protected void ShowDirect()
        {
            try
            {
                var res = (global::Browse.UserParametres.UserParametreBrowse)(CreateUserParametre());
                res.FilterComponent = _Browse_filters;
                res.ShowDirect((sender, e) => { if (_OldFilters == "-1") { _OldFilters = _Browse_filters.XMLFilter; Focus(); ActiveFocus = true; GeneListe(); } });
            }
            catch (SystemException exc)
            {
                ULog.AppLog.Error(new UEG_Exception(exc, (int)UEG_Exception.Messages.BROWSE_ECHEC_A_LA_CONSTRUCTION_DU_MENU_DES_COLONNES));
            }
        }

        /// <summary>
        /// Puts the sentinel in _OldFilters so the next filter selection reloads the list even if
        /// its XML is unchanged.
        /// </summary>
        public void ResetOldFiltre()
        {
            this._OldFilters = "-1";
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vAfficher = new VButton();
            this.vActiveRecherche = new Boutonliste();
            this.SuspendLayout();
            // 
            // vAfficher
            // 
            this.vAfficher.Dock = System.Windows.Forms.DockStyle.Top;
            this.vAfficher.IconSize = 32;
            this.vAfficher.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vAfficher.ImageFromIconPack = "paramEditions32";
            this.vAfficher.Location = new System.Drawing.Point(0, 0);
            this.vAfficher.MultiLineLabel = true;
            this.vAfficher.Name = "vAfficher";
            this.vAfficher.Size = new System.Drawing.Size(270, 53);
            this.vAfficher.TabIndex = 0;
            this.vAfficher.TabStop = false;
            this.vAfficher.Text = "Recherche en cours... Cliquez ici pour affiner votre recherche.";
            this.vAfficher.UseVisualStyleBackColor = true;
            this.vAfficher.Visible = false;
            this.vAfficher.Click += new System.EventHandler(this.vAfficher_Click);
            // 
            // vActiveRecherche
            // 
            this.vActiveRecherche.Location = new System.Drawing.Point(0, 0);
            this.vActiveRecherche.FlatAppearance.BorderSize = 0;
            this.vActiveRecherche.Location = new System.Drawing.Point(0, 0);
            this.vActiveRecherche.Margin = new System.Windows.Forms.Padding(0);
            this.vActiveRecherche.Name = "vActiveRecherche";
            this.vActiveRecherche.Size = new System.Drawing.Size(32, 32);
            this.vActiveRecherche.TabIndex = 0;
            this.vActiveRecherche.TabStop = false;
            this.vActiveRecherche.UseVisualStyleBackColor = true;
            // 
            // Browse
            // 
            this.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ApresConstructionListe += new EventBrowse(Browse_ApresConstructionListe);
            this.EvAffichageProgress += new System.EventHandler(Browse_EvAffichageProgress);
            this.SelectedIndexChanged += new BListView.PSelectedIndexChanged(Browse_SelectedIndexChanged);

            this.Controls.SetChildIndex(vPanelRecherche, 0);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Returns the GROUP BY part for one select expression: each field piece that is not an
        /// aggregate call and not a quoted literal, stripped of its alias and prefixed by a comma.
        /// </summary>
        private string ChampGroupeBy(string Champ)
        {
            string Envoi = "";
            string[] tmpchamps = SqlUtilitaire.ExtractChamps(Champ);
            for (int c = 0; c < tmpchamps.Length; c++)
            {
                bool tmpbool = true;
                int i = 0;
                // Each IndexOf + 1 is 0 when the keyword is missing and positive when present, so
                // i stays 0 only when the upper-cased, space-free text contains none of the listed
                // aggregate calls. Removing spaces first lets "SUM (" match as well.
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("AVG(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("COUNT(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("MAX(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("MIN(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("STDDEV(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("SUM(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("VARIANCE(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("BOOL_AND(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("BOOL_OR(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("BIT_AND(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("BIT_OR(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("EVERY(") + 1);
                i += (tmpchamps[c].ToUpper().Replace(" ", "").IndexOf("ARRAY_ACCUM(") + 1);
                // A piece wrapped in single quotes is a literal and is also kept out of GROUP BY.
                if ((tmpchamps[c][0] == '\'') && (tmpchamps[c][tmpchamps[c].Length - 1] == '\''))
                    i += 1;

                if (i != 0)
                    tmpbool = false;

                if (tmpbool)
                {
                    // The alias is cut off because GROUP BY takes the expression: "a.nom AS n"
                    // becomes "a.nom".
                    int x = tmpchamps[c].ToUpper().IndexOf(" AS ");
                    if (x != -1)
                        tmpchamps[c] = tmpchamps[c].Substring(0, x);

                    if (tmpchamps[c].Trim()[0] != '\'')
                        Envoi += "," + tmpchamps[c];
                }
            }
            // The result starts with a comma: the pieces a.nom AS n, SUM(q) and 'x' give ",a.nom".
            // ConstructionSQL removes the first comma of the joined list.
            return (Envoi);
        }

        /// <summary>
        /// Same keyword test as ChampGroupeBy without the literal check; ConstructionSQL uses it to
        /// keep aggregate fields out of the search WHERE clause, where SQL does not accept them.
        /// </summary>
        private bool IsAggregat(string Champ)
        {
            int i = 0;
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("AVG(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("COUNT(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("MAX(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("MIN(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("STDDEV(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("SUM(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("VARIANCE(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("BOOL_AND(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("BOOL_OR(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("BIT_AND(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("BIT_OR(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("EVERY(") + 1);
            i += (Champ.ToUpper().Replace(" ", "").IndexOf("ARRAY_ACCUM(") + 1);

            return i > 0;
        }

        /// <summary>
        /// Builds the full SELECT for the current settings. With ForceAddWhere set, the keyword
        /// search and every other WHERE part are replaced by that condition alone, which
        /// ForceRefrechLigne uses to reload one row. In design mode or with no columns an empty
        /// string is returned.
        /// </summary>
        private string ConstructionSQL(string ForceAddWhere = "")
        {
            string reqsql = "";
            if ((this.Columns == null) || (Params.DesignMode))
            {
                return (reqsql);
            }
            lock (_MutexSQL)
            {
                // The counters and Columns.SubCount are rebuilt from zero on every call, because
                // ReadLigne, procAutoGT and CustomDatasIndex read them after the query runs.
                _CountSqlChampDonneeGT = 0;
                _CountSqlPosGT = 0;

                string tmpGroupby = "";
                string tmpadditionalcolselect = "";
                int sqlpos = 0;
                Columns.SubCount = 0;

                // Columns are placed by Index, not display order, so SELECT fields line up with
                // data cells by Index.
                BrowseColumnHeader[] tmptablecolumns = new BrowseColumnHeader[this.Columns.Count];
                foreach (BrowseColumnHeader h in this.Columns)
                {
                    tmptablecolumns[h.Index] = h;
                }

                for (int c = 0; c < this.Columns.Count; c++)
                {

                    tmptablecolumns[c].ChampSQL = tmptablecolumns[c].ChampSQL.Trim();
                    // A column with an empty or '' expression still gets a data cell through
                    // SubCount but no SELECT field and no reader ordinal; ReadLigne mirrors this
                    // with y--.
                    if ((tmptablecolumns[c].ChampSQL.Length != 0) && (tmptablecolumns[c].ChampSQL != "''"))
                    {
                        string champSQL = tmptablecolumns[c].ChampSQL;
                        // With localisation on, the expression is rewritten for the current
                        // language and aliased back to the original expression text.
                        if (this._SupportLocalization)
                            champSQL = StringSQL.LangTransformField(LoadPack.CurrentLangage, champSQL) + " AS " + tmptablecolumns[c].ChampSQL;
                        tmpadditionalcolselect += "," + champSQL;

                        if (_ActiveGroupeBy)
                            tmpGroupby += ChampGroupeBy(tmptablecolumns[c].ChampSQL);

                        Columns.SubCount++;
                        // sqlpos counts reader fields, taking AnalytiqueVirgule + 1 as the number
                        // of fields an expression adds, while SubCount grows by one per column. If
                        // AnalytiqueVirgule returns 1 for a column, it adds 2 reader fields and 1
                        // cell; ReadLigne steps over the extra field through NBChamp.
                        sqlpos += (StringSQL.AnalytiqueVirgule(tmptablecolumns[c].ChampSQL) + 1);
                    }
                    else
                    {
                        Columns.SubCount++;
                    }
                }

                _SqlChampDeReference = _SqlChampDeReference.Trim();

                // The reference expression follows the columns so its first field lands at data
                // index Columns.Count; a leading comma in the setting is accepted and not doubled.
                if (_SqlChampDeReference.Length != 0)
                {
                    int valRef = (StringSQL.AnalytiqueVirgule(_SqlChampDeReference) + 1);
                    sqlpos += valRef;
                    Columns.SubCount += valRef;
                    if (_SqlChampDeReference[0] == ',')
                    {
                        tmpadditionalcolselect += _SqlChampDeReference;
                        if (_ActiveGroupeBy)
                            tmpGroupby += ChampGroupeBy(_SqlChampDeReference.Substring(1));
                    }
                    else
                    {
                        tmpadditionalcolselect += "," + _SqlChampDeReference;
                        if (_ActiveGroupeBy)
                            tmpGroupby += ChampGroupeBy(_SqlChampDeReference);
                    }
                }

                // The quarantine column follows the reference, giving the index Columns.Count + 1
                // that ChampDeQuarantaine reads; it joins GROUP BY only when it is neither "" nor
                // "0".
                if (_Quarantaine)
                {
                    tmpadditionalcolselect += "," + _Browse_filters.ColonneQuarantaine;
                    Columns.SubCount++;
                    sqlpos += 1;
                    if (_ActiveGroupeBy && (_Browse_filters.ColonneQuarantaine != "") && (_Browse_filters.ColonneQuarantaine != "0"))
                        tmpGroupby += ", " + _Browse_filters.ColonneQuarantaine;
                }

                // GT data and position fields come next; their first reader ordinals are saved for
                // procAutoGT and their field counts for CustomDatasIndex.
                if (this.AutoGT)
                {
                    _SqlChampDonneeGT = _SqlChampDonneeGT.Trim();
                    if (_SqlChampDonneeGT.Length != 0)
                    {
                        _ColsqlChampDonneeGT = sqlpos;
                        _CountSqlChampDonneeGT = StringSQL.AnalytiqueVirgule(_SqlChampDonneeGT) + 1;
                        sqlpos += _CountSqlChampDonneeGT;
                        Columns.SubCount += _CountSqlChampDonneeGT;
                        if (_SqlChampDonneeGT[0] == ',')
                        {
                            tmpadditionalcolselect += _SqlChampDonneeGT;
                            if (_ActiveGroupeBy)
                                tmpGroupby += ChampGroupeBy(_SqlChampDonneeGT.Substring(1));
                        }
                        else
                        {
                            tmpadditionalcolselect += "," + _SqlChampDonneeGT;
                            if (_ActiveGroupeBy)
                                tmpGroupby += ChampGroupeBy(_SqlChampDonneeGT);
                        }
                    }

                    _SqlPosGT = _SqlPosGT.Trim();
                    if (_SqlPosGT.Length != 0)
                    {
                        _ColsqlPosGT = sqlpos;
                        _CountSqlPosGT = StringSQL.AnalytiqueVirgule(_SqlPosGT) + 1;
                        sqlpos += _CountSqlPosGT;
                        Columns.SubCount += _CountSqlPosGT;
                        if (_SqlPosGT[0] == ',')
                        {
                            tmpadditionalcolselect += _SqlPosGT;
                            if (_ActiveGroupeBy)
                                tmpGroupby += ChampGroupeBy(_SqlPosGT.Substring(1));
                        }
                        else
                        {
                            tmpadditionalcolselect += "," + _SqlPosGT;
                            if (_ActiveGroupeBy)
                                tmpGroupby += ChampGroupeBy(_SqlPosGT);
                        }
                    }
                }

                // SqlAddColSelect fields come last; they are the custom data that GetCustomData
                // and SetCustomData address from CustomDatasIndex.
                this._SqlAddColSelect = this._SqlAddColSelect.Trim();
                if (this._SqlAddColSelect.Length != 0)
                {
                    this.Columns.SubCount += StringSQL.AnalytiqueVirgule(this._SqlAddColSelect) + 1;
                    if (this._SqlAddColSelect[0] == ',')
                    {
                        tmpadditionalcolselect += this._SqlAddColSelect;
                        if (_ActiveGroupeBy)
                            tmpGroupby += ChampGroupeBy(_SqlAddColSelect.Substring(1));
                    }
                    else
                    {
                        tmpadditionalcolselect += "," + this._SqlAddColSelect;
                        if (_ActiveGroupeBy)
                            tmpGroupby += ChampGroupeBy(_SqlAddColSelect);
                    }
                }

                // Every part was appended with a leading comma; the first one is removed here, so
                // the list reads "nom,id" rather than ",nom,id".
                tmpadditionalcolselect = tmpadditionalcolselect.Trim();
                if ((tmpadditionalcolselect.Length > 0) && (tmpadditionalcolselect[0] == ','))
                {
                    tmpadditionalcolselect = tmpadditionalcolselect.Substring(1);
                }

                tmpGroupby = tmpGroupby.Trim();
                if ((tmpGroupby.Length > 0) && (tmpGroupby[0] == ','))
                {
                    tmpGroupby = tmpGroupby.Substring(1);
                }
                // Automatic grouping takes precedence over SqlManualGroupBy; with neither, no
                // GROUP BY is emitted.
                if (_ActiveGroupeBy)
                    tmpGroupby = " GROUP BY " + tmpGroupby;
                else if (_SqlManualGroupBy != "")
                {
                    tmpGroupby = " GROUP BY " + _SqlManualGroupBy;
                }
                else
                    tmpGroupby = "";

                string tmpsqladdtable;

                _SqlAddTable = _SqlAddTable.Trim();

                tmpsqladdtable = _SqlAddTable;

                _SqlAddLibre = _SqlAddLibre.Trim();
                // Extra table SQL from the ParameBrowseSequence for GuidBrowse goes after
                // SqlAddTable, then SqlAddLibre after both.
                var parameBrowseSequence = MetierDefinitions.GetParameBrowseSequence(GuidBrowse);
                if (parameBrowseSequence != null && parameBrowseSequence.AddSqlAddTable.Trim() != "")
                    tmpsqladdtable = tmpsqladdtable + " " + parameBrowseSequence.AddSqlAddTable.Trim();
                if (_SqlAddLibre.Length != 0)
                {
                    tmpsqladdtable = tmpsqladdtable + " " + _SqlAddLibre;
                }

                this._SqlAddWhere = this._SqlAddWhere.Trim();
                this._SqlAddWhereAvancer = this._SqlAddWhereAvancer.Trim();

                string tmpwherelike = "";
                // The search text is trimmed, '*' becomes '%' and '?' becomes '_', slashes are
                // encoded by EncodeSlash and the result is lower-cased: "Du*nd" becomes "du%nd".
                string tmpRecherche = StringSQL.EncodeSlash(_Recherche.Trim().Replace('*', '%').Replace('?', '_')).ToLower();

                // Keyword search applies only in search mode, with non-empty text and no forced
                // condition.
                if ((ActiveRecherche) && (tmpRecherche.Length > 0) && (ForceAddWhere.Length == 0))
                {
                    int m3 = -1;
                    List<string> lookforunesearch = new List<string>();
                    // Space-separated words are separate terms. With two or more words the whole
                    // phrase is added as one more term and m3 records its position, which later
                    // opens an OR group: "ab cd" gives the terms ab, cd and "ab cd", searched as
                    // (ab) AND (cd) OR (ab cd).
                    lookforunesearch.AddRange(tmpRecherche.Trim().Split(' '));

                    if (lookforunesearch.Count > 1)
                    {
                        m3 = lookforunesearch.Count;
                        lookforunesearch.Add(tmpRecherche.Trim());
                    }

                    // m2 fixes the loop bound, so the derived terms added below are not examined
                    // again.
                    int m2 = lookforunesearch.Count;

                    for (int m = 0; m < m2; m++)
                    {
                        // A term with a dash adds a derived number: first part + (second part <<
                        // 14), so "12-5" adds 12 + 5 × 16384 = 81932. Parts that do not convert
                        // add nothing. For a single term m3 becomes 1, so the search reads (12-5)
                        // OR (81932); otherwise m3 is incremented.
                        if (lookforunesearch[m].IndexOf("-") >= 0)
                        {
                            string[] lookforsplitsearch = lookforunesearch[m].Split('-');
                            try
                            {
                                lookforunesearch.Add((Convert.ToInt64(lookforsplitsearch[0]) + (Convert.ToInt64(lookforsplitsearch[1]) << 14)).ToString());

                                if (m3 < 0)
                                    m3 = 1;
                                else
                                    m3++;
                            }
                            catch { }
                        }
                        else if ((lookforunesearch[m].Length >= 10) && (FormatString.IsInt64(lookforunesearch[m])) && (!Ean13.VerificationKey(lookforunesearch[m])))
                        {
                            string[] lookforsplitsearch = new string[2];
                            lookforsplitsearch[0] = lookforunesearch[m].Substring(0, lookforunesearch[m].Length - 9);
                            lookforsplitsearch[1] = lookforunesearch[m].Substring(lookforunesearch[m].Length - 9, 9);
                            try
                            {
                                lookforunesearch.Add((Convert.ToInt64(lookforsplitsearch[0]) + (Convert.ToInt64(lookforsplitsearch[1]) << 14)).ToString());

                                if (m3 < 0)
                                    m3 = 1;
                                else
                                    m3++;
                            }
                            catch { }
                        }
                    }

                    // whereand gathers, for each term, an OR of field conditions; groups of terms
                    // are separated by ") AND (" or, at index m3, by ") OR (", and the outer "(("
                    // and "))" close the first and last groups.
                    var whereand = new System.Text.StringBuilder();

                    int x = 0;
                    foreach (string tmpunsearch in lookforunesearch)
                    {
                        int y = 0;
                        foreach (BrowseColumnHeader col in tmptablecolumns)
                        {
                            // Only columns with an ImageIndex of 0 or more are searched; the
                            // tooltip text ties these to the sorted columns.
                            if (col.ImageIndex >= 0)
                            {
                                // Each comma-separated field of a column is tried separately;
                                // "expr as alias" keeps only the expression, in parentheses, and a
                                // field containing a sub-select is used whole.
                                String[] tmpchampsql = StringSQL.GetAnalytiqueVirgule(col.ChampSQL.ToLower());

                                string tmpcolchammpsql = "";
                                foreach (string tmpsql in tmpchampsql)
                                {
                                    var tmplookchammpsql = tmpsql.ToLower().Split(new[] { " as " }, 2, StringSplitOptions.None);
                                    string tmpcol = tmplookchammpsql[0].Trim();
                                    if (tmplookchammpsql.Length > 1)
                                        tmpcol = string.Format(@"({0})", tmpcol);

                                    if (tmpsql.IndexOf("select") >= 0)
                                        tmpcol = tmpsql;

                                    // Empty fields and aggregate fields are skipped, since an
                                    // aggregate cannot be tested in WHERE.
                                    if ((tmpcol != "") && (!IsAggregat(tmpcol)))
                                    {
                                        tmpcolchammpsql = tmpunsearch;

                                        ColumnCasing tmpcol_FormatChamp = col.FormatChamp;
                                        // A field whose text contains "date" but not "date_part"
                                        // is matched as a date whatever its column format; the
                                        // tree column is matched as Transformee, which falls to
                                        // the default text cast.
                                        if ((tmpcol.ToLower().IndexOf("date") >= 0) && (tmpcol.ToLower().IndexOf("date_part") < 0))
                                            tmpcol_FormatChamp = ColumnCasing.DateFr;
                                        else if (col == this.TreeColumn)
                                            tmpcol_FormatChamp = ColumnCasing.Transformee;

                                        switch (tmpcol_FormatChamp)
                                        {
                                            case ColumnCasing.Decimal:
                                            case ColumnCasing.DecimalNegatif:
                                                // A term that is not numeric adds nothing for this
                                                // field; continue moves to the next field and also
                                                // skips y++.
                                                if (!FormatString.IsNumeric(tmpunsearch))
                                                    continue;
                                                tmpcolchammpsql = StringSQL.FormatSQLDecimal(Convert.ToDecimal(tmpunsearch.Replace(',', '.')));
                                                // y > 0 means this term already has a condition, so
                                                // OR; otherwise the term's first condition opens its
                                                // group with the separator chosen from x and m3, and
                                                // the very first condition of the first term gets no
                                                // separator.
                                                if (y > 0)
                                                    whereand.Append(@" OR ");
                                                else if (x == m3)
                                                    whereand.Append(@") OR (");
                                                else if (x > 0)
                                                    whereand.Append(@") AND (");
                                                whereand.Append(@"");
                                                whereand.Append(tmpcol);
                                                whereand.Append(" = '");
                                                whereand.Append(tmpcolchammpsql);
                                                whereand.Append("'");
                                                break;
                                            case ColumnCasing.Entier:
                                            case ColumnCasing.EntierNegatif:
                                                if (!FormatString.IsInt64(tmpunsearch))
                                                    continue;
                                                if (y > 0)
                                                    whereand.Append(@" OR ");
                                                else if (x == m3)
                                                    whereand.Append(@") OR (");
                                                else if (x > 0)
                                                    whereand.Append(@") AND (");
                                                whereand.Append(@"");
                                                whereand.Append(tmpcol);
                                                // The field is cast to bigint and compared with the
                                                // term as typed.
                                                whereand.Append("::bigint = '");
                                                whereand.Append(tmpcolchammpsql);
                                                whereand.Append("'");
                                                break;
                                            case ColumnCasing.Texte:
                                            case ColumnCasing.TexteMAJ:
                                            case ColumnCasing.TextePremiereMaj:
                                            case ColumnCasing.TextePremiresMaj:
                                            case ColumnCasing.TexteMinuscule:
                                                if (y > 0)
                                                    whereand.Append(@" OR ");
                                                else if (x == m3)
                                                    whereand.Append(@") OR (");
                                                else if (x > 0)
                                                    whereand.Append(@") AND (");
                                                whereand.Append(@"");
                                                whereand.Append(tmpcol);
                                                // Text fields are matched case-insensitively by
                                                // prefix: the term, passed through
                                                // StringSQL.Transform, is followed by '%' in an
                                                // ILIKE pattern.
                                                whereand.Append(" ILIKE '");
                                                whereand.Append(StringSQL.Transform(tmpunsearch));
                                                whereand.Append("%'");
                                                break;
                                            case ColumnCasing.DateFr:
                                            case ColumnCasing.HeureFr:
                                            case ColumnCasing.JourJJ_MM_AA:
                                                // Terms that are not a possible date, or that fail
                                                // to parse, add nothing; HeureFr fields are compared
                                                // with a time instead of a date.
                                                if (!FormatDate.IsPossibleDate(tmpunsearch))
                                                    continue;
                                                try
                                                {
                                                    if ((tmpcol_FormatChamp == ColumnCasing.DateFr) || (tmpcol_FormatChamp == ColumnCasing.JourJJ_MM_AA) || (tmpcol_FormatChamp == ColumnCasing.DateHeureFr))
                                                        tmpcolchammpsql = StringSQL.FormatSQLDate(FormatDate.GetDate(tmpunsearch));
                                                    else if (tmpcol_FormatChamp == ColumnCasing.HeureFr)
                                                        tmpcolchammpsql = StringSQL.FormatSQLTime(FormatDate.GetTime(tmpunsearch));

                                                }
                                                catch
                                                {
                                                    continue;
                                                }
                                                if (y > 0)
                                                    whereand.Append(@" OR ");
                                                else if (x == m3)
                                                    whereand.Append(@") OR (");
                                                else if (x > 0)
                                                    whereand.Append(@") AND (");
                                                whereand.Append(@"");
                                                whereand.Append(tmpcol);
                                                whereand.Append(" = '");
                                                whereand.Append(tmpcolchammpsql);
                                                whereand.Append("'");
                                                break;
                                            default:
                                                if (y > 0)
                                                    whereand.Append(@" OR ");
                                                else if (x == m3)
                                                    whereand.Append(@") OR (");
                                                else if (x > 0)
                                                    whereand.Append(@") AND (");
                                                // Other fields are cast to character varying and
                                                // prefix-matched; an expression with + * - or / is
                                                // parenthesised first so the cast covers the whole
                                                // result rather than its last operand.
                                                if (tmpcol.Contains("+") || tmpcol.Contains("*") || tmpcol.Contains("-") || tmpcol.Contains("/"))
                                                {
                                                    whereand.Append('(');
                                                    whereand.Append(tmpcol);
                                                    whereand.Append(")::character varying ILIKE '");
                                                }
                                                else
                                                {
                                                    whereand.Append(tmpcol);
                                                    whereand.Append("::character varying ILIKE '");
                                                }
                                                whereand.Append(StringSQL.Transform(tmpcolchammpsql));
                                                whereand.Append("%'");
                                                break;
                                        }

                                        y++;
                                    }
                                }
                            }
                        }
                        x++;
                    }
                    // If no field matched any term, "WHERE true" keeps the " AND ..." appends
                    // below valid and lets every row through the search part.
                    if (whereand.Length > 0)
                    {
                        tmpwherelike = " WHERE ((" + whereand.ToString() + "))";
                    }
                    else
                    {
                        tmpwherelike = " WHERE true";
                    }


                    // In search mode SqlAddWhere, the link condition and the filter SQL are all
                    // ANDed after the search group; the filter SQL is dropped when filters are
                    // disabled.
                    if (this._SqlAddWhere.Length != 0)
                    {
                        tmpwherelike = tmpwherelike + " AND (" + this._SqlAddWhere + ")";
                    }

                    if (this._SqlAddWhereBLien.Length != 0)
                    {
                        tmpwherelike = tmpwherelike + " AND " + this._SqlAddWhereBLien;
                    }

                    if (this._SqlAddWhereAvancer.Length != 0)
                    {
                        if (!_DesActiveFiltre)
                            tmpwherelike = tmpwherelike + " AND " + _SqlAddWhereAvancer;
                    }
                }
                else if (ForceAddWhere.Length != 0)
                {
                    // A forced condition stands alone: SqlAddWhere, the link condition and the
                    // filter SQL are not added.
                    tmpwherelike = " WHERE (" + ForceAddWhere + ")";
                }
                else
                {
                    // Without search, WHERE goes on the first present part among SqlAddWhere, the
                    // link condition and the filter SQL, and the others are ANDed after it; only
                    // SqlAddWhere is parenthesised.
                    if (this._SqlAddWhere.Length != 0)
                    {
                        tmpwherelike = " WHERE (" + this._SqlAddWhere + ")";

                        if (this._SqlAddWhereBLien.Length != 0)
                        {
                            tmpwherelike = tmpwherelike + " AND " + _SqlAddWhereBLien;
                        }

                        if (this._SqlAddWhereAvancer.Length != 0)
                        {
                            if (!_DesActiveFiltre)
                                tmpwherelike = tmpwherelike + " AND " + this._SqlAddWhereAvancer;
                        }
                    }
                    else if (this._SqlAddWhereBLien.Length != 0)
                    {
                        tmpwherelike = " WHERE " + _SqlAddWhereBLien;
                        if (this._SqlAddWhereAvancer.Length != 0)
                        {
                            if (!_DesActiveFiltre)
                                tmpwherelike = tmpwherelike + " AND " + this._SqlAddWhereAvancer;
                        }
                    }
                    else if (this._SqlAddWhereAvancer.Length != 0)
                    {
                        if (!_DesActiveFiltre)
                            tmpwherelike = " WHERE " + this._SqlAddWhereAvancer;
                    }
                }

                this._SqlAddOrder = this._SqlAddOrder.Trim();
                string tmporder = "";
                if (this._SqlAddOrder.Length != 0)
                {
                    tmporder = " ORDER BY " + this._SqlAddOrder;
                }

                string tmplimite = "";
                // LIMIT is added only while ActiveLimite is on; UpdateIU copies both values from
                // the user's settings.
                if (_ActiveLimite)
                {
                    tmplimite = " LIMIT " + _SqlLimite.ToString();
                }

                string tmpdistinct = "";
                if (this._UseDistinct)
                {
                    tmpdistinct = "DISTINCT ";
                }

                string tmphaving = "";
                // When both HAVING sources are set they are ANDed in parentheses; otherwise
                // whichever one exists is used alone.
                if ((this._SqlHaving.Length != 0) && (this._SqlHavingFiltre.Length != 0))
                {
                    tmphaving = " HAVING (" + this._SqlHaving + ") AND (" + this._SqlHavingFiltre + ")";
                }
                else if (this._SqlHaving.Length != 0)
                {
                    tmphaving = " HAVING " + this._SqlHaving;
                }
                else if (this._SqlHavingFiltre.Length != 0)
                {
                    tmphaving = " HAVING " + this._SqlHavingFiltre;
                }

                // With column "nom", reference "id", Quarantaine off, table "client", SqlAddWhere
                // "actif" and order "nom", this gives SELECT nom,id FROM client WHERE (actif)
                // ORDER BY nom, before ModifQueryMonnaie rewrites it.
                reqsql = "SELECT " + tmpdistinct + tmpadditionalcolselect + " FROM " + tmpsqladdtable + tmpwherelike + tmpGroupby + tmphaving + tmporder + tmplimite;

                reqsql = SqlUtilitaire.ModifQueryMonnaie(reqsql, false);

                if (!Params.DesignMode)
                {
                    // Marks that a query has been built; it is set on every build outside design
                    // mode.
                    _bHasFilter = true;
                }
            }
            return reqsql;
        }



        /// <summary>
        /// Vide la liste.
        /// </summary>
        public virtual void ClearList()
        {
            // An open inline edit box is hidden before the rows it belongs to are cleared, then
            // GestionBouton runs for the empty list.
            if (SaisieBox && (ControlSaisies.Visible))
                ControlSaisies.SetVisibleFalse();
            Items.Clear();
            GestionBouton();
        }

        public BrowseColumnHeader CreateColTaille()
        {
            // Builds a blank GT column: its "''" expression keeps it out of the SELECT and makes
            // ReadLigne leave its cell empty, so only procAutoGT or procGT fill it. Integer,
            // decimal and money formats are right-aligned, all others left-aligned.
            BrowseColumnHeader tmp = new BrowseColumnHeader();
            if (Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontEntete != null)
                tmp.Font = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontEntete, FontStyle.Regular);
            if (Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne != null)
                tmp.ColFont = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne, FontStyle.Regular);
            tmp.Text = "";
            tmp.Width = Parametre.CurrentUser.Params.LocalComportement.TailleDefaut;
            tmp.ChampSQL = "''";
            tmp.FormatChamp = this._FormatChamp;

            switch (tmp.FormatChamp)
            {
                case ColumnCasing.Entier:
                case ColumnCasing.Decimal:
                case ColumnCasing.EntierNegatif:
                case ColumnCasing.DecimalNegatif:
                case ColumnCasing.Monnaie:
                case ColumnCasing.MonaieMultiple:
                    tmp.ColAlign = ContentAlignment.MiddleRight; break;
                default:
                    tmp.ColAlign = ContentAlignment.MiddleLeft; break;
            }
            tmp.procStyle = null;
            tmp.AutoTrie = false;

            return tmp;
        }

        private void AddTableColAdd(ListeAvecBouton.ChampsGrille[] TmpTableColAdd)
        {
            // Creates TableColAdd first if needed, then pairs the first TmpTableColAdd.Length GT
            // columns with the grid data and passes both to the base overload. ThreadProc runs it
            // on the UI thread through DAddTableColAdd.
            if (TableColAdd == null)
                AvantSauvOriginalPosCol();

            BrowseColumnHeader[] lookcol = new BrowseColumnHeader[TmpTableColAdd.Length];
            for (int c = 0; c < TmpTableColAdd.Length; c++)
            {
                lookcol[c] = TableColAdd[c];
            }

            AddTableColAdd(lookcol, TmpTableColAdd);
        }

        /// <summary>
        /// Shows an empty list without querying, runs PApres and announces the empty selection so
        /// linked tab forms are told the context changed.
        /// </summary>
        public void GeneListeVide()
        {
            Items.Clear();
            _ControlMono = true;
            PApres();

            AnnounceNewSelection();
        }

        /// <summary>
        /// Reorders Columns by display order using TrieDansLOdreDAffichage; ThreadProc runs it on
        /// the UI thread before rows are read.
        /// </summary>
        void SortColumn()
        {
            ListColumnHeader.TrieDansLOdreDAffichage tmpcolumnheaderComparer = new ListColumnHeader.TrieDansLOdreDAffichage();
            Columns.Sort(tmpcolumnheaderComparer);
        }

        #region thread

        /// <summary>
        /// Places one row's GT value into the last item of items. The position field is 1-based:
        /// position 3 targets TmpTableColAdd slot 2, whose Index is the data cell written. A null
        /// position leaves the row as it is, and a position past the slot count throws.
        /// </summary>
        void procAutoGT(IDataReader Reader, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items)
        {
            if (Reader.IsDBNull(_ColsqlPosGT))
            {
                return;
            }
            long tmpcolnum = BListView.ConvertEntier(Reader.GetValue(_ColsqlPosGT)) - 1;

            if (tmpcolnum >= TmpTableColAdd.Length)
            {
                throw new UEG_Exception((int)UEG_Exception.Messages.BROWSE_NUMERO_DE_COLONNE_EST_PLUS_GRAND_QUE_LE_NOMBRE_DE_COLONNES);
            }

            if (TmpTableColAdd[tmpcolnum] != null)
            {
                var idx = TmpTableColAdd[tmpcolnum].Index;
                object idxValue;
                // One data field gives a single value, several give an object[] of them, and none
                // gives an empty string.
                if (_CountSqlChampDonneeGT == 1)
                    idxValue = Reader.GetValue(_ColsqlChampDonneeGT);
                else if (_CountSqlChampDonneeGT > 1)
                {
                    object[] tmpdata = new object[_CountSqlChampDonneeGT];
                    for (int i = 0; i < _CountSqlChampDonneeGT; i++)
                    {
                        tmpdata[i] = Reader.GetValue(_ColsqlChampDonneeGT + i);
                    }
                    idxValue = tmpdata;
                }
                else
                    idxValue = "";
                // Conversion follows the FormatChamp set for the GT columns; integer and decimal
                // values are also added into donneeTotal while LigneTotal is on, and multi-money
                // arrays go to AddMonnaies.
                switch (_FormatChamp)
                {
                    case ColumnCasing.Entier:
                    case ColumnCasing.EntierNegatif:
                        items[items.Count - 1].data[idx].Donnee = BListView.ConvertEntier(idxValue);
                        if (LigneTotal)
                            donneeTotal.data[idx].Int64 = (donneeTotal.data[idx].Int64) + items[items.Count - 1].data[idx].Int64;
                        break;
                    case ColumnCasing.Monnaie:
                    case ColumnCasing.Decimal:
                    case ColumnCasing.DecimalNegatif:
                        items[items.Count - 1].data[idx].Donnee = BListView.ConvertDouble(idxValue);
                        if (LigneTotal)
                            donneeTotal.data[idx].Double = (donneeTotal.data[idx].Double) + items[items.Count - 1].data[idx].Double;
                        break;
                    case ColumnCasing.MonaieMultiple:
                        items[items.Count - 1].data[idx].Donnee = idxValue;
                        AddMonnaies((object[])idxValue, idx);
                        break;
                    default:
                        items[items.Count - 1].data[idx].Donnee = idxValue;
                        break;
                }
            }
        }

        /// <summary>
        /// Loads the list in the background: every UI change goes through MainWindow.Invoke unless
        /// the call already runs on _ThreadGraph, and the finished list reaches the screen only
        /// through FinDeConstruction.
        /// </summary>
        public override void ThreadProc(Traitment Source, ProgressStats Stats)
        {

            // _ChargeFiltre starts false for this load; only vAfficher_Click sets it again.
            lock (_MutexAnnulation) { _ChargeFiltre = false; }
            string sql = "";
            BListViewItem tmpselectedindex = null;

            DbConnection tmpcon = null;
            IDataReader myReader = null;

            BListViewItemCollection tmplist = new BListViewItemCollection();

            Source.CancelCheck();
            UIInformLoading();

            try
            {
                Sortie = false;
                this._StartThread = false;
                // Remembers the selected row's reference and tree level before reloading, so
                // ReadLigne can select the same row again in the new list.
                if ((base.Selected >= 0) && (base.Selected < this.Items.Count) && (Convert.ToString(this._SelectReference) == "") && (this.SqlChampDeReference != ""))
                {
                    this._SelectReference = this.ChampDeReference;
                    SelectNiveauTree = Items[Selected].NiveauAbs;
                }

                if (Sortie)
                    return;
                lock (_TotalMonnaie)
                    _TotalMonnaie.Clear();
                // The borrowed connection is released through Delock, either right after the read
                // or in finally.
                tmpcon = LienSGBDM.SGBDM.ListeConnexions.GetConnection();

                if (tmpcon == null || Sortie)
                    return;


                if (_CreeGT)
                {
                    // GT grid data indexed by slot, NombreMaxTaille long.
                    ChampsGrille[] tmptablecoladd = new ChampsGrille[Parametre.CurrentUser.Params.LocalComportement.NombreMaxTaille];

                    string no_gt_precedent = "";
                    if (!_AutoNum)
                    {
                        lock (_MutexSQL)
                        {
                            // The selected fields are SqlNoGT, SqlOrderGT, SqlChampGT, SqlDispoGT
                            // and SqlADispoGT; missing SqlDispoGT and SqlADispoGT become '' and
                            // false. Field 1 picks the slot and field 0 ends in no_gt_precedent.
                            sql = string.Format("SELECT {1}, {2}, {0}, {6}, {7} FROM {3} WHERE {4} ORDER BY {5}", _SqlChampGT, _SqlNoGT, _SqlOrderGT, _SqlTableGT, _SqlWhereGT, _SqlOrderGT, _SqlDispoGT == "" ? "''" : _SqlDispoGT, _SqlADispoGT == "" ? "false" : _SqlADispoGT);
                        }
                        DbCommand tmpc2 = null;
                        // The command is created and published under _MutexAnnulation but executed
                        // outside it, so a cancel from the UI thread can take the lock and call
                        // Cancel while the reader is blocked.
                        lock (_MutexAnnulation)
                        {
                            if (Sortie)
                                return;
                            tmpc2 = tmpcon.CreateCommand();
                            tmpc2.CommandText = sql;
                            _CommandeAnnulation = tmpc2;
                        }
                        ULog.AppLog.Debug("Requête SQL : {0}", sql);
                        myReader = new DataZalvaren(tmpc2.ExecuteReader());

                        lock (_MutexAnnulation)
                            _CommandeAnnulation = null;

                        try
                        {
                            // A result with no fields clears the list and disables creation
                            // instead of reading.
                            if (myReader.FieldCount == 0)
                            {
                                if (Sortie)
                                    return;
                                if (Thread.CurrentThread != _ThreadGraph)
                                {
                                    WindowsManager.Manager.MainWindow.Invoke(new ThreadStart(ClearList));
                                    if (Sortie)
                                        return;
                                    WindowsManager.Manager.MainWindow.Invoke(new ThreadStart(DisableCreer));
                                }
                                else
                                {
                                    ClearList();
                                    if (Sortie)
                                        return;
                                    DisableCreer();
                                }
                                return;
                            }
                            while (myReader.Read())
                            {
                                Source.CancelCheck();
                                if (Sortie) break;

                                // Order value n fills slot n - 1, so order values must lie between
                                // 1 and NombreMaxTaille; rows with the same order value overwrite
                                // one another.
                                tmptablecoladd[myReader.GetInt32(1) - 1] = new ChampsGrille(myReader);
                                no_gt_precedent = myReader.GetString(0).ToUpper().Trim();
                            }
                        }
                        finally
                        {
                            myReader.Close();
                            myReader = null;
                        }
                    }
                    else
                    {
                        // With AutoNum the slots are labelled "1" to NombreMaxTaille without any
                        // query.
                        for (int i = 0; i < Parametre.CurrentUser.Params.LocalComportement.NombreMaxTaille; i++)
                        {
                            tmptablecoladd[i] = new ChampsGrille((i + 1).ToString());
                        }
                        no_gt_precedent = "-1";
                    }

                    if (!Sortie)
                    {
                        if (Sortie)
                            return;
                        if (Thread.CurrentThread != _ThreadGraph)
                        {
                            WindowsManager.Manager.MainWindow.Invoke(new DAddTableColAdd(AddTableColAdd), new object[] { tmptablecoladd });
                        }
                        else
                        {
                            AddTableColAdd(tmptablecoladd);
                        }
                    }
                    no_gt = no_gt_precedent;
                }
                else
                {
                    if (Thread.CurrentThread != _ThreadGraph)
                    {
                        // Without GT columns, the totals are initialised on the UI thread instead.
                        WindowsManager.Manager.MainWindow.Invoke(new ThreadStart(InitTotal));
                    }
                    else
                    {
                        InitTotal();
                    }
                }
                if (Sortie)
                    return;

                sql = ConstructionSQL();
                DbCommand tmpc = null;
                lock (_MutexAnnulation)
                {
                    if (Sortie)
                        return;

                    // Planner values are set on this connection for this query only and restored
                    // before the connection is released.
                    SGBDM.ListeConnexions.SetOptimisation(tmpcon, _Geqo_threshold, _Join_collapse_limit, _From_collapse_limit);

                    tmpc = tmpcon.CreateCommand();
                    tmpc.CommandText = sql;
                    // The main query may run for up to 120 seconds before timing out.
                    tmpc.CommandTimeout = 120;
                    _CommandeAnnulation = tmpc;
                }
                
                myReader = new DataZalvaren(tmpc.ExecuteReader());

                lock (_MutexAnnulation)
                    _CommandeAnnulation = null;

                try
                {
                    ULog.AppLog.Debug("Requête SQL : {0}", sql);
                    if (myReader.FieldCount == 0)
                    {
                        if (Sortie)
                            return;
                        if (Thread.CurrentThread != _ThreadGraph)
                        {
                            WindowsManager.Manager.MainWindow.Invoke(new ThreadStart(ClearList));
                            if (Sortie)
                                return;
                            WindowsManager.Manager.MainWindow.Invoke(new ThreadStart(DisableCreer));
                        }
                        else
                        {
                            ClearList();
                            if (Sortie)
                                return;
                            DisableCreer();
                        }
                        return;
                    }

                    #region Record read

                    if (Sortie)
                        return;

                    // Columns are reordered on the UI thread before any row is read.
                    if (Thread.CurrentThread != _ThreadGraph)
                    {
                        WindowsManager.Manager.MainWindow.Invoke(new ThreadStart(SortColumn));
                    }
                    else
                    {
                        SortColumn();
                    }

                    double[] tmptabletotal = new double[Columns.Count];

                    // GT total cells are zeroed here because procAutoGT adds into donneeTotal
                    // while rows are read.
                    if ((TableColAdd != null) && (donneeTotal != null) && (LigneTotal))
                    {
                        int i = TableColAdd[0].Index;
                        for (int c = 0; c < TableColAdd.Length; c++)
                        {
                            if (i + c < donneeTotal.data.Length)
                            {
                                donneeTotal.data[i + c].Int64 = 0;
                            }
                        }
                    }

                    for (int c = 0; c < tmptabletotal.Length; c++)
                        tmptabletotal[c] = 0;

                    // ReadLigne fills tmplist off-screen; the visible Items change only in
                    // FinDeConstruction.
                    ReadLigne(Source, myReader, ref tmpselectedindex, tmplist, tmptabletotal);

                    // After reading, each auto-total column's total cell gets the summed value;
                    // Flottant and FlottantNegatif columns are left untouched and multi-money
                    // totals are cleared.
                    if (LigneTotal)
                    {
                        foreach (BrowseColumnHeader col in this.Columns)
                        {
                            if (col.AutoTotal)
                            {
                                switch (col.FormatChamp)
                                {
                                    case ColumnCasing.Flottant:
                                    case ColumnCasing.FlottantNegatif:
                                        break;
                                    case ColumnCasing.Entier:
                                    case ColumnCasing.EntierNegatif:
                                        donneeTotal.data[col.Index].Donnee = Convert.ToInt64(tmptabletotal[col.Index]);
                                        break;
                                    case ColumnCasing.Monnaie:
                                    case ColumnCasing.Decimal:
                                    case ColumnCasing.DecimalNegatif:
                                        donneeTotal.data[col.Index].Donnee = tmptabletotal[col.Index];
                                        break;
                                    case ColumnCasing.MonaieMultiple:
                                        donneeTotal.data[col.Index].Donnee = null;
                                        break;
                                }
                            }
                        }
                        if (EventDataTotal != null)
                            EventDataTotal.Invoke(this, new EventDataTotalArgs(tmptabletotal, donneeTotal, tmplist));
                    }

                    #endregion
                }
                finally
                {
                    myReader.Close();
                    myReader = null;
                }

                // The connection is released here and tmpcon nulled, so finally does not release
                // it a second time.
                if (tmpcon != null)
                {
                    try
                    {
                        LienSGBDM.SGBDM.ListeConnexions.RestaureOptimisation(tmpcon);
                    }
                    catch { }
                    LienSGBDM.SGBDM.ListeConnexions.Delock(tmpcon);
                }
                tmpcon = null;

                OnAppelTraitement(Source, Stats, ref tmpselectedindex, tmplist);

                if (Sortie)
                    return;

                #region order
                // The sort runs under lock(this) with the current comparer; a cancel or an
                // InvalidOperationException during the sort leaves tmplist in read order.
                if (tmplist.Count > 0)
                {
                    lock (this)
                    {
                        if (_myComparer != null)
                        {
                            try
                            {
                                tmplist.Sort(_myComparer);
                            }
                            catch (CancelException)
                            {
                            }
                            catch (InvalidOperationException)
                            {
                            }
                        }
                    }
                }
                #endregion

                if (Sortie)
                    return;


                // FinDeConstruction installs tmplist and selects tmpselectedindex on the UI
                // thread.
                if (Thread.CurrentThread != _ThreadGraph)
                {
                    WindowsManager.Manager.MainWindow.Invoke(new ListDelegateOrder(FinDeConstruction), tmpselectedindex, tmplist);
                }
                else
                {
                    FinDeConstruction(ref tmpselectedindex, tmplist);
                }
                return;
            }
            catch (CancelException)
            {
                // A cancel raised through Source.CancelCheck ends the load without logging.
                return;
            }
            catch (Exception exc)
            {
                // A query cancelled through _CommandeAnnulation also ends silently; other errors
                // are logged with the SQL text and browse name, wrapped once more as a server
                // failure when the inner cause is a socket exception.
                if (exc is DbException)
                    if (StringSQL.GetSqlCommonError(exc as DbException) == StringSQL.SqlCommonError.SQLCANCELE)
                        return;
                if ((exc.InnerException != null) && (exc.InnerException is System.Net.Sockets.SocketException))
                {
                    ULog.AppLog.Error(new UEG_Exception(new UEG_Exception(exc, (int)UEG_Exception.Messages.BROWSE_SERVEUR_SQL_HS), (int)UEG_Exception.Messages.BROWSE_ECHEC_DE_LA_REQUETTE_SQL, sql, this.Name));
                }
                else
                    ULog.AppLog.Error(new UEG_Exception(exc, (int)UEG_Exception.Messages.BROWSE_ECHEC_DE_LA_REQUETTE_SQL, sql, this.Name));
                return;
            }
            finally
            {
                // Runs on every exit, early returns included: closes what is still open, clears
                // Sortie for the next load and ends the loading state.
                if (myReader != null)
                    myReader.Close();
                if (tmpcon != null)
                {
                    try
                    {
                        LienSGBDM.SGBDM.ListeConnexions.RestaureOptimisation(tmpcon);
                    }
                    catch { }
                    LienSGBDM.SGBDM.ListeConnexions.Delock(tmpcon);
                }
                this.Sortie = false;
                UIInformLoaded();
                // After a user cancel from vAfficher, _EndCancel opens the filter panel; otherwise
                // _End hides the overlay. BeginInvoke lets the loading thread finish without
                // waiting for the UI.
                if (_ChargeFiltre)
                {
                    if (Thread.CurrentThread != _ThreadGraph)
                        WindowsManager.Manager.MainWindow.BeginInvoke(new ThreadStart(_EndCancel));
                    else
                        _EndCancel();
                }
                else
                {
                    if (Thread.CurrentThread != _ThreadGraph)
                        WindowsManager.Manager.MainWindow.BeginInvoke(new ThreadStart(_End));
                    else
                        _End();
                }
            }
        }

        /// <summary>
        /// Reads every remaining row of myReader into TmpItems, or into Item when an existing row
        /// is refreshed. x walks data cells and y reader ordinals: empty columns move only x,
        /// multi-field columns move y by NBChamp - 1, and cells from Columns.Count onwards take raw
        /// fields. IndexDeSelection receives the first row whose reference matches
        /// _SelectReference.
        /// </summary>
        void ReadLigne(ProgressTraitment Source, IDataReader myReader, ref BListViewItem IndexDeSelection, BListViewItemCollection TmpItems, double[] TableTotal, BListViewItem Item = null)
        {
            // tablecols is indexed by column Index, the same order ConstructionSQL used for the
            // SELECT.
            BrowseColumnHeader[] tablecols = new BrowseColumnHeader[Columns.Count];
            foreach (BrowseColumnHeader h in Columns)
                tablecols[h.Index] = h;

            int cnt = 0;
            string data = "";
            // lastitem[i] holds the tree node last created for path level i - 1; lastitem[0] stays
            // null, so top-level nodes are added without a parent.
            List<BListViewItem> lastitem = new List<BListViewItem>();
            object[] navigation = new object[] { };

            while (myReader.Read())
            {
                cnt++;
                Source.CancelCheck();
                if (Sortie) break;
                // Held for each row so SQL settings and the counts built from them cannot change
                // while a row is decoded.
                lock (_MutexSQL)
                {
                    int y = 0;
                    BListViewItem tmpitem = Item;
                    if (tmpitem == null)
                        tmpitem = new BListViewItem(Columns.SubCount);

                    for (int x = 0; x < Columns.SubCount; x++, y++)
                    {
                        if (x < Columns.Count)
                        {


                            {
                                // Keeps x and y aligned: the cell is emptied and y-- cancels the
                                // loop's y++, because no field was selected for this column.
                                if ((tablecols[x].ChampSQL.Length == 0) || (tablecols[x].ChampSQL == "''"))
                                {
                                    tmpitem.data[x].Donnee = "";
                                    y--;
                                    continue;
                                }
                                else
                                {
                                    if (this.TreeColumn == tablecols[x])
                                    {
                                        object[] tmpSubFormat = null;
                                        object[] tmpQuarantaine = null;
                                        // The tree column's NBChamp fields are read together and
                                        // turned into a path by TreeFormat, which may also return
                                        // per-level references and quarantine values.
                                        object[] tmpcol = new object[((BrowseColumnHeader)TreeColumn).NBChamp];
                                        for (int c = 0; c < tablecols[x].NBChamp; c++)
                                        {
                                            tmpcol[c] = myReader.GetValue(y + c);
                                        }
                                        if (TreeFormat == null)
                                            navigation = tmpcol;
                                        else
                                            navigation = TreeFormat(this, tmpcol, ref tmpSubFormat, ref tmpQuarantaine);

                                        // lastitem is resized to the path length, dropping deeper
                                        // levels when the new path is shorter.
                                        if (lastitem.Count < navigation.Length)
                                        {
                                            for (int k = lastitem.Count; k < navigation.Length; k++)
                                                lastitem.Add(null);
                                        }
                                        else if (lastitem.Count > navigation.Length)
                                        {
                                            for (int k = lastitem.Count; k > navigation.Length; k--)
                                                lastitem.RemoveAt(k - 1);
                                        }

                                        // For each level except the last, a cached node is reused
                                        // while its text matches; otherwise a new node is added
                                        // under the parent level and deeper levels are reset. The
                                        // paths A, B, leaf then A, C, leaf2 give node A with
                                        // children B and C, leaf under B and leaf2 under C.
                                        for (int k = 0; k < lastitem.Count - 1; k++)
                                        {
                                            // A null or empty level ends the path here, and deeper
                                            // cached nodes are forgotten.
                                            if (navigation[k] == null)
                                            {
                                                for (int l = k + 1; l < lastitem.Count - 1; l++)
                                                    lastitem[l] = null;
                                                break;
                                            }
                                            else if (navigation[k].ToString().Length == 0)
                                            {
                                                for (int l = k + 1; l < lastitem.Count - 1; l++)
                                                    lastitem[l] = null;
                                                break;
                                            }
                                            else if (lastitem[k + 1] == null)
                                            {
                                                BListViewItem moditem = new BListViewItem(Columns.SubCount);

                                                moditem.data[x].donnee = navigation[k];

                                                TmpItems.AddTree(moditem, lastitem[k]);
                                                if (tmpSubFormat != null)
                                                {
                                                    // A per-level reference goes into the node's
                                                    // reference cell, so a group node can also be
                                                    // selected again after a reload.
                                                    moditem.data[Columns.Count].donnee = tmpSubFormat[k];
                                                    if (Convert.ToString(tmpSubFormat[k]) == this._SelectReference.ToString() && IndexDeSelection == null)
                                                    {
                                                        IndexDeSelection = moditem;
                                                    }
                                                }
                                                if (tmpQuarantaine != null)
                                                {
                                                    moditem.data[Columns.Count + 1].donnee = tmpQuarantaine[k];
                                                    if (_Quarantaine && tmpQuarantaine[k].ToString() != "0")
                                                    {
                                                        for (int i = 0; i < TmpItems[TmpItems.Count - 1].data.Length; i++)
                                                        {
                                                            TmpItems[TmpItems.Count - 1].data[i].Apparence = 1;
                                                        }
                                                    }
                                                }
                                                lastitem[k + 1] = moditem;
                                                moditem.Height = this.Tailleligne;
                                            }
                                            else if (lastitem[k + 1].data[x].donnee.ToString() != navigation[k].ToString())
                                            {
                                                BListViewItem moditem = new BListViewItem(Columns.SubCount);

                                                moditem.data[x].donnee = navigation[k];

                                                TmpItems.AddTree(moditem, lastitem[k]);
                                                if (tmpSubFormat != null)
                                                {
                                                    moditem.data[Columns.Count].donnee = tmpSubFormat[k];
                                                    if (Convert.ToString(tmpSubFormat[k]) == this._SelectReference.ToString() && IndexDeSelection == null)
                                                    {
                                                        IndexDeSelection = moditem;
                                                    }
                                                }
                                                if (tmpQuarantaine != null)
                                                {
                                                    moditem.data[Columns.Count + 1].donnee = tmpQuarantaine[k];
                                                    if (_Quarantaine && tmpQuarantaine[k].ToString() != "0")
                                                    {
                                                        for (int i = 0; i < TmpItems[TmpItems.Count - 1].data.Length; i++)
                                                        {
                                                            TmpItems[TmpItems.Count - 1].data[i].Apparence = 1;
                                                        }
                                                    }
                                                }
                                                lastitem[k + 1] = moditem;
                                                for (int l = k + 2; l < lastitem.Count; l++)
                                                    lastitem[l] = null;
                                                moditem.Height = this.Tailleligne;
                                                for (int l = k + 2; l < lastitem.Count - 1; l++)
                                                    lastitem[l] = null;
                                            }
                                        }
                                        // The last path element is the row's own value in the tree
                                        // column.
                                        tmpitem.data[x].donnee = navigation[navigation.Length - 1];
                                        // Skips the other tree fields; the loop's y++ then moves
                                        // past the last one.
                                        y += (tablecols[x].NBChamp - 1);
                                    }
                                    else
                                    {
                                        switch (tablecols[x].FormatChamp)
                                        {
                                            case ColumnCasing.NonDefini:
                                                break;
                                            case ColumnCasing.TexteMAJ:
                                            case ColumnCasing.TextePremiereMaj:
                                            case ColumnCasing.TextePremiresMaj:
                                            case ColumnCasing.Texte:
                                                try
                                                {
                                                    string tmpsql = myReader.GetString(y);
                                                    if (tmpsql != null)
                                                        tmpitem.data[x].Donnee = tmpsql.Trim();
                                                    else
                                                        tmpitem.data[x].Donnee = "";
                                                }
                                                catch
                                                {
                                                    tmpitem.data[x].Donnee = "";
                                                }
                                                break;
                                            case ColumnCasing.DateFr:
                                                // A DateTime of year 1 is stored as null and so
                                                // shown empty.
                                                DateTime tmpdt = myReader.GetDateTime(y);
                                                if (tmpdt.Year == 1)
                                                {
                                                    tmpitem.data[x].Donnee = null;
                                                }
                                                else
                                                {
                                                    tmpitem.data[x].Donnee = tmpdt;
                                                }
                                                break;
                                            case ColumnCasing.DateHeureFr:
                                            case ColumnCasing.HeureFrAs:
                                                // These formats are read as text and parsed with
                                                // Convert.ToDateTime before the same year-1 check.
                                                DateTime tmpdt2 = Convert.ToDateTime(myReader.GetString(y));
                                                if (tmpdt2.Year == 1)
                                                {
                                                    tmpitem.data[x].Donnee = null;
                                                }
                                                else
                                                {
                                                    tmpitem.data[x].Donnee = tmpdt2;
                                                }
                                                break;
                                            case ColumnCasing.HeureFr:
                                                tmpitem.data[x].Donnee = myReader.GetDateTime(y);
                                                break;
                                            case ColumnCasing.Entier:
                                            case ColumnCasing.EntierNegatif:
                                                long tmpint2 = BListView.ConvertEntier(myReader.GetValue(y));
                                                tmpitem.data[x].Donnee = tmpint2;
                                                // Integer and decimal values are also added into
                                                // TableTotal[x] for the total line.
                                                TableTotal[x] += tmpint2;
                                                break;
                                            case ColumnCasing.Monnaie:
                                            case ColumnCasing.Decimal:
                                                double tmpdouble2 = BListView.ConvertDouble(myReader.GetValue(y));
                                                tmpitem.data[x].Donnee = tmpdouble2;
                                                TableTotal[x] += tmpdouble2;
                                                break;
                                            case ColumnCasing.DecimalNegatif:
                                                double tmpdouble3 = BListView.ConvertDouble(myReader.GetValue(y));
                                                tmpitem.data[x].Donnee = tmpdouble3;
                                                TableTotal[x] += tmpdouble3;
                                                break;
                                            case ColumnCasing.TauxTVA:
                                                tmpitem.data[x].Donnee = BListView.ConvertDouble(myReader.GetValue(y));
                                                break;
                                            case ColumnCasing.MITC:
                                            case ColumnCasing.MonaieMultiple:
                                            case ColumnCasing.Fonction:
                                            case ColumnCasing.FlottantNegatif:
                                            case ColumnCasing.EnteteTexts:
                                                // Multi-field formats store NBChamp consecutive
                                                // fields as an object[]; multi-money arrays also go
                                                // to AddMonnaies.
                                                object[] TableValues = new object[tablecols[x].NBChamp];
                                                for (int c = 0; c < tablecols[x].NBChamp; c++)
                                                {
                                                    TableValues[c] = myReader.GetValue(y + c);
                                                }
                                                y = y + tablecols[x].NBChamp - 1;
                                                tmpitem.data[x].Donnee = TableValues;
                                                if (tablecols[x].FormatChamp == ColumnCasing.MonaieMultiple)
                                                    AddMonnaies(tmpitem.data[x].Donnee as Object[], x);
                                                break;
                                            case ColumnCasing.Bool:
                                                tmpitem.data[x].Donnee = myReader.GetBoolean(y);
                                                if ((bool)tmpitem.data[x].Donnee) tmpitem.data[x].Check = System.Windows.Forms.CheckState.Checked;
                                                break;
                                            default:
                                                // Any other format with several fields or a style
                                                // procedure is read the same way as Fonction.
                                                if (tablecols[x].NBChamp > 1 || tablecols[x].procStyle != null) goto case ColumnCasing.Fonction;
                                                tmpitem.data[x].Donnee = myReader.GetValue(y);
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            tmpitem.data[x].Donnee = myReader.GetValue(y);
                            // The reference cell selects this row when it matches the remembered
                            // reference; in tree mode selection happens when the row is attached
                            // instead, and then also needs the same tree level.
                            if ((x == Columns.Count) && (tmpitem.data[x].Text == this._SelectReference.ToString())
                                && (IndexDeSelection == null) && (!myReader.IsDBNull(y))
                                && (this.TreeColumn == null))
                            {
                                IndexDeSelection = tmpitem;
                            }
                        }
                    }

                    tmpitem.Height = this.Tailleligne;

                    {
                        // Without GT columns a new row is added flat, or under the deepest node of
                        // its path when its leaf value is not empty; a refreshed Item is already
                        // in the list and is not added again.
                        if (!_CreeGT)
                        {
                            if (TreeColumn == null)
                            {
                                if (Item == null)
                                    TmpItems.Add(tmpitem);
                            }
                            else
                            {
                                if ((navigation[navigation.Length - 1] != null) && (navigation[navigation.Length - 1].ToString().Length > 0))
                                {
                                    TmpItems.AddTree(tmpitem, lastitem[lastitem.Count - 1]);
                                    if ((tmpitem.data[Columns.Count].Text == this._SelectReference.ToString() && IndexDeSelection == null) && tmpitem.NiveauAbs == SelectNiveauTree)
                                    {
                                        IndexDeSelection = tmpitem;
                                    }

                                }
                            }
                        }
                        else
                        {
                            // With GT columns, consecutive rows with the same reference make one
                            // list row: the first is added and later ones add their AutoGt column
                            // values into it. Only neighbouring rows are compared, so the query
                            // order decides the grouping.
                            if (data != tmpitem.data[Columns.Count].Text.Trim())
                            {
                                if (TreeColumn == null)
                                {
                                    TmpItems.Add(tmpitem);
                                }
                                else
                                {
                                    if (navigation[navigation.Length - 1] != null)
                                    {
                                        TmpItems.AddTree(tmpitem, lastitem[lastitem.Count - 1]);
                                        if ((tmpitem.data[Columns.Count].Text == this._SelectReference.ToString() && IndexDeSelection == null) && tmpitem.NiveauAbs == SelectNiveauTree)
                                        {
                                            IndexDeSelection = tmpitem;
                                        }
                                    }
                                }
                                data = tmpitem.data[Columns.Count].Text.Trim();
                            }
                            else if (AutoGT)
                            {
                                for (int c = 0; c < tablecols.Length; c++)
                                {
                                    if (tablecols[c].AutoGt)
                                        switch (tablecols[c].FormatChamp)
                                        {
                                            case ColumnCasing.Flottant:
                                            case ColumnCasing.FlottantNegatif:
                                                break;
                                            case ColumnCasing.Entier:
                                            case ColumnCasing.EntierNegatif:
                                                TmpItems[TmpItems.Count - 1].data[c].Int64 += tmpitem.data[c].Int64;
                                                break;
                                            case ColumnCasing.Monnaie:
                                            case ColumnCasing.Decimal:
                                            case ColumnCasing.DecimalNegatif:
                                                TmpItems[TmpItems.Count - 1].data[c].Double += tmpitem.data[c].Double;
                                                break;
                                            case ColumnCasing.MonaieMultiple:
                                                (TmpItems[TmpItems.Count - 1].data[c].Donnees as object[])[0] = Convert.ToDecimal((TmpItems[TmpItems.Count - 1].data[c].Donnees as object[])[0]) + Convert.ToDecimal((tmpitem.data[c].Donnees as object[])[0]);
                                                AddMonnaies(tmpitem.data[c].donnee as Object[], c);
                                                break;
                                        }
                                }
                            }
                        }

                        // A quarantine value other than "0" sets Apparence 1 on every cell of the
                        // row.
                        if (_Quarantaine && (Item == null ? ChampDeQuarantaine(TmpItems.Count - 1, TmpItems) : ChampDeQuarantaine(Item)) != "0")
                        {
                            for (int i = 0; i < (Item ?? TmpItems[TmpItems.Count - 1]).data.Length; i++)
                            {
                                (Item ?? TmpItems[TmpItems.Count - 1]).data[i].Apparence = 1;
                            }
                        }

                        // procAutoGT writes into the last list row, which after a same-reference
                        // row is the row it was merged into.
                        if (AutoGT)
                        {
                            procAutoGT(myReader, TableColAdd, TmpItems);
                        }

                        // procGT receives y, the reader ordinal after the fields read so far, and
                        // the refreshed Item or the last list row.
                        if (procGT != null)
                            procGT(myReader, y, TableColAdd, TmpItems, Item == null ? TmpItems[TmpItems.Count - 1] : Item);
                    }
                }

            }
        }
        #endregion

        /// <summary>
        /// Runs after a user cancel from the overlay: resets the filter sentinel and opens the
        /// filter panel, whose close then reloads the list.
        /// </summary>
        void _EndCancel()
        {
            vAfficher.Visible = false;

            this.ResetOldFiltre();
            this.ShowDirect();
        }

        void _End()
        {
            // Hides the loading overlay after a load that was not stopped from it.
            vAfficher.Visible = false;
        }

        /// <summary>
        /// Reloads one row in place: the query is limited to reference = 'value' with quotes
        /// doubled, and the result is read into Item. Totals are corrected by taking the old values
        /// off before the reload and adding the new ones after: a total of 100 with an old value of
        /// 30 and a new value of 45 gives 70, then 115.
        /// </summary>
        public void ForceRefrechLigne(BListViewItem Item, Traitment.TraitmentCompleteEventHandler CompleteEventHandler = null, string ForceWhere = "")
        {
            // ForceWhere is appended directly after the quoted value, so it must begin with its
            // own operator, such as " AND x".
            string querie = this.ConstructionSQL(string.Format("{0} = '{1}'{2}"
                , this._SqlChampDeReference
                , Convert.ToString(this.GetChampDeReference(Item)).Replace("'", "''")
                , ForceWhere));
            var bc = this;
            BListViewItem IndexDeSelection = null;
            BListViewItemCollection tmplist = Items;
            double[] TableTotal = new double[Columns.Count];
            for (int i = 0; i < TableTotal.Length; i++)
                TableTotal[i] = 0;
            if (LigneTotal)
            {
                foreach (BrowseColumnHeader col in this.Columns)
                {
                    if (col.AutoTotal)
                    {
                        switch (col.FormatChamp)
                        {
                            case ColumnCasing.Flottant:
                            case ColumnCasing.FlottantNegatif:
                                break;
                            case ColumnCasing.Entier:
                            case ColumnCasing.EntierNegatif:
                                donneeTotal.data[col.Index].Donnee = Convert.ToInt64(donneeTotal.data[col.Index].Donnee) - Convert.ToInt64(Item.data[col.Index].donnee);
                                break;
                            case ColumnCasing.Monnaie:
                            case ColumnCasing.Decimal:
                            case ColumnCasing.DecimalNegatif:
                                donneeTotal.data[col.Index].Donnee = Convert.ToDouble(donneeTotal.data[col.Index].Donnee) - Convert.ToDouble(Item.data[col.Index].donnee);

                                break;
                            case ColumnCasing.MonaieMultiple:
                                donneeTotal.data[col.Index].Donnee = null;
                                break;
                        }
                    }
                }
            }
            Sortie = false;
            Traitment tmptrait = new Traitment();
            // The read runs in a Traitment through SQLDirectReader, which hands its reader to
            // ReadLigne with Item, so the existing row is filled instead of a new one.
            tmptrait.TraitmentProc += (Traitment Source, ProgressStats Stats) =>
            {
                SQLDirectReader tmpsqldirectreader = new SQLDirectReader(SGBDM.ListeConnexions, querie);
                tmpsqldirectreader.DatasTraitment += (Reader, SqlDataResult) =>
                {
                    bc.ReadLigne(Reader, SqlDataResult.DataReader, ref IndexDeSelection, tmplist, TableTotal, Item);
                };
                tmpsqldirectreader.Execute(Source);
            };
            tmptrait.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
            {
                // On success the totals are put back and the control repainted;
                // CompleteEventHandler runs whether or not an error occurred.
                if (Error == null)
                {
                    
                    if (bc.LigneTotal)
                    {
                        foreach (BrowseColumnHeader col in bc.Columns)
                        {
                            if (col.AutoTotal)
                            {
                                switch (col.FormatChamp)
                                {
                                    case ColumnCasing.Flottant:
                                    case ColumnCasing.FlottantNegatif:
                                        break;
                                    case ColumnCasing.Entier:
                                    case ColumnCasing.EntierNegatif:
                                        bc.donneeTotal.data[col.Index].Donnee = Convert.ToInt64(bc.donneeTotal.data[col.Index].Donnee) + Convert.ToInt64(TableTotal[col.Index]);
                                        break;
                                    case ColumnCasing.Monnaie:
                                    case ColumnCasing.Decimal:
                                    case ColumnCasing.DecimalNegatif:
                                        bc.donneeTotal.data[col.Index].Donnee = Convert.ToDouble(bc.donneeTotal.data[col.Index].Donnee) + TableTotal[col.Index];
                                        break;
                                    case ColumnCasing.MonaieMultiple:
                                        bc.donneeTotal.data[col.Index].Donnee = null;
                                        break;
                                }
                            }
                        }
                        if (bc.EventDataTotal != null)
                            bc.EventDataTotal.Invoke(bc, new EventDataTotalArgs(TableTotal, bc.donneeTotal, tmplist));
                    }
                    bc.Invalidate();
                    
                }
                if (CompleteEventHandler != null)
                {
                    CompleteEventHandler(Source, Error, ref ExceptionHandled);
                }
            };
            tmptrait.BeginExecute(this.FindForm());

        }

        protected override void VBrowse_Closed(object sender, EventArgs e)
        {
            if (!Params.DesignMode)
                CloseBrowse(sender, e);
        }

        protected override void HeaderClick(object sender, int Index)
        {
            base.HeaderClick(sender, Index);
            // A sorting header click reloads the list only while a search is set, since search
            // mode searches the sorted columns.
            if (HeaderCliquable)
            {
                if (Recherche != "")
                {
                    GeneListe();
                }
            }
        }

        /// <summary>
        /// Applies the ParameBrowseSequence for GuidBrowse once: it may force automatic GROUP BY,
        /// replace planner values, with -1 keeping the current one, and append configured columns
        /// with their formatting, colours and style procedure.
        /// </summary>
        void AddGuidColonnes()
        {
            var parameBrowseSequence = MetierDefinitions.GetParameBrowseSequence(GuidBrowse);
            if (parameBrowseSequence != null)
            {
                if (_addguidcolonnes == true)
                    return;
                _addguidcolonnes = true;
                if (parameBrowseSequence.ForceActiveGroupeBy)
                    this.ActiveGroupeBy = true;
                if (parameBrowseSequence.Geqo_threshold != -1)
                    this.Geqo_threshold = parameBrowseSequence.Geqo_threshold;
                if (parameBrowseSequence.Join_collapse_limit != -1)
                    this.Join_collapse_limit = parameBrowseSequence.Join_collapse_limit;
                if (parameBrowseSequence.From_collapse_limit != -1)
                    this.From_collapse_limit = parameBrowseSequence.From_collapse_limit;
                foreach (ParameBrowseColonne item in parameBrowseSequence.AddBrowseColonne)
                {
                    BrowseColumnHeader bitem = new BrowseColumnHeader();
                    bitem.ChampSQL = item.ChampSQL;
                    bitem.AutoTotal = item.AutoTotal;

                    // The style procedure name is resolved by reflection; a name that cannot be
                    // resolved leaves procStyle null.
                    bitem.procStyle = _RetourneMethode(item.ProcedureFormatagePTransformProcStyle);
                    bitem.FormatChamp = item.FormatChamp;
                    // Colours are named colours read with Color.FromName; an empty name keeps the
                    // default colour.
                    if (item.ColForeColor != "")
                        bitem.ColForeColor = Color.FromName(item.ColForeColor);
                    bitem.ColAlign = item.ColAlign;
                    bitem.ReturnLigneCol = item.ReturnLigneCol;
                    bitem.VideSiDouble = item.VideSiDouble;

                    bitem.AutoTrie = item.AutoTrie;
                    bitem.TitreSuperieur = item.TitreSuperieur;
                    bitem.Lieur = item.Lieur;

                    bitem.InfoToolTip = item.InfoToolTip;
                    bitem.MargeColumn = item.MargeColumn;

                    bitem.Text = item.Text;
                    bitem.Width = item.Width;
                    bitem.TextAlign = item.TextAlign;
                    if (item.ForeColor != "")
                        bitem.ForeColor = Color.FromName(item.ForeColor);
                    Columns.Add(bitem);
                }
            }
        }

        protected override void VBrowse_Load(object sender, EventArgs e)
        {
            base.VBrowse_Load(sender, e);
            if (Load != null)
                Load(this, EventArgs.Empty);
        }

        /// <summary>
        /// Parses "Namespace.Type.Method,Assembly": the part before the last dot of the first piece
        /// is the type, the first piece after a comma is added back as the assembly, and the last
        /// segment is the method. "Outils.Format.Prix,Lib" looks up method Prix on type
        /// "Outils.Format,Lib". Only a static method is accepted; an empty method name, a missing
        /// type or method, or any other error gives null.
        /// </summary>
        private ProcedureFormatage.PTransform _RetourneMethode(string ProcedureFormatagePTransformProcStyle)
        {
            try
            {
                string[] tmps1 = ProcedureFormatagePTransformProcStyle.Split(new[] { ',' });
                string[] tmp = tmps1[0].Split(new[] { '.' });
                StringBuilder methode = new StringBuilder();
                for (int c = 0; c < tmp.Length - 1; c++)
                {
                    if (c != 0)
                        methode.Append(".");
                    methode.Append(tmp[c]);
                }
                if (tmps1.Length > 1)
                {
                    methode.Append(",");
                    methode.Append(tmps1[1]);
                }

                if (tmp[tmp.Length - 1] == "")
                {
                    return null;
                }

                var MyMethodInfo = Type.GetType(methode.ToString()).GetMethod(tmp[tmp.Length - 1]);
                if ((MyMethodInfo.Attributes & System.Reflection.MethodAttributes.Static) != System.Reflection.MethodAttributes.Static)
                    return null;
                PTransformMethode tmppt = new PTransformMethode(MyMethodInfo);
                return tmppt.ProcedureFormatagePTransform;
            }
            catch { return null; }
        }

        /// <summary>
        /// Applies a filter XML, which also pushes and saves the filter SQL, then reloads the list;
        /// Recherche is passed to GeneListe(object) as the value of the row to select, not as
        /// search text.
        /// </summary>
        public void SetFilters(string Filters, string Recherche = "")
        {
            XMLFilters = Filters;
            GeneListe(Recherche);
        }

        /// <summary>
        /// Copies the filter component's WHERE and HAVING SQL and its active flag into this browse
        /// and updates the filter button, without reloading. The XML is saved under NomDeSauveGarde
        /// + ".Filters" when SauveFiltre is on, which LoadBrowse reads back.
        /// </summary>
        public void UpdateForFilter()
        {
            if (!Params.DesignMode)
            {
                if (!_DesActiveFiltre)
                {
                    this.SqlAddWhereAvancer = this._Browse_filters.SQLFilter;
                    this.SqlHavingFiltre = this._Browse_filters.SQLFilterHaving;
                    this.ActifFiltre = this._Browse_filters.FilterActive;
                    UpdateUIFiltre();

                    if (_SauveFiltre)
                        if (_UserConfort != null)
                            _UserConfort.SauvParam(NomDeSauveGarde + ".Filters", XMLFilters);
                }
            }
        }

        protected override FilterShowData[] GetTextualsFilters(Traitment ReportComputeTraitment)
        {
            if (Params.DesignMode)
                return new FilterShowData[] { };
            return _Browse_filters.GetTextualFilters(ReportComputeTraitment, LoadPack.CurrentCulture, false);
        }

        public override void AnnounceNewSelection()
        {
            // After the base announcement, linked tab forms are told the context changed.
            base.AnnounceNewSelection();

            if (_LinkedTabForms != null)
            {
                _LinkedTabForms.PublishContextChanged(this);
            }
        }

        private void Browse_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Linked tab forms are enabled only while a row is selected.
            if (_LinkedTabForms != null)
            {
                if (Selected > -1)
                {
                    _LinkedTabForms.Enabled = true;
                }
                else
                {
                    _LinkedTabForms.Enabled = false;
                }
            }
            Refresh();

            // A linked browse is filtered on SQLLien equal to the selected reference with quotes
            // doubled, so the reference A'B gives "<SQLLien> = 'A''B'", or on "false" to show
            // nothing, and is then reloaded.
            if (BLien != null)
            {
                if ((string)ChampDeReference != "" && SelectValide())
                    BLien.SqlAddWhereBLien = SQLLien + " = '" + ((string)ChampDeReference).ToString().Replace("'", "''") + "'";
                else
                    BLien.SqlAddWhereBLien = "false";
                BLien.GeneListe();
            }

            // With quarantine on, the delete button becomes Supprimer for a row whose quarantine
            // value is "0" and Restaurer otherwise; it is only changed when it differs.
            if (Quarantaine)
            {
                if (BSupprimer != null)
                {
                    if (BSupprimer is VButtonTemplate)
                    {
                        if (this.ChampDeQuarantaine() == "0")
                        {
                            if ((BSupprimer as VButtonTemplate).ButtonTemplate != VButtonTemplateType.Supprimer)
                                (BSupprimer as VButtonTemplate).ButtonTemplate = VButtonTemplateType.Supprimer;
                        }
                        else
                        {
                            if ((BSupprimer as VButtonTemplate).ButtonTemplate != VButtonTemplateType.Restaurer)
                                (BSupprimer as VButtonTemplate).ButtonTemplate = VButtonTemplateType.Restaurer;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once user settings are available: restores the search look, adds the GUID columns,
        /// applies font and limit settings, sorts the current items if needed, then unlocks
        /// GeneListe and replays a request made earlier.
        /// </summary>
        public override void UpdateIU(UserConfort UserConfort)
        {
            if (Params.DesignMode)
                return;

            if (UserConfort == null)
                return;

            if (ActiveRecherche)
            {
                vPanelRechercheModeRecherche();
            }
            else
            {
                vPanelRechercheRecherche();
            }

            // AddGuidColonnes runs before base.UpdateIU, so the configured columns already exist
            // when the base applies its settings.
            AddGuidColonnes();
            base.UpdateIU(UserConfort);

            this.Font = Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontFenetre;
            SqlLimite = Parametre.CurrentUser.Params.LocalComportement.LimteDeBrowse;
            ActiveLimite = Parametre.CurrentUser.Params.LocalComportement.ActiveLimiteDeBrowse;
            if (DoitOnTrier())
            {
                myReverserClass tmpcomparer = new BListView.myReverserClass(this);
                try
                {
                    Items.Sort(tmpcomparer);
                }
                catch (CancelException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }
            vAfficher.Font = new Font(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne.FontFamily, (float)(Parametre.CurrentUser.Params.LocalComportement.Theme.ParamsFontLigne.Size * 1.5));

            _IsUpdate = true;
            if (_GeneListeUpdate)
                GeneListe();
        }

        void menuMenuAutoTaille_Click(object sender, EventArgs e)
        {
            // Only when the clicked column has no format, every other column without a format gets
            // its width; columns of width 0 keep their width.
            BColumnHeader col = ActiveColumn;
            int width;
            if (col.FormatChamp == ColumnCasing.NonDefini)
            {
                width = col.Width;
                this.SuspendLayout();
                for (int i = 0; i < Columns.Count; i++)
                {
                    if (Columns[i].FormatChamp == ColumnCasing.NonDefini && Columns[i].Width != 0)
                    {
                        Columns[i].Width = width;
                    }
                }
                this.ResumeLayout();
                Invalidate();
            }
        }

        public override void RefreshAfterDelete(object Source, EventArgs args)
        {
            // Chooses the row to show after a delete: the next row, or the previous one when the
            // deleted row was last. The index is kept when quarantine is on and the row's
            // quarantine value is not "0".
            int tmppossible = this.Selected;

            if ((this.Quarantaine) && (this.ChampDeQuarantaine() != "0"))
            { }
            else
            {
                if (this.Selected == this.Items.Count - 1)
                    tmppossible--;
                else
                    tmppossible++;
            }

            // The reference that retourneRef gives for the chosen index is passed to GeneListe so
            // the reloaded list selects that row.
            this._Selected = 0;
            this.ActiveFocus = true;
            string tmprecherche = retourneRef(tmppossible);
            this.GeneListe(tmprecherche);
        }

        /// <summary>
        /// Picks the confirmation text: the quarantine warning when quarantine is off or the
        /// selected row's value is "0", a restore question otherwise; the multi-row restore text
        /// goes through multivalue like the single one.
        /// </summary>
        protected override string MessageSuppression(bool Multi)
        {
            string multivalue = "";
            if (!Quarantaine)
            {
                if (Multi)
                    return LoadPack.Translate("[Attention multi-suppression demandée]\nVous êtes sur le point de placer des enregistrements en quarantaine. Ceux-ci seront supprimés dès que possible. Souhaitez-vous continuer ?");
                multivalue = LoadPack.Translate("Vous êtes sur le point de placer un enregistrement en quarantaine. Celui-ci sera supprimé dès que possible. Souhaitez-vous continuer ?");
            }
            else
            {
                if (ChampDeQuarantaine() == "0")
                {
                    if (Multi)
                        return LoadPack.Translate("[Attention multi-suppression demandée]\nVous êtes sur le point de placer des enregistrements en quarantaine. Ceux-ci seront supprimés dès que possible. Souhaitez-vous continuer ?");
                    multivalue = LoadPack.Translate("Vous êtes sur le point de placer un enregistrement en quarantaine. Celui-ci sera supprimé dès que possible. Souhaitez-vous continuer ?");
                }
                else
                {
                    if (Multi)
                        multivalue = LoadPack.Translate("Souhaitez-vous réellement restaurer ces enregistrements?");
                    else
                        multivalue = LoadPack.Translate("Souhaitez-vous réellement restaurer cet enregistrement?");
                }
            }
            return (multivalue);
        }

        /// <summary>
        /// In tree mode, returns the reference cell of the selected item's Node; empty when not in
        /// tree mode, with nothing selected, with no Node or with a row too short to hold the cell.
        /// </summary>
        public string GetNodeChampDeReference()
        {
            if ((this.Items.Count > 0) && (Selected >= 0) && (TreeColumn != null))
            {
                if (this.Items[Selected].data.Length > this.Columns.Count)
                {
                    if (Items[Selected].Node != null)
                        return this.Items[Selected].Node.data[Columns.Count].Text.Trim();
                    else
                        return "";
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Same lookup for the row at Index instead of the selected row.
        /// </summary>
        public string GetNodeChampDeReference(int Index)
        {
            if ((this.Items.Count > 0) && (Index >= 0) && (TreeColumn != null))
            {
                if (this.Items[Index].data.Length > this.Columns.Count)
                {
                    if (Items[Index].Node != null)
                        return this.Items[Index].Node.data[Columns.Count].Text.Trim();
                    else
                        return "";
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reads the reference cell at Columns.Count of the row at Index; empty for an empty list,
        /// a negative index or a row without that cell.
        /// </summary>
        public override object GetChampDeReference(int Index)
        {
            if ((Items.Count > 0) && (Index >= 0))
            {
                if (_SqlChampDeReference.Length <= 0)
                {
                    new UEG_Exception((int)UEG_Exception.Messages.APPEL_AU_RETOURNE_BROWSE_CHAMP_DE_REFERENCE_VIDE, "SqlChampDeReference");
                }

                if (Items[Index].data.Length > Columns.Count)
                {
                    return Items[Index].data[Columns.Count].Text.Trim();
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// No bounds check here: the item must already hold a reference cell.
        /// </summary>
        public object GetNoReference(BListViewItem item)
        {
            return item.data[Columns.Count].donnee;
        }

        /// <summary>
        /// The quarantine value sits at Columns.Count + 1; "0" is returned whenever quarantine is
        /// off or the cell is missing, so callers treat "0" as not in quarantine.
        /// </summary>
        public override string ChampDeQuarantaine(int Index)
        {
            if (Items.Count > 0 && Index >= 0 && Quarantaine)
            {
                if (_SqlChampDeReference.Length < 0)
                {
                    new UEG_Exception((int)UEG_Exception.Messages.APPEL_AU_RETOURNE_BROWSE_CHAMP_DE_REFERENCE_VIDE, "ChampDeReference");
                }

                if (this.Items[Index].data.Length > this.Columns.Count + 1)
                {
                    return Items[Index].data[Columns.Count + 1].Text.Trim();
                }
                else
                {
                    return "0";
                }
            }
            else
            {
                return "0";
            }
        }

        public override string ChampDeQuarantaine(BListViewItem Item)
        {
            if (Items.Count > 0 && Item != null && Quarantaine)
            {
                if (_SqlChampDeReference.Length < 0)
                {
                    new UEG_Exception((int)UEG_Exception.Messages.APPEL_AU_RETOURNE_BROWSE_CHAMP_DE_REFERENCE_VIDE, "ChampDeReference");
                }

                if (Item.data.Length > this.Columns.Count + 1)
                {
                    return Item.data[Columns.Count + 1].Text.Trim();
                }
                else
                {
                    return "0";
                }
            }
            else
            {
                return "0";
            }
        }

        public override string ChampDeQuarantaine()
        {
            if ((this.Items.Count > 0) && (this.Selected >= 0) && (Quarantaine))
            {
                if (_SqlChampDeReference.Length < 0)
                {
                    new UEG_Exception((int)UEG_Exception.Messages.APPEL_AU_RETOURNE_BROWSE_CHAMP_DE_REFERENCE_VIDE, "ChampDeReference");
                }

                if (this.Items[Selected].data.Length > this.Columns.Count + 1)
                {
                    return Items[Selected].data[Columns.Count + 1].Text.Trim();
                }
                else
                {
                    return "0";
                }
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Same as ChampDeQuarantaine(int) but reads a given collection, so ReadLigne can test rows
        /// of the list it is still building.
        /// </summary>
        public string ChampDeQuarantaine(int Index, BListViewItemCollection items)
        {
            if ((items.Count > 0) && (Index >= 0) && (Quarantaine))
            {
                if (_SqlChampDeReference.Length < 0)
                {
                    new UEG_Exception((int)UEG_Exception.Messages.APPEL_AU_RETOURNE_BROWSE_CHAMP_DE_REFERENCE_VIDE, "ChampDeReference");
                }

                if (items[Index].data.Length > this.Columns.Count + 1)
                {
                    return items[Index].data[Columns.Count + 1].Text.Trim();
                }
                else
                {
                    return "0";
                }
            }
            else
            {
                return "0";
            }
        }

        /// <summary>
        /// Linear scan of the reference cells, compared after Trim; returns the first matching
        /// index or -1.
        /// </summary>
        public int GetIndexForChampDeReference(string no_reference)
        {
            if (_SqlChampDeReference.Length <= 0)
            {
                new UEG_Exception((int)UEG_Exception.Messages.APPEL_AU_RETOURNE_BROWSE_CHAMP_DE_REFERENCE_VIDE, "SqlChampDeReference");
            }

            int sz = Columns.Count;
            for (int i = 0; i < Items.Count; i++)
            {
                var item = Items[i];
                if (item.data.Length > sz && item.data[sz].Text.Trim() == no_reference)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Custom fields start at CustomDatasIndex, so Index 0 is the first SqlAddColSelect field.
        /// An out-of-range index is thrown again with the method name and Index appended to the
        /// message.
        /// </summary>
        public object GetCustomData(int Index)
        {
            try
            {
                if (Selected >= 0)
                {
                    int sz = CustomDatasIndex;
                    if (sz >= 0)
                    {
                        sz += Index;
                        return (this.Items[Selected].data[sz].donnee);
                    }
                }
            }
            catch (IndexOutOfRangeException exc)
            {
                throw new IndexOutOfRangeException(exc.Message + "/GetCustomData(" + Index.ToString() + ")");
            }
            return (null);
        }

        public object GetCustomData(int Ligne, int Index)
        {
            try
            {
                if (Ligne >= 0)
                {
                    int sz = CustomDatasIndex;
                    if (sz >= 0)
                    {
                        sz += Index;
                        return (this.Items[Ligne].data[sz].donnee);
                    }
                }
            }
            catch (IndexOutOfRangeException exc)
            {
                throw new IndexOutOfRangeException(exc.Message + "/GetCustomData(" + Index.ToString() + ")");
            }
            return (null);
        }

        /// <summary>
        /// Reads from any item, whether or not it belongs to Items.
        /// </summary>
        public object GetCustomData(BListViewItem Ligne, int Index)
        {
            try
            {
                int sz = CustomDatasIndex;
                if (sz >= 0)
                {
                    sz += Index;
                    return (Ligne.data[sz].donnee);
                }
            }
            catch (IndexOutOfRangeException exc)
            {
                throw new IndexOutOfRangeException(exc.Message + "/GetCustomData(" + Index.ToString() + ")");
            }
            return (null);
        }

        public object GetCustomData(BListViewItemCollection ItemsCollection, int Ligne, int Index)
        {
            try
            {
                if (Ligne >= 0)
                {
                    int sz = CustomDatasIndex;
                    if (sz >= 0)
                    {
                        sz += Index;
                        return (ItemsCollection[Ligne].data[sz].donnee);
                    }
                }
            }
            catch (IndexOutOfRangeException exc)
            {
                throw new IndexOutOfRangeException(exc.Message + "/GetCustomData(" + Index.ToString() + ")");
            }
            return (null);
        }

        /// <summary>
        /// Index comes before Ligne in these setters, the reverse of GetCustomData.
        /// </summary>
        public void SetCustomData(BListViewItemCollection ItemsCollection, int Index, int Ligne, object Donnee)
        {
            try
            {
                if (Ligne >= 0)
                {
                    int sz = CustomDatasIndex;
                    if (sz >= 0)
                    {
                        sz += Index;
                        ItemsCollection[Ligne].data[sz].donnee = Donnee;
                    }
                }
            }
            catch (IndexOutOfRangeException exc)
            {
                throw new IndexOutOfRangeException(exc.Message + "/SetCustomData(" + Index.ToString() + ")");
            }
        }

        public void SetCustomData(int Index, int Ligne, object Donnee)
        {
            try
            {
                if (Ligne >= 0)
                {
                    int sz = CustomDatasIndex;
                    if (sz >= 0)
                    {
                        sz += Index;
                        this.Items[Ligne].data[sz].donnee = Donnee;
                    }
                }
            }
            catch (IndexOutOfRangeException exc)
            {
                throw new IndexOutOfRangeException(exc.Message + "/SetCustomData(" + Index.ToString() + ")");
            }
        }

        public void SetCustomData(int Index, object Value)
        {
            try
            {
                if (Selected >= 0)
                {
                    int sz = CustomDatasIndex;
                    if (sz >= 0)
                    {
                        sz += Index;
                        this.Items[Selected].data[sz].donnee = Value;
                    }
                }
            }
            catch (IndexOutOfRangeException exc)
            {
                throw new IndexOutOfRangeException(exc.Message + "/SetCustomData(" + Index.ToString() + ")");
            }
        }

        protected override bool IsReference()
        {
            return (this.SqlChampDeReference != "");
        }

        /// <summary>
        /// Scans every row through GetChampDeReference, which has already trimmed the value; the
        /// match is exact and case-sensitive.
        /// </summary>
        public virtual bool ExistChampRef(string No_Interne)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if ((GetChampDeReference(i) as string) == No_Interne)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// With CreeGT, creates the NombreMaxTaille GT columns once at the default width and raises
        /// AvantAddColonneTaille for each before they are all added to Columns together.
        /// </summary>
        protected override void AvantSauvOriginalPosCol()
        {
            if (_CreeGT)
            {
                if (TableColAdd == null)
                {
                    TableColAdd = new BrowseColumnHeader[Parametre.CurrentUser.Params.LocalComportement.NombreMaxTaille];

                    for (int i = 0; i < Parametre.CurrentUser.Params.LocalComportement.NombreMaxTaille; i++)
                    {
                        TableColAdd[i] = CreateColTaille();
                        TableColAdd[i].Width = Parametre.CurrentUser.Params.LocalComportement.TailleDefaut;
                        TableColAdd[i].SauvWidth = Parametre.CurrentUser.Params.LocalComportement.TailleDefaut;
                        if (AvantAddColonneTaille != null)
                            AvantAddColonneTaille(this, new BrowseEventColonnneTaille(TableColAdd[i]));
                    }

                    Columns.AddRange(TableColAdd);
                }
            }
        }

        /// <summary>
        /// Restores the saved filter XML when SauveFiltre is on, and the saved search-mode flag,
        /// both written under NomDeSauveGarde by earlier sessions.
        /// </summary>
        protected override void LoadBrowse()
        {
            if (!Parametre.Params.DesignMode)
            {
                base.LoadBrowse();

                if (_SauveFiltre)
                    if (_UserConfort != null)
                        XMLFilters = (string)_UserConfort.LoadParam(NomDeSauveGarde + ".Filters", "");

                ActiveRecherche = (bool)_UserConfort.LoadParam(NomDeSauveGarde + ".ActiveRecherche", false);
                UpdateUIFiltre();
            }
        }

        /// <summary>
        /// compmoSauv is raised while the base save runs and lowered in finally even on error; a
        /// failed save is only logged as a warning.
        /// </summary>
        protected override void SauveBrowse()
        {
            compmoSauv++;
            try
            {
                base.SauveBrowse();
            }
            catch (Exception exc)
            {
                ULog.AppLog.Warning(exc, "Erreur à la sauvegarde des positions de colonnes");
            }
            finally
            {
                compmoSauv--;
            }
        }

        /// <summary>
        /// Refreshes the extra menu entries each time: auto width only for a clicked column without
        /// format, GUID copy only with Ctrl held, and the search-mode entry checked from
        /// ActiveRecherche and shown only while search may be used.
        /// </summary>
        protected override void MBrowse_Popup()
        {
            base.MBrowse_Popup();
            BColumnHeader Col = ActiveColumn;
            menuArtiveRechercher.Index = 5;
            menuMenuAutoTaille.Index = 6;

            if (Col == null)
                menuMenuAutoTaille.Visible = false;
            else if (Col.FormatChamp == ColumnCasing.NonDefini)
                menuMenuAutoTaille.Visible = true;
            else
                menuMenuAutoTaille.Visible = false;

            menuCopieGuid.Visible = ModifierKeys == Keys.Control;

            menuArtiveRechercher.Checked = ActiveRecherche;
            menuArtiveRechercher.Visible = _ActiveRechercheActif;
        }

        private void Browse_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            // An empty list empties the linked browse directly, without a query.
            if (BLien != null)
            {
                if (this.Items.Count == 0)
                    BLien.Items.Clear();
            }
        }

        public FilterComponent GetFilterComponent()
        {
            return _Browse_filters;
        }

        /// <summary>
        /// Shows the overlay button above the list while loading, unless filters are disabled;
        /// clicking it stops the load and then opens the filter panel.
        /// </summary>
        private void Browse_EvAffichageProgress(object sender, EventArgs e)
        {
            if (this.Parent != null)
            {
                this.AddControl(vAfficher);
                this.vAfficher.Visible = !this._DesActiveFiltre;
                this.vAfficher.BringToFront();
            }
        }

        /// <summary>
        /// Stops the load and marks it for _EndCancel: Sortie makes the reading loop stop at its
        /// next check, and a running command is asked to cancel; ThreadProc ignores the resulting
        /// cancellation error.
        /// </summary>
        private void vAfficher_Click(object sender, EventArgs e)
        {
            lock (_MutexAnnulation)
            {
                _ChargeFiltre = true;
                Sortie = true;
                if (_CommandeAnnulation != null)
                {
                    _CommandeAnnulation.Cancel();
                }
            }
        }

        /// <summary>
        /// Same stop without opening the filter panel afterwards; the 10 ms pause is taken while
        /// still holding the lock.
        /// </summary>
        public void CancelRecherche()
        {
            lock (_MutexAnnulation)
            {
                Sortie = true;
                if (_CommandeAnnulation != null)
                {
                    _CommandeAnnulation.Cancel();
                }
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Cancels a running command before the base close handling; Sortie is not changed here.
        /// </summary>
        public override void CancelClose()
        {
            if (!Parametre.Params.DesignMode)
            {
                lock (_MutexAnnulation)
                {
                    if (_CommandeAnnulation != null)
                    {
                        _CommandeAnnulation.Cancel();
                    }
                }
            }
            base.CancelClose();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                // Ctrl+F5 clears the filter and applies the change through OnSelectedFilter;
                // nothing happens when no filter is set.
                case Keys.F5 | Keys.Control:
                    string voidfilter = "";
                    if (_Browse_filters.XMLFilter != voidfilter)
                    {
                        _Browse_filters.XMLFilter = voidfilter;
                        _Browse_filters.No_OwnedFilter = "";
                        _Browse_filters.Name_OwnedFilter = LoadPack.Translate("Aucun filtre");
                        OnSelectedFilter();
                    }
                    return true;
                // Ctrl+Shift+F4 opens the filter window on the same filter component; on OK the
                // edited filter is applied through OnSelectedFilter, and focus then returns to
                // this browse's form.
                case Keys.F4 | Keys.Control | Keys.Shift:
                    FiltersWindow Filters = new FiltersWindow(_Browse_filters);
                    Filters.ApresParentReactive += (object sender2, EventArgs e2) =>
                    {
                        if (Filters.DialogResult == DialogResult.OK)
                        {
                            string filter = Filters._ExtractComponent.XMLFilter;
                            OnSelectedFilter();
                        }
                        if (this != null)
                        {
                            Focus();
                            FindForm().Activate();
                        }

                    };
                    Filters.ShowOwned(this.FindForm().Owner);
                    return true;
                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        /// <summary>
        /// Wraps a static MethodInfo so it can serve as a ProcedureFormatage.PTransform delegate;
        /// the call passes null as target and casts the method's result to string.
        /// </summary>
        class PTransformMethode
        {
            System.Reflection.MethodInfo _MethodInfo;
            public PTransformMethode(System.Reflection.MethodInfo MethodInfo)
            {
                _MethodInfo = MethodInfo;
            }
            public string ProcedureFormatagePTransform(IParamsValues UserParams, IDonneeTransform IDonneeTransform, Object[] Reader)
            {
                return (string)_MethodInfo.Invoke(null, new object[] { UserParams, IDonneeTransform, Reader });
            }
        }
        #region Events
        /// <summary>
        /// Raised by OnSelectedFilter with this browse and its filter component after a changed
        /// filter has been applied and the list reloaded.
        /// </summary>
        public delegate void FilterChangeEventHandler(Browse Source, FilterComponent Filter);
        #endregion
    }
}
