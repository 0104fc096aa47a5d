namespace Factures.Facturation
{
    partial class PanelInfosMembre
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
            this.vLabel1 = new VegaControl.VLabel();
            this.avRechFileMembre = new AvTextBox.AvRechFile();
            this.vChoixBoutonCli = new VegaControl.Block.VChoixBouton();
            this.vLabel2 = new VegaControl.VLabel();
            this.avComboBoxEnumTypeFact = new VegaControl.AvComboBoxEnum();
            this.labelVille = new System.Windows.Forms.Label();
            this.labelCodePostal = new System.Windows.Forms.Label();
            this.vTextBoxVille = new VegaControl.VTextBox();
            this.vTextBoxCodePostal = new VegaControl.VTextBox();
            this.labelAddrCli = new System.Windows.Forms.Label();
            this.avRechercheAddrCli = new AvTextBox.SAvRecherche();
            this.browseColumnHeaderLibAddr = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderAddr1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderAddr2 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderAddr3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCodePostal = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderVille = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderPays = new Browse.BrowseColumnHeader();
            this.labelPays = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelCli = new System.Windows.Forms.Label();
            this.avRechFilePays = new AvTextBox.AvRechFile();
            this.vTextBoxNomClient = new VegaControl.VTextBox();
            this.vTextBoxAddr3 = new VegaControl.VTextBox();
            this.vTextBoxAddr2 = new VegaControl.VTextBox();
            this.vTextBoxAddr1 = new VegaControl.VTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.vRaisonSociale = new VegaControl.VTextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.vTextBoxTVA = new VegaControl.VTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.vTextBoxSiret = new VegaControl.VTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.vTextBoxNAF = new VegaControl.VTextBox();
            this.SuspendLayout();
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.Location = new System.Drawing.Point(8, 82);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(87, 13);
            this.vLabel1.TabIndex = 3;
            this.vLabel1.Text = "Client à facturer  ";
            // 
            // avRechFileMembre
            // 
            this.avRechFileMembre.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileMembre.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileMembre.IgnoreRef = "";
            this.avRechFileMembre.Location = new System.Drawing.Point(156, 79);
            this.avRechFileMembre.MaxLength = 0;
            this.avRechFileMembre.Name = "avRechFileMembre";
            this.avRechFileMembre.Size = new System.Drawing.Size(215, 23);
            this.avRechFileMembre.TabIndex = 4;
            this.avRechFileMembre.TableToUse = AvTextBox.AvRechFile.table.membre;
            this.avRechFileMembre.ApresSelectionParBouton += new Templates.ManagingParent.SelectEventHandler(this.avRechFileMembre_ApresSelectionParBouton);
            this.avRechFileMembre.DataChanged += new System.EventHandler(this.avRechFileMembre_DataChanged);
            this.avRechFileMembre.DataValidated += new System.EventHandler(this.avRechFileMembre_DataValidated);
            // 
            // vChoixBoutonCli
            // 
            this.vChoixBoutonCli.Dock = System.Windows.Forms.DockStyle.Top;
            this.vChoixBoutonCli.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vChoixBoutonCli.IconSize = 32;
            this.vChoixBoutonCli.ImageFromIconPack = null;
            this.vChoixBoutonCli.Location = new System.Drawing.Point(5, 0);
            this.vChoixBoutonCli.MultiLineLabel = true;
            this.vChoixBoutonCli.Name = "vChoixBoutonCli";
            this.vChoixBoutonCli.Size = new System.Drawing.Size(381, 38);
            this.vChoixBoutonCli.TabIndex = 0;
            this.vChoixBoutonCli.Text = "Client";
            this.vChoixBoutonCli.TitreInfo = "Client";
            this.vChoixBoutonCli.UseVisualStyleBackColor = true;
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.Location = new System.Drawing.Point(8, 43);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(129, 13);
            this.vLabel2.TabIndex = 1;
            this.vLabel2.Text = "Type de ventes à facturer";
            // 
            // avComboBoxEnumTypeFact
            // 
            this.avComboBoxEnumTypeFact.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.avComboBoxEnumTypeFact.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumTypeFact.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumTypeFact.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumTypeFact.DropDownWidth = 119;
            this.avComboBoxEnumTypeFact.Enumeration = "Factures.Facturation.PanelInfosMembre+TypeFacturationMembre, Factures";
            this.avComboBoxEnumTypeFact.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumTypeFact.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumTypeFact.FormattingEnabled = true;
            this.avComboBoxEnumTypeFact.Location = new System.Drawing.Point(156, 43);
            this.avComboBoxEnumTypeFact.Name = "avComboBoxEnumTypeFact";
            this.avComboBoxEnumTypeFact.Size = new System.Drawing.Size(215, 21);
            this.avComboBoxEnumTypeFact.TabIndex = 2;
            this.avComboBoxEnumTypeFact.DataChanged += new System.EventHandler(this.avComboBoxEnumTypeFact_DataChanged);
            // 
            // labelVille
            // 
            this.labelVille.AutoSize = true;
            this.labelVille.Location = new System.Drawing.Point(8, 313);
            this.labelVille.Name = "labelVille";
            this.labelVille.Size = new System.Drawing.Size(26, 13);
            this.labelVille.TabIndex = 19;
            this.labelVille.Text = "Ville";
            // 
            // labelCodePostal
            // 
            this.labelCodePostal.AutoSize = true;
            this.labelCodePostal.Location = new System.Drawing.Point(8, 286);
            this.labelCodePostal.Name = "labelCodePostal";
            this.labelCodePostal.Size = new System.Drawing.Size(63, 13);
            this.labelCodePostal.TabIndex = 17;
            this.labelCodePostal.Text = "Code postal";
            // 
            // vTextBoxVille
            // 
            this.vTextBoxVille.ForceColor = false;
            this.vTextBoxVille.Location = new System.Drawing.Point(156, 308);
            this.vTextBoxVille.Name = "vTextBoxVille";
            this.vTextBoxVille.Size = new System.Drawing.Size(215, 20);
            this.vTextBoxVille.SupportTransparency = false;
            this.vTextBoxVille.TabIndex = 20;
            this.vTextBoxVille.TextInterieur = "";
            this.vTextBoxVille.TextChanged += new System.EventHandler(this.vTextBoxVille_TextChanged);
            // 
            // vTextBoxCodePostal
            // 
            this.vTextBoxCodePostal.ForceColor = false;
            this.vTextBoxCodePostal.Location = new System.Drawing.Point(156, 282);
            this.vTextBoxCodePostal.Name = "vTextBoxCodePostal";
            this.vTextBoxCodePostal.Size = new System.Drawing.Size(215, 20);
            this.vTextBoxCodePostal.SupportTransparency = false;
            this.vTextBoxCodePostal.TabIndex = 18;
            this.vTextBoxCodePostal.TextInterieur = "";
            this.vTextBoxCodePostal.TextChanged += new System.EventHandler(this.vTextBoxCodePostal_TextChanged);
            // 
            // labelAddrCli
            // 
            this.labelAddrCli.AutoSize = true;
            this.labelAddrCli.Location = new System.Drawing.Point(8, 111);
            this.labelAddrCli.Name = "labelAddrCli";
            this.labelAddrCli.Size = new System.Drawing.Size(88, 13);
            this.labelAddrCli.TabIndex = 5;
            this.labelAddrCli.Text = "Adresse du client";
            // 
            // avRechercheAddrCli
            // 
            this.avRechercheAddrCli.BackColor = System.Drawing.SystemColors.Control;
            this.avRechercheAddrCli.BaseModifier = "Clients.ManageAdresses, Clients";
            this.avRechercheAddrCli.Champ = "libelle";
            this.avRechercheAddrCli.Champs = "libelle";
            this.avRechercheAddrCli.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeaderLibAddr,
            this.browseColumnHeaderAddr1,
            this.browseColumnHeaderAddr2,
            this.browseColumnHeaderAddr3,
            this.browseColumnHeaderCodePostal,
            this.browseColumnHeaderVille,
            this.browseColumnHeaderPays});
            this.avRechercheAddrCli.Distinct = true;
            this.avRechercheAddrCli.FormSize = new System.Drawing.Size(0, 0);
            this.avRechercheAddrCli.GuidBrowse = "{4CF55685-5BDC-45FA-B134-DA50D2DA3C04}";
            this.avRechercheAddrCli.IgnoreRef = "";
            this.avRechercheAddrCli.Location = new System.Drawing.Point(156, 106);
            this.avRechercheAddrCli.MaxLength = 0;
            this.avRechercheAddrCli.Name = "avRechercheAddrCli";
            this.avRechercheAddrCli.PreActiveRechereche = false;
            this.avRechercheAddrCli.RefInterne = "no_adresses";
            this.avRechercheAddrCli.Size = new System.Drawing.Size(215, 23);
            this.avRechercheAddrCli.SqlChampDeReference = "no_adresses";
            this.avRechercheAddrCli.TabIndex = 6;
            this.avRechercheAddrCli.Table = "adresses";
            this.avRechercheAddrCli.Titre = "";
            this.avRechercheAddrCli.DataValidated += new System.EventHandler(this.avRechercheAddrCli_DataValidated);
            // 
            // browseColumnHeaderLibAddr
            // 
            this.browseColumnHeaderLibAddr.AutoGt = true;
            this.browseColumnHeaderLibAddr.ChampSQL = "libelle";
            this.browseColumnHeaderLibAddr.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderLibAddr.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderLibAddr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderLibAddr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderLibAddr.FormatChamp = RepCommon.ColumnCasing.Normal;
            this.browseColumnHeaderLibAddr.IconPackImg = null;
            this.browseColumnHeaderLibAddr.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderLibAddr.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderLibAddr.Text = "Libellé";
            this.browseColumnHeaderLibAddr.Width = 90;
            // 
            // browseColumnHeaderAddr1
            // 
            this.browseColumnHeaderAddr1.AutoGt = true;
            this.browseColumnHeaderAddr1.ChampSQL = "adresse1";
            this.browseColumnHeaderAddr1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderAddr1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderAddr1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderAddr1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderAddr1.FormatChamp = RepCommon.ColumnCasing.Normal;
            this.browseColumnHeaderAddr1.IconPackImg = null;
            this.browseColumnHeaderAddr1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderAddr1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderAddr1.Text = "Adresse 1";
            this.browseColumnHeaderAddr1.Width = 80;
            // 
            // browseColumnHeaderAddr2
            // 
            this.browseColumnHeaderAddr2.AutoGt = true;
            this.browseColumnHeaderAddr2.ChampSQL = "adresse2";
            this.browseColumnHeaderAddr2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderAddr2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderAddr2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderAddr2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderAddr2.FormatChamp = RepCommon.ColumnCasing.Normal;
            this.browseColumnHeaderAddr2.IconPackImg = null;
            this.browseColumnHeaderAddr2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderAddr2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderAddr2.Text = "Adresse 2";
            this.browseColumnHeaderAddr2.Width = 80;
            // 
            // browseColumnHeaderAddr3
            // 
            this.browseColumnHeaderAddr3.AutoGt = true;
            this.browseColumnHeaderAddr3.ChampSQL = "adresse3";
            this.browseColumnHeaderAddr3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderAddr3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderAddr3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderAddr3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderAddr3.FormatChamp = RepCommon.ColumnCasing.Normal;
            this.browseColumnHeaderAddr3.IconPackImg = null;
            this.browseColumnHeaderAddr3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderAddr3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderAddr3.Text = "Adresse 3";
            this.browseColumnHeaderAddr3.Width = 80;
            // 
            // browseColumnHeaderCodePostal
            // 
            this.browseColumnHeaderCodePostal.AutoGt = true;
            this.browseColumnHeaderCodePostal.ChampSQL = "code_postal";
            this.browseColumnHeaderCodePostal.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCodePostal.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCodePostal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCodePostal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCodePostal.FormatChamp = RepCommon.ColumnCasing.Normal;
            this.browseColumnHeaderCodePostal.IconPackImg = null;
            this.browseColumnHeaderCodePostal.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCodePostal.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderCodePostal.Text = "Code postal";
            this.browseColumnHeaderCodePostal.Width = 50;
            // 
            // browseColumnHeaderVille
            // 
            this.browseColumnHeaderVille.AutoGt = true;
            this.browseColumnHeaderVille.ChampSQL = "Ville";
            this.browseColumnHeaderVille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVille.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderVille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderVille.FormatChamp = RepCommon.ColumnCasing.Normal;
            this.browseColumnHeaderVille.IconPackImg = null;
            this.browseColumnHeaderVille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderVille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderVille.Text = "Ville";
            this.browseColumnHeaderVille.Width = 70;
            // 
            // browseColumnHeaderPays
            // 
            this.browseColumnHeaderPays.AutoGt = true;
            this.browseColumnHeaderPays.ChampSQL = "pays";
            this.browseColumnHeaderPays.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPays.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderPays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPays.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderPays.FormatChamp = RepCommon.ColumnCasing.Upper;
            this.browseColumnHeaderPays.IconPackImg = null;
            this.browseColumnHeaderPays.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderPays.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderPays.Text = "Pays";
            this.browseColumnHeaderPays.Width = 50;
            // 
            // labelPays
            // 
            this.labelPays.AutoSize = true;
            this.labelPays.Location = new System.Drawing.Point(8, 339);
            this.labelPays.Name = "labelPays";
            this.labelPays.Size = new System.Drawing.Size(30, 13);
            this.labelPays.TabIndex = 21;
            this.labelPays.Text = "Pays";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 260);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(54, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Adresse 3";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 234);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(54, 13);
            this.label3.TabIndex = 13;
            this.label3.Text = "Adresse 2";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 208);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(54, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "Adresse 1";
            // 
            // labelCli
            // 
            this.labelCli.AutoSize = true;
            this.labelCli.Location = new System.Drawing.Point(8, 155);
            this.labelCli.Name = "labelCli";
            this.labelCli.Size = new System.Drawing.Size(33, 13);
            this.labelCli.TabIndex = 7;
            this.labelCli.Text = "Client";
            // 
            // avRechFilePays
            // 
            this.avRechFilePays.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFilePays.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFilePays.IgnoreRef = "";
            this.avRechFilePays.Location = new System.Drawing.Point(156, 334);
            this.avRechFilePays.MaxLength = 0;
            this.avRechFilePays.Name = "avRechFilePays";
            this.avRechFilePays.Size = new System.Drawing.Size(215, 23);
            this.avRechFilePays.TabIndex = 22;
            this.avRechFilePays.TableToUse = AvTextBox.AvRechFile.table.pays;
            this.avRechFilePays.DataValidated += new System.EventHandler(this.avRechFilePays_DataValidated);
            // 
            // vTextBoxNomClient
            // 
            this.vTextBoxNomClient.ForceColor = false;
            this.vTextBoxNomClient.Location = new System.Drawing.Point(156, 152);
            this.vTextBoxNomClient.Name = "vTextBoxNomClient";
            this.vTextBoxNomClient.Size = new System.Drawing.Size(215, 20);
            this.vTextBoxNomClient.SupportTransparency = false;
            this.vTextBoxNomClient.TabIndex = 8;
            this.vTextBoxNomClient.TextInterieur = "";
            this.vTextBoxNomClient.TextChanged += new System.EventHandler(this.vTextBoxNomClient_TextChanged);
            // 
            // vTextBoxAddr3
            // 
            this.vTextBoxAddr3.ForceColor = false;
            this.vTextBoxAddr3.Location = new System.Drawing.Point(156, 256);
            this.vTextBoxAddr3.Name = "vTextBoxAddr3";
            this.vTextBoxAddr3.Size = new System.Drawing.Size(215, 20);
            this.vTextBoxAddr3.SupportTransparency = false;
            this.vTextBoxAddr3.TabIndex = 16;
            this.vTextBoxAddr3.TextInterieur = "Complément d’adresse";
            this.vTextBoxAddr3.TextChanged += new System.EventHandler(this.vTextBoxAddr3_TextChanged);
            // 
            // vTextBoxAddr2
            // 
            this.vTextBoxAddr2.ForceColor = false;
            this.vTextBoxAddr2.Location = new System.Drawing.Point(156, 230);
            this.vTextBoxAddr2.Name = "vTextBoxAddr2";
            this.vTextBoxAddr2.Size = new System.Drawing.Size(215, 20);
            this.vTextBoxAddr2.SupportTransparency = false;
            this.vTextBoxAddr2.TabIndex = 14;
            this.vTextBoxAddr2.TextInterieur = "Complément d’adresse";
            this.vTextBoxAddr2.TextChanged += new System.EventHandler(this.vTextBoxAddr2_TextChanged);
            // 
            // vTextBoxAddr1
            // 
            this.vTextBoxAddr1.ForceColor = false;
            this.vTextBoxAddr1.Location = new System.Drawing.Point(156, 204);
            this.vTextBoxAddr1.Name = "vTextBoxAddr1";
            this.vTextBoxAddr1.Size = new System.Drawing.Size(215, 20);
            this.vTextBoxAddr1.SupportTransparency = false;
            this.vTextBoxAddr1.TabIndex = 12;
            this.vTextBoxAddr1.TextInterieur = "N° et rue";
            this.vTextBoxAddr1.TextChanged += new System.EventHandler(this.vTextBoxAddr1_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 181);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(78, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Raison Sociale";
            // 
            // vRaisonSociale
            // 
            this.vRaisonSociale.ForceColor = false;
            this.vRaisonSociale.Location = new System.Drawing.Point(156, 178);
            this.vRaisonSociale.Name = "vRaisonSociale";
            this.vRaisonSociale.Size = new System.Drawing.Size(215, 20);
            this.vRaisonSociale.SupportTransparency = false;
            this.vRaisonSociale.TabIndex = 10;
            this.vRaisonSociale.TextInterieur = "Société";
            this.vRaisonSociale.TextChanged += new System.EventHandler(this.vRaisonSociale_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 420);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(58, 13);
            this.label7.TabIndex = 27;
            this.label7.Text = "TVA Intra :";
            // 
            // vTextBoxTVA
            // 
            this.vTextBoxTVA.ForceColor = false;
            this.vTextBoxTVA.Location = new System.Drawing.Point(156, 417);
            this.vTextBoxTVA.Name = "vTextBoxTVA";
            this.vTextBoxTVA.Size = new System.Drawing.Size(215, 20);
            this.vTextBoxTVA.SupportTransparency = false;
            this.vTextBoxTVA.TabIndex = 28;
            this.vTextBoxTVA.TextInterieur = "";
            this.vTextBoxTVA.TextChanged += new System.EventHandler(this.vTextBoxTVA_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 393);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(39, 13);
            this.label6.TabIndex = 25;
            this.label6.Text = "SIRET";
            // 
            // vTextBoxSiret
            // 
            this.vTextBoxSiret.ForceColor = false;
            this.vTextBoxSiret.Location = new System.Drawing.Point(156, 390);
            this.vTextBoxSiret.Name = "vTextBoxSiret";
            this.vTextBoxSiret.Size = new System.Drawing.Size(215, 20);
            this.vTextBoxSiret.SupportTransparency = false;
            this.vTextBoxSiret.TabIndex = 26;
            this.vTextBoxSiret.TextInterieur = "";
            this.vTextBoxSiret.TextChanged += new System.EventHandler(this.vTextBoxSiret_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 364);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(89, 13);
            this.label5.TabIndex = 23;
            this.label5.Text = "Code &NAF (APE):";
            // 
            // vTextBoxNAF
            // 
            this.vTextBoxNAF.ForceColor = false;
            this.vTextBoxNAF.Location = new System.Drawing.Point(156, 361);
            this.vTextBoxNAF.Name = "vTextBoxNAF";
            this.vTextBoxNAF.Size = new System.Drawing.Size(215, 20);
            this.vTextBoxNAF.SupportTransparency = false;
            this.vTextBoxNAF.TabIndex = 24;
            this.vTextBoxNAF.TextInterieur = "";
            this.vTextBoxNAF.TextChanged += new System.EventHandler(this.vTextBoxNAF_TextChanged);
            // 
            // PanelInfosMembre
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label7);
            this.Controls.Add(this.vTextBoxTVA);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.vTextBoxSiret);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.vTextBoxNAF);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.vRaisonSociale);
            this.Controls.Add(this.labelVille);
            this.Controls.Add(this.labelCodePostal);
            this.Controls.Add(this.vTextBoxVille);
            this.Controls.Add(this.vTextBoxCodePostal);
            this.Controls.Add(this.labelAddrCli);
            this.Controls.Add(this.avRechercheAddrCli);
            this.Controls.Add(this.labelPays);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelCli);
            this.Controls.Add(this.avRechFilePays);
            this.Controls.Add(this.vTextBoxNomClient);
            this.Controls.Add(this.vTextBoxAddr3);
            this.Controls.Add(this.vTextBoxAddr2);
            this.Controls.Add(this.vTextBoxAddr1);
            this.Controls.Add(this.avComboBoxEnumTypeFact);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vChoixBoutonCli);
            this.Controls.Add(this.avRechFileMembre);
            this.Controls.Add(this.vLabel1);
            this.Name = "PanelInfosMembre";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 2, 0);
            this.Size = new System.Drawing.Size(388, 449);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private VegaControl.VLabel vLabel1;
        private AvTextBox.AvRechFile avRechFileMembre;
        private VegaControl.Block.VChoixBouton vChoixBoutonCli;
        private VegaControl.VLabel vLabel2;
        private VegaControl.AvComboBoxEnum avComboBoxEnumTypeFact;
        private System.Windows.Forms.Label labelVille;
        private System.Windows.Forms.Label labelCodePostal;
        private VegaControl.VTextBox vTextBoxVille;
        private VegaControl.VTextBox vTextBoxCodePostal;
        private System.Windows.Forms.Label labelAddrCli;
        private AvTextBox.SAvRecherche avRechercheAddrCli;
        private System.Windows.Forms.Label labelPays;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelCli;
        private AvTextBox.AvRechFile avRechFilePays;
        private VegaControl.VTextBox vTextBoxNomClient;
        private VegaControl.VTextBox vTextBoxAddr3;
        private VegaControl.VTextBox vTextBoxAddr2;
        private VegaControl.VTextBox vTextBoxAddr1;
        private Browse.BrowseColumnHeader browseColumnHeaderLibAddr;
        private Browse.BrowseColumnHeader browseColumnHeaderAddr1;
        private Browse.BrowseColumnHeader browseColumnHeaderAddr2;
        private Browse.BrowseColumnHeader browseColumnHeaderAddr3;
        private Browse.BrowseColumnHeader browseColumnHeaderCodePostal;
        private Browse.BrowseColumnHeader browseColumnHeaderVille;
        private Browse.BrowseColumnHeader browseColumnHeaderPays;
        private System.Windows.Forms.Label label1;
        private VegaControl.VTextBox vRaisonSociale;
        private System.Windows.Forms.Label label7;
        private VegaControl.VTextBox vTextBoxTVA;
        private System.Windows.Forms.Label label6;
        private VegaControl.VTextBox vTextBoxSiret;
        private System.Windows.Forms.Label label5;
        private VegaControl.VTextBox vTextBoxNAF;
    }
}
