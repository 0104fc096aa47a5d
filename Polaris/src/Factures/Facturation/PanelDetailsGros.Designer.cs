namespace Factures.Facturation
{
    partial class PanelDetailsGros
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelDetailsGros));
            this.browseDebitsNoFact = new Browse.Browse();
            this.browseColumnHeaderDebit = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMontant = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderDate = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMagEVte = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCaisse = new Browse.BrowseColumnHeader();
            this.browseTraNoFact = new Browse.Browse();
            this.browseColumnHeaderTra = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMontantTra = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderDateTra = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderMagE = new Browse.BrowseColumnHeader();
            this.vChoixBoutonDebit = new VegaControl.Block.VChoixBouton();
            this.vLabelTotTTC = new VegaControl.VLabel();
            this.vPanelDebits = new VegaControl.VPanel();
            this.vPanelTra = new VegaControl.VPanel();
            this.vChoixBoutonTra = new VegaControl.Block.VChoixBouton();
            this.panelFacture1 = new PanelFacture();
            this.vPanelDebits.SuspendLayout();
            this.vPanelTra.SuspendLayout();
            this.SuspendLayout();
            // 
            // browseDebitsNoFact
            // 
            this.browseDebitsNoFact.ActiveGroupeBy = true;
            this.browseDebitsNoFact.ActiveLecture = false;
            this.browseDebitsNoFact.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseDebitsNoFact.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.browseDebitsNoFact.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseDebitsNoFact.BClone = null;
            this.browseDebitsNoFact.BCreer = null;
            this.browseDebitsNoFact.BLien = null;
            this.browseDebitsNoFact.BModifier = null;
            this.browseDebitsNoFact.BSelect = null;
            this.browseDebitsNoFact.BSupprimer = null;
            this.browseDebitsNoFact.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseDebitsNoFact.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseDebitsNoFact.ColorGrille = System.Drawing.Color.LightGray;
            this.browseDebitsNoFact.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
            this.browseDebitsNoFact.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseDebitsNoFact.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
            this.browseDebitsNoFact.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseDebitsNoFact.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeaderDebit,
            this.browseColumnHeaderMontant,
            this.browseColumnHeaderDate,
            this.browseColumnHeaderMagEVte,
            this.browseColumnHeaderCaisse});
            this.browseDebitsNoFact.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseDebitsNoFact.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseDebitsNoFact.GuidBrowse = "{CDE0B172-00AB-4969-94B8-D65CB2870E09}";
            this.browseDebitsNoFact.LinkedTabForms = null;
            this.browseDebitsNoFact.Location = new System.Drawing.Point(3, 43);
            this.browseDebitsNoFact.Metro = false;
            this.browseDebitsNoFact.MultiSelect = true;
            this.browseDebitsNoFact.Name = "browseDebitsNoFact";
            this.browseDebitsNoFact.SelectNiveauTree = 0;
            this.browseDebitsNoFact.Size = new System.Drawing.Size(377, 297);
            this.browseDebitsNoFact.SqlAddColSelect = "mag.no_monnaies";
            this.browseDebitsNoFact.SqlAddTable = resources.GetString("browseDebitsNoFact.SqlAddTable");
            this.browseDebitsNoFact.SqlAddWhere = "l.no_ligvte NOT IN (SELECT no_ligvte FROM ligvtefacture LEFT JOIN facture ON (ligvtefacture.no_facture = facture.no_facture) WHERE facture.t_annulation = false and facture.no_last_facture is null)";
            this.browseDebitsNoFact.SqlChampDeReference = "l.no_ligvte";
            this.browseDebitsNoFact.SQLLien = "";
            this.browseDebitsNoFact.SqlManualGroupBy = "l.no_ligvte";
            this.browseDebitsNoFact.SupportLocalization = false;
            this.browseDebitsNoFact.TabIndex = 2;
            this.browseDebitsNoFact.TailleHeader = 20;
            this.browseDebitsNoFact.Tailleligne = 18;
            this.browseDebitsNoFact.TailleSupHeader = 20;
            this.browseDebitsNoFact.Text = "browse1";
            this.browseDebitsNoFact.TreeColumn = null;
            this.browseDebitsNoFact.TypeFormSaisie = "";
            this.browseDebitsNoFact.ApresConstructionListe += new Listes.EventBrowse(this.browseDebitsNoFact_ApresConstructionListe);
            this.browseDebitsNoFact.EvMultiSelectCheckChange += new System.EventHandler(this.browse1_EvMultiSelectCheckChange);
            // 
            // browseColumnHeaderDebit
            // 
            this.browseColumnHeaderDebit.AutoGt = true;
            this.browseColumnHeaderDebit.ChampSQL = "l.n_debit";
            this.browseColumnHeaderDebit.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDebit.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderDebit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDebit.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderDebit.FormatChamp = RepCommon.ColumnCasing.Reference;
            this.browseColumnHeaderDebit.IconPackImg = null;
            this.browseColumnHeaderDebit.ListView = this.browseDebitsNoFact;
            this.browseColumnHeaderDebit.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderDebit.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDebit.Text = "Débit";
            this.browseColumnHeaderDebit.Width = 80;
            // 
            // browseColumnHeaderMontant
            // 
            this.browseColumnHeaderMontant.AutoGt = true;
            this.browseColumnHeaderMontant.ChampSQL = "SUM(d.pvt - d.remise)";
            this.browseColumnHeaderMontant.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMontant.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMontant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMontant.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMontant.FormatChamp = RepCommon.ColumnCasing.Monetaire;
            this.browseColumnHeaderMontant.IconPackImg = null;
            this.browseColumnHeaderMontant.ListView = this.browseDebitsNoFact;
            this.browseColumnHeaderMontant.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMontant.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMontant.Text = "Montant";
            this.browseColumnHeaderMontant.Width = 80;
            // 
            // browseColumnHeaderDate
            // 
            this.browseColumnHeaderDate.AutoGt = true;
            this.browseColumnHeaderDate.ChampSQL = "e.date_vte";
            this.browseColumnHeaderDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDate.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderDate.FormatChamp = RepCommon.ColumnCasing.Date;
            this.browseColumnHeaderDate.IconPackImg = null;
            this.browseColumnHeaderDate.ListView = this.browseDebitsNoFact;
            this.browseColumnHeaderDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDate.Text = "Date";
            this.browseColumnHeaderDate.Width = 90;
            // 
            // browseColumnHeaderMagEVte
            // 
            this.browseColumnHeaderMagEVte.AutoGt = true;
            this.browseColumnHeaderMagEVte.ChampSQL = "mag.code_magasin, mag.nom, mag.ville, soc.nom";
            this.browseColumnHeaderMagEVte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMagEVte.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMagEVte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMagEVte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMagEVte.IconPackImg = null;
            this.browseColumnHeaderMagEVte.ListView = this.browseDebitsNoFact;
            this.browseColumnHeaderMagEVte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMagEVte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // browseColumnHeaderCaisse
            // 
            this.browseColumnHeaderCaisse.AutoGt = true;
            this.browseColumnHeaderCaisse.ChampSQL = "e.caisse";
            this.browseColumnHeaderCaisse.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCaisse.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCaisse.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCaisse.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCaisse.FormatChamp = RepCommon.ColumnCasing.Numerique;
            this.browseColumnHeaderCaisse.IconPackImg = null;
            this.browseColumnHeaderCaisse.ListView = this.browseDebitsNoFact;
            this.browseColumnHeaderCaisse.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCaisse.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCaisse.Text = "Caisse";
            this.browseColumnHeaderCaisse.Width = 50;
            // 
            // browseTraNoFact
            // 
            this.browseTraNoFact.ActiveGroupeBy = true;
            this.browseTraNoFact.ActiveLecture = false;
            this.browseTraNoFact.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseTraNoFact.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.browseTraNoFact.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseTraNoFact.BClone = null;
            this.browseTraNoFact.BCreer = null;
            this.browseTraNoFact.BLien = null;
            this.browseTraNoFact.BModifier = null;
            this.browseTraNoFact.BSelect = null;
            this.browseTraNoFact.BSupprimer = null;
            this.browseTraNoFact.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseTraNoFact.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseTraNoFact.ColorGrille = System.Drawing.Color.LightGray;
            this.browseTraNoFact.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
            this.browseTraNoFact.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseTraNoFact.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
            this.browseTraNoFact.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseTraNoFact.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeaderTra,
            this.browseColumnHeaderMontantTra,
            this.browseColumnHeaderDateTra,
            this.browseColumnHeaderMagE});
            this.browseTraNoFact.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseTraNoFact.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseTraNoFact.GuidBrowse = "{AD7B823C-21B8-4882-9354-20A918BA2492}";
            this.browseTraNoFact.LinkedTabForms = null;
            this.browseTraNoFact.Location = new System.Drawing.Point(3, 43);
            this.browseTraNoFact.Metro = false;
            this.browseTraNoFact.MultiSelect = true;
            this.browseTraNoFact.Name = "browseTraNoFact";
            this.browseTraNoFact.NomDeSauveGarde = "Browsefacturevtegros";
            this.browseTraNoFact.SelectNiveauTree = 0;
            this.browseTraNoFact.Size = new System.Drawing.Size(377, 296);
            this.browseTraNoFact.SqlAddColSelect = "mag.no_monnaies";
            this.browseTraNoFact.SqlAddTable = resources.GetString("browseTraNoFact.SqlAddTable");
            this.browseTraNoFact.SqlAddWhere = "m.maj = 2 AND m.no_mvtmagasin NOT IN (SELECT no_mvtmagasin FROM mvtmagasinfacture LEFT JOIN facture ON (mvtmagasinfacture.no_facture = facture.no_facture) WHERE facture.t_annulation = false and facture.no_last_facture is null)";
            this.browseTraNoFact.SqlChampDeReference = "m.no_mvtmagasin";
            this.browseTraNoFact.SQLLien = "";
            this.browseTraNoFact.SupportLocalization = false;
            this.browseTraNoFact.TabIndex = 2;
            this.browseTraNoFact.TailleHeader = 20;
            this.browseTraNoFact.Tailleligne = 18;
            this.browseTraNoFact.TailleSupHeader = 20;
            this.browseTraNoFact.Text = "browse1";
            this.browseTraNoFact.TreeColumn = null;
            this.browseTraNoFact.TypeFormSaisie = "";
            this.browseTraNoFact.ApresConstructionListe += new Listes.EventBrowse(this.browseDebitsNoFact_ApresConstructionListe);
            this.browseTraNoFact.EvMultiSelectCheckChange += new System.EventHandler(this.browse1_EvMultiSelectCheckChange);
            // 
            // browseColumnHeaderTra
            // 
            this.browseColumnHeaderTra.AutoGt = true;
            this.browseColumnHeaderTra.ChampSQL = "m.code_ent";
            this.browseColumnHeaderTra.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderTra.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderTra.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderTra.FormatChamp = RepCommon.ColumnCasing.Reference;
            this.browseColumnHeaderTra.IconPackImg = null;
            this.browseColumnHeaderTra.ListView = this.browseTraNoFact;
            this.browseColumnHeaderTra.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderTra.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderTra.Text = "Vente en gros";
            this.browseColumnHeaderTra.Width = 80;
            // 
            // browseColumnHeaderMontantTra
            // 
            this.browseColumnHeaderMontantTra.AutoGt = true;
            this.browseColumnHeaderMontantTra.ChampSQL = "m.t_pvttc_mvt * (-m.sens)";
            this.browseColumnHeaderMontantTra.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMontantTra.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMontantTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMontantTra.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMontantTra.FormatChamp = RepCommon.ColumnCasing.Monetaire;
            this.browseColumnHeaderMontantTra.IconPackImg = null;
            this.browseColumnHeaderMontantTra.ListView = this.browseTraNoFact;
            this.browseColumnHeaderMontantTra.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMontantTra.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMontantTra.Text = "Montant";
            this.browseColumnHeaderMontantTra.Width = 80;
            // 
            // browseColumnHeaderDateTra
            // 
            this.browseColumnHeaderDateTra.AutoGt = true;
            this.browseColumnHeaderDateTra.ChampSQL = "m.datevaleur";
            this.browseColumnHeaderDateTra.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDateTra.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderDateTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDateTra.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderDateTra.FormatChamp = RepCommon.ColumnCasing.Date;
            this.browseColumnHeaderDateTra.IconPackImg = null;
            this.browseColumnHeaderDateTra.ListView = this.browseTraNoFact;
            this.browseColumnHeaderDateTra.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderDateTra.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDateTra.Text = "Date";
            this.browseColumnHeaderDateTra.Width = 80;
            // 
            // browseColumnHeaderMagE
            // 
            this.browseColumnHeaderMagE.AutoGt = true;
            this.browseColumnHeaderMagE.ChampSQL = "mag.code_magasin, mag.nom,mag.ville,soc.nom";
            this.browseColumnHeaderMagE.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMagE.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMagE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMagE.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMagE.IconPackImg = null;
            this.browseColumnHeaderMagE.ListView = this.browseTraNoFact;
            this.browseColumnHeaderMagE.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMagE.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMagE.Width = 110;
            // 
            // vChoixBoutonDebit
            // 
            this.vChoixBoutonDebit.Dock = System.Windows.Forms.DockStyle.Top;
            this.vChoixBoutonDebit.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vChoixBoutonDebit.IconSize = 32;
            this.vChoixBoutonDebit.ImageFromIconPack = null;
            this.vChoixBoutonDebit.Location = new System.Drawing.Point(0, 0);
            this.vChoixBoutonDebit.MultiLineLabel = true;
            this.vChoixBoutonDebit.Name = "vChoixBoutonDebit";
            this.vChoixBoutonDebit.Size = new System.Drawing.Size(383, 38);
            this.vChoixBoutonDebit.TabIndex = 11;
            this.vChoixBoutonDebit.Text = "Débits";
            this.vChoixBoutonDebit.TitreInfo = "Débits";
            this.vChoixBoutonDebit.UseVisualStyleBackColor = true;
            // 
            // vLabelTotTTC
            // 
            this.vLabelTotTTC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vLabelTotTTC.AutoSize = true;
            this.vLabelTotTTC.Location = new System.Drawing.Point(-1, 541);
            this.vLabelTotTTC.Name = "vLabelTotTTC";
            this.vLabelTotTTC.Size = new System.Drawing.Size(70, 13);
            this.vLabelTotTTC.TabIndex = 12;
            this.vLabelTotTTC.Text = "Total TTC : 0";
            // 
            // vPanelDebits
            // 
            this.vPanelDebits.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanelDebits.Controls.Add(this.vChoixBoutonDebit);
            this.vPanelDebits.Controls.Add(this.browseDebitsNoFact);
            this.vPanelDebits.Location = new System.Drawing.Point(0, 195);
            this.vPanelDebits.Name = "vPanelDebits";
            this.vPanelDebits.Size = new System.Drawing.Size(383, 343);
            this.vPanelDebits.TabIndex = 15;
            // 
            // vPanelTra
            // 
            this.vPanelTra.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanelTra.Controls.Add(this.browseTraNoFact);
            this.vPanelTra.Controls.Add(this.vChoixBoutonTra);
            this.vPanelTra.Location = new System.Drawing.Point(0, 196);
            this.vPanelTra.Name = "vPanelTra";
            this.vPanelTra.Size = new System.Drawing.Size(383, 342);
            this.vPanelTra.TabIndex = 16;
            // 
            // vChoixBoutonTra
            // 
            this.vChoixBoutonTra.Dock = System.Windows.Forms.DockStyle.Top;
            this.vChoixBoutonTra.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vChoixBoutonTra.IconSize = 32;
            this.vChoixBoutonTra.ImageFromIconPack = null;
            this.vChoixBoutonTra.Location = new System.Drawing.Point(0, 0);
            this.vChoixBoutonTra.MultiLineLabel = true;
            this.vChoixBoutonTra.Name = "vChoixBoutonTra";
            this.vChoixBoutonTra.Size = new System.Drawing.Size(383, 38);
            this.vChoixBoutonTra.TabIndex = 11;
            this.vChoixBoutonTra.Text = "Ventes en gros";
            this.vChoixBoutonTra.TitreInfo = "Ventes en gros";
            this.vChoixBoutonTra.UseVisualStyleBackColor = true;
            // 
            // panelFacture1
            // 
            this.panelFacture1.BackColor = System.Drawing.SystemColors.Control;
            this.panelFacture1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFacture1.Location = new System.Drawing.Point(5, 0);
            this.panelFacture1.Name = "panelFacture1";
            this.panelFacture1.Padding = new System.Windows.Forms.Padding(5, 0, 2, 0);
            this.panelFacture1.Size = new System.Drawing.Size(381, 189);
            this.panelFacture1.TabIndex = 17;
            this.panelFacture1.FactureEmetChanged += new System.EventHandler(this.panelFacture1_FactureEmetChanged);
            // 
            // PanelDetailsGros
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelFacture1);
            this.Controls.Add(this.vPanelTra);
            this.Controls.Add(this.vPanelDebits);
            this.Controls.Add(this.vLabelTotTTC);
            this.Name = "PanelDetailsGros";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 2, 0);
            this.Size = new System.Drawing.Size(388, 558);
            this.vPanelDebits.ResumeLayout(false);
            this.vPanelTra.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Browse.Browse browseDebitsNoFact;
        private Browse.BrowseColumnHeader browseColumnHeaderDebit;
        private Browse.BrowseColumnHeader browseColumnHeaderMontant;
        private Browse.BrowseColumnHeader browseColumnHeaderDate;
        private Browse.BrowseColumnHeader browseColumnHeaderTra;
        private Browse.BrowseColumnHeader browseColumnHeaderMontantTra;
        private Browse.BrowseColumnHeader browseColumnHeaderDateTra;
        private VegaControl.Block.VChoixBouton vChoixBoutonDebit;
        private VegaControl.VLabel vLabelTotTTC;
        private Browse.Browse browseTraNoFact;
        private VegaControl.VPanel vPanelDebits;
        private VegaControl.VPanel vPanelTra;
        private VegaControl.Block.VChoixBouton vChoixBoutonTra;
        private Browse.BrowseColumnHeader browseColumnHeaderMagE;
        private Browse.BrowseColumnHeader browseColumnHeaderMagEVte;
        private PanelFacture panelFacture1;
        private Browse.BrowseColumnHeader browseColumnHeaderCaisse;
    }
}
