namespace Factures.Facturation
{
    partial class PanelFacturationSociete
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PanelFacturationSociete));
            this.browseTraNoFact = new global::Browse.Browse();
            this.browseColumnHeaderCodeTra = new global::Browse.BrowseColumnHeader();
            this.browseColumnHeaderDateTra = new global::Browse.BrowseColumnHeader();
            this.browseColumnHeaderTypeTra = new global::Browse.BrowseColumnHeader();
            this.browseColumnHeaderPvTtcTra = new global::Browse.BrowseColumnHeader();
            this.browseColumnHeaderPvHtTra = new global::Browse.BrowseColumnHeader();
            this.browseColumnHeaderMagE = new global::Browse.BrowseColumnHeader();
            this.browseColumnHeaderLibelle = new global::Browse.BrowseColumnHeader();
            this.browseColumnHeaderTag = new global::Browse.BrowseColumnHeader();
            this.browseColumnHeaderCollection = new global::Browse.BrowseColumnHeader();
            this.bFournisseur = new global::Browse.BrowseColumnHeader();
            this.browseColumnHeaderMagR = new global::Browse.BrowseColumnHeader();
            this.vLabel1 = new global::VegaControl.VLabel();
            this.avRechFileMembre = new global::AvTextBox.AvRechFile();
            this.vChoixBoutonMag = new global::VegaControl.Block.VChoixBouton();
            this.vChoixBoutonTra = new global::VegaControl.Block.VChoixBouton();
            this.vLabelPvHT = new global::VegaControl.VLabel();
            this.vLabelTotTTC = new global::VegaControl.VLabel();
            this.panelFacture1 = new PanelFacture();
            this.SuspendLayout();
            // 
            // browseTraNoFact
            // 
            this.browseTraNoFact.ActiveLecture = false;
            this.browseTraNoFact.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browseTraNoFact.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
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
            this.browseTraNoFact.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.browseTraNoFact.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseTraNoFact.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.browseTraNoFact.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseTraNoFact.Columns.AddRange(new global::Listes.BColumnHeader[] {
            this.browseColumnHeaderCodeTra,
            this.browseColumnHeaderDateTra,
            this.browseColumnHeaderTypeTra,
            this.browseColumnHeaderPvTtcTra,
            this.browseColumnHeaderPvHtTra,
            this.browseColumnHeaderMagE,
            this.browseColumnHeaderLibelle,
            this.browseColumnHeaderTag,
            this.browseColumnHeaderCollection,
            this.bFournisseur,
            this.browseColumnHeaderMagR});
            this.browseTraNoFact.Enabled = false;
            this.browseTraNoFact.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseTraNoFact.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseTraNoFact.GuidBrowse = "{65CD8A05-41DE-4A7F-9CDA-E85DA84519B9}";
            this.browseTraNoFact.LinkedTabForms = null;
            this.browseTraNoFact.Location = new System.Drawing.Point(0, 313);
            this.browseTraNoFact.Metro = false;
            this.browseTraNoFact.MultiSelect = true;
            this.browseTraNoFact.Name = "browseTraNoFact";
            this.browseTraNoFact.NomDeSauveGarde = "BrowsefactureTra";
            this.browseTraNoFact.SelectNiveauTree = 0;
            this.browseTraNoFact.Size = new System.Drawing.Size(386, 189);
            this.browseTraNoFact.SqlAddTable = resources.GetString("browseTraNoFact.SqlAddTable");
            this.browseTraNoFact.SqlAddWhere = "m.maj = 2  AND annulation = false  AND (mmf.no_mvtmagasin is null or f.t_annulation = false)";
            this.browseTraNoFact.SqlChampDeReference = "m.no_mvtmagasin";
            this.browseTraNoFact.SQLLien = "";
            this.browseTraNoFact.SqlUseDistinct = true;
            this.browseTraNoFact.SupportLocalization = false;
            this.browseTraNoFact.TabIndex = 0;
            this.browseTraNoFact.TailleHeader = 20;
            this.browseTraNoFact.Tailleligne = 18;
            this.browseTraNoFact.TailleSupHeader = 20;
            this.browseTraNoFact.Text = "browse1";
            this.browseTraNoFact.TreeColumn = null;
            this.browseTraNoFact.TypeFormSaisie = "";
            this.browseTraNoFact.ApresConstructionListe += new global::Listes.EventBrowse(this.browseTraNoFact_ApresConstructionListe);
            this.browseTraNoFact.EvMultiSelectCheckChange += new System.EventHandler(this.browseTraNoFact_EvMultiSelectCheckChange);
            // 
            // browseColumnHeaderCodeTra
            // 
            this.browseColumnHeaderCodeTra.AutoGt = true;
            this.browseColumnHeaderCodeTra.ChampSQL = "m.code_ent";
            this.browseColumnHeaderCodeTra.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCodeTra.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCodeTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCodeTra.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCodeTra.IconPackImg = null;
            this.browseColumnHeaderCodeTra.ListView = this.browseTraNoFact;
            this.browseColumnHeaderCodeTra.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCodeTra.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCodeTra.Text = "Transfert";
            this.browseColumnHeaderCodeTra.Width = 90;
            // 
            // browseColumnHeaderDateTra
            // 
            this.browseColumnHeaderDateTra.AutoGt = true;
            this.browseColumnHeaderDateTra.ChampSQL = "m.datevaleur";
            this.browseColumnHeaderDateTra.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDateTra.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderDateTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDateTra.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderDateTra.FormatChamp = global::RepCommon.ColumnCasing.Date;
            this.browseColumnHeaderDateTra.IconPackImg = null;
            this.browseColumnHeaderDateTra.ListView = this.browseTraNoFact;
            this.browseColumnHeaderDateTra.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderDateTra.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderDateTra.Text = "Date";
            this.browseColumnHeaderDateTra.Width = 70;
            // 
            // browseColumnHeaderTypeTra
            // 
            this.browseColumnHeaderTypeTra.AutoGt = true;
            this.browseColumnHeaderTypeTra.ChampSQL = "m.soustype";
            this.browseColumnHeaderTypeTra.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderTypeTra.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderTypeTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderTypeTra.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderTypeTra.IconPackImg = null;
            this.browseColumnHeaderTypeTra.ListView = this.browseTraNoFact;
            this.browseColumnHeaderTypeTra.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderTypeTra.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderTypeTra.Text = "Type";
            this.browseColumnHeaderTypeTra.Width = 60;
            // 
            // browseColumnHeaderPvTtcTra
            // 
            this.browseColumnHeaderPvTtcTra.AutoGt = true;
            this.browseColumnHeaderPvTtcTra.ChampSQL = "-m.sens * t_pvttc_mvt";
            this.browseColumnHeaderPvTtcTra.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPvTtcTra.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderPvTtcTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPvTtcTra.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderPvTtcTra.FormatChamp = global::RepCommon.ColumnCasing.Prix;
            this.browseColumnHeaderPvTtcTra.IconPackImg = null;
            this.browseColumnHeaderPvTtcTra.ListView = this.browseTraNoFact;
            this.browseColumnHeaderPvTtcTra.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderPvTtcTra.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPvTtcTra.Text = "Prix TTC";
            this.browseColumnHeaderPvTtcTra.Width = 70;
            // 
            // browseColumnHeaderPvHtTra
            // 
            this.browseColumnHeaderPvHtTra.AutoGt = true;
            this.browseColumnHeaderPvHtTra.ChampSQL = "-m.sens * t_pvht_mvt";
            this.browseColumnHeaderPvHtTra.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPvHtTra.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderPvHtTra.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPvHtTra.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderPvHtTra.FormatChamp = global::RepCommon.ColumnCasing.Prix;
            this.browseColumnHeaderPvHtTra.IconPackImg = null;
            this.browseColumnHeaderPvHtTra.ListView = this.browseTraNoFact;
            this.browseColumnHeaderPvHtTra.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderPvHtTra.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPvHtTra.Text = "Prix HT";
            this.browseColumnHeaderPvHtTra.Width = 70;
            // 
            // browseColumnHeaderMagE
            // 
            this.browseColumnHeaderMagE.AutoGt = true;
            this.browseColumnHeaderMagE.ChampSQL = "mag.code_magasin, mag.nom, mag.ville, mag.t_nomsociete";
            this.browseColumnHeaderMagE.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMagE.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMagE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMagE.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMagE.IconPackImg = null;
            this.browseColumnHeaderMagE.ListView = this.browseTraNoFact;
            this.browseColumnHeaderMagE.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMagE.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMagE.Text = "Magasin émetteur";
            this.browseColumnHeaderMagE.Width = 110;
            // 
            // browseColumnHeaderLibelle
            // 
            this.browseColumnHeaderLibelle.AutoGt = true;
            this.browseColumnHeaderLibelle.ChampSQL = "e.libelle";
            this.browseColumnHeaderLibelle.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderLibelle.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderLibelle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderLibelle.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderLibelle.IconPackImg = null;
            this.browseColumnHeaderLibelle.ListView = this.browseTraNoFact;
            this.browseColumnHeaderLibelle.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderLibelle.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderLibelle.Text = "Libellé";
            this.browseColumnHeaderLibelle.Width = 90;
            // 
            // browseColumnHeaderTag
            // 
            this.browseColumnHeaderTag.AutoGt = true;
            this.browseColumnHeaderTag.ChampSQL = "m.tag";
            this.browseColumnHeaderTag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderTag.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderTag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderTag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderTag.IconPackImg = null;
            this.browseColumnHeaderTag.ListView = this.browseTraNoFact;
            this.browseColumnHeaderTag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderTag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderTag.Text = "Tag";
            this.browseColumnHeaderTag.Width = 80;
            // 
            // browseColumnHeaderCollection
            // 
            this.browseColumnHeaderCollection.AutoGt = true;
            this.browseColumnHeaderCollection.ChampSQL = "col.libelle";
            this.browseColumnHeaderCollection.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCollection.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCollection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCollection.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCollection.IconPackImg = null;
            this.browseColumnHeaderCollection.ListView = this.browseTraNoFact;
            this.browseColumnHeaderCollection.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCollection.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCollection.Text = "Collection";
            this.browseColumnHeaderCollection.Width = 60;
            // 
            // bFournisseur
            // 
            this.bFournisseur.AutoGt = true;
            this.bFournisseur.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bFournisseur.ColForeColor = System.Drawing.Color.Black;
            this.bFournisseur.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bFournisseur.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bFournisseur.IconPackImg = null;
            this.bFournisseur.ListView = this.browseTraNoFact;
            this.bFournisseur.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bFournisseur.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // browseColumnHeaderMagR
            // 
            this.browseColumnHeaderMagR.AutoGt = true;
            this.browseColumnHeaderMagR.ChampSQL = "magr.code_magasin, magr.nom, magr.ville, magr.t_nomsociete";
            this.browseColumnHeaderMagR.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMagR.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderMagR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMagR.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderMagR.IconPackImg = null;
            this.browseColumnHeaderMagR.ListView = this.browseTraNoFact;
            this.browseColumnHeaderMagR.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderMagR.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderMagR.Text = "Magasin récepteur";
            this.browseColumnHeaderMagR.Width = 110;
            // 
            // vLabel1
            // 
            this.vLabel1.Location = new System.Drawing.Point(2, 43);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(199, 21);
            this.vLabel1.TabIndex = 1;
            this.vLabel1.Text = "Sélectionnez le magasin à facturer";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avRechFileMembre
            // 
            this.avRechFileMembre.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileMembre.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileMembre.IgnoreRef = "";
            this.avRechFileMembre.Location = new System.Drawing.Point(190, 43);
            this.avRechFileMembre.Name = "avRechFileMembre";
            this.avRechFileMembre.Size = new System.Drawing.Size(176, 21);
            this.avRechFileMembre.TabIndex = 0;
            this.avRechFileMembre.TableToUse = global::AvTextBox.AvRechFile.table.magasin;
            this.avRechFileMembre.DataValidated += new System.EventHandler(this.avRechFileMembre_DataValidated);
            // 
            // vChoixBoutonMag
            // 
            this.vChoixBoutonMag.Dock = System.Windows.Forms.DockStyle.Top;
            this.vChoixBoutonMag.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vChoixBoutonMag.IconSize = 32;
            this.vChoixBoutonMag.ImageFromIconPack = null;
            this.vChoixBoutonMag.Location = new System.Drawing.Point(5, 0);
            this.vChoixBoutonMag.MultiLineLabel = true;
            this.vChoixBoutonMag.Name = "vChoixBoutonMag";
            this.vChoixBoutonMag.Size = new System.Drawing.Size(381, 38);
            this.vChoixBoutonMag.TabIndex = 8;
            this.vChoixBoutonMag.Text = "Magasin";
            this.vChoixBoutonMag.TitreInfo = "Magasin";
            this.vChoixBoutonMag.UseVisualStyleBackColor = true;
            // 
            // vChoixBoutonTra
            // 
            this.vChoixBoutonTra.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vChoixBoutonTra.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vChoixBoutonTra.IconSize = 32;
            this.vChoixBoutonTra.ImageFromIconPack = null;
            this.vChoixBoutonTra.Location = new System.Drawing.Point(0, 259);
            this.vChoixBoutonTra.MultiLineLabel = true;
            this.vChoixBoutonTra.Name = "vChoixBoutonTra";
            this.vChoixBoutonTra.Size = new System.Drawing.Size(386, 38);
            this.vChoixBoutonTra.TabIndex = 9;
            this.vChoixBoutonTra.Text = "Transferts (émissions de stock)";
            this.vChoixBoutonTra.TitreInfo = "Transferts (émissions de stock)";
            this.vChoixBoutonTra.UseVisualStyleBackColor = true;
            // 
            // vLabelPvHT
            // 
            this.vLabelPvHT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vLabelPvHT.AutoSize = true;
            this.vLabelPvHT.Location = new System.Drawing.Point(8, 517);
            this.vLabelPvHT.Name = "vLabelPvHT";
            this.vLabelPvHT.Size = new System.Drawing.Size(64, 13);
            this.vLabelPvHT.TabIndex = 10;
            this.vLabelPvHT.Text = "Total HT : 0";
            // 
            // vLabelTotTTC
            // 
            this.vLabelTotTTC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vLabelTotTTC.AutoSize = true;
            this.vLabelTotTTC.Location = new System.Drawing.Point(214, 517);
            this.vLabelTotTTC.Name = "vLabelTotTTC";
            this.vLabelTotTTC.Size = new System.Drawing.Size(70, 13);
            this.vLabelTotTTC.TabIndex = 11;
            this.vLabelTotTTC.Text = "Total TTC : 0";
            // 
            // panelFacture1
            // 
            this.panelFacture1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelFacture1.BackColor = System.Drawing.SystemColors.Control;
            this.panelFacture1.Location = new System.Drawing.Point(-2, 75);
            this.panelFacture1.Name = "panelFacture1";
            this.panelFacture1.Padding = new System.Windows.Forms.Padding(5, 0, 2, 0);
            this.panelFacture1.Size = new System.Drawing.Size(388, 189);
            this.panelFacture1.TabIndex = 12;
            this.panelFacture1.FactureEmetChanged += new System.EventHandler(this.panelFacture1_FactureEmetChanged);
            // 
            // PanelFacturationSociete
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelFacture1);
            this.Controls.Add(this.vLabelTotTTC);
            this.Controls.Add(this.vLabelPvHT);
            this.Controls.Add(this.browseTraNoFact);
            this.Controls.Add(this.vChoixBoutonTra);
            this.Controls.Add(this.vChoixBoutonMag);
            this.Controls.Add(this.avRechFileMembre);
            this.Controls.Add(this.vLabel1);
            this.Name = "PanelFacturationSociete";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 2, 0);
            this.Size = new System.Drawing.Size(388, 543);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private global::VegaControl.VLabel vLabel1;
        private global::AvTextBox.AvRechFile avRechFileMembre;
        private global::Browse.Browse browseTraNoFact;
        private global::Browse.BrowseColumnHeader browseColumnHeaderCodeTra;
        private global::Browse.BrowseColumnHeader browseColumnHeaderDateTra;
        private global::Browse.BrowseColumnHeader browseColumnHeaderTypeTra;
        private global::Browse.BrowseColumnHeader browseColumnHeaderPvTtcTra;
        private global::VegaControl.Block.VChoixBouton vChoixBoutonMag;
        private global::VegaControl.Block.VChoixBouton vChoixBoutonTra;
        private global::VegaControl.VLabel vLabelPvHT;
        private global::Browse.BrowseColumnHeader browseColumnHeaderPvHtTra;
        private global::VegaControl.VLabel vLabelTotTTC;
        private global::Browse.BrowseColumnHeader browseColumnHeaderMagE;
        private global::Browse.BrowseColumnHeader browseColumnHeaderMagR;
        private PanelFacture panelFacture1;
        private global::Browse.BrowseColumnHeader browseColumnHeaderLibelle;
        private global::Browse.BrowseColumnHeader browseColumnHeaderTag;
        private global::Browse.BrowseColumnHeader browseColumnHeaderCollection;
        private global::Browse.BrowseColumnHeader bFournisseur;
    }
}
