namespace BaseSetup
{
    partial class ParamSocietesModif
    {
        private VegaControl.VGroupBox vGroupMain;
        private VegaControl.VGroupBox vGroupBox2;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxSiret;
        private VegaControl.VLabel vLabel5;
        private VegaControl.VLabel vLabel6;
        private VegaControl.VGroupBox vGroupBox3;
        private VegaControl.VLabel vLabel8;
        private VegaControl.VLabel vLabel9;
        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader2;
        private VegaControl.VLabel vLabelPays;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxVille;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxCP;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxAdr3;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxAdr2;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxAdr1;
        private VegaControl.VLabel vLabelVille;
        private VegaControl.VLabel vLabelCP;
        private VegaControl.VLabel vLabelAdresse;
        private LienSGBDM.UIs.SchemaTextBox vTextBoxRaisonSociale;
        private VegaControl.VLabel vLabelEnseigne;
        private AvForm.AvDate avDateFinEx;
        private AvTextBox.AvPhone avPhoneFax;
        private AvTextBox.AvPhone avPhoneTel;
        private VegaControl.VLabel vLabel1;
        private LienSGBDM.UIs.SchemaTextBox schemaTextOrdre;
        private AvControl.VBVerrouNext vbVerrou1;
        private AvTextBox.AvRechFile avPays1;
        private SqlPhotosCollection.Diaporama diaporama1;
        private VegaControl.VGroupBox vGroupBox1;
        private VegaControl.VLabel vLabel3;
        private VegaControl.VLabel vLabel2;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxSiteInternet;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxEmail;
        private VegaControl.VLabel vLabel7;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxNAF;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxTVAIntra;
        private VegaControl.VLabel vLabelTVA;
        private VegaControl.VLabel vLabel10;
        private LienSGBDM.UIs.SchemaTextBox schemaTextBoxLibPaiement;
        private VegaControl.VLabel vLabel4;
        private LienSGBDM.UIs.SchemaTextBox schemaTextFacture;
        private VegaControl.VLabel vLabel15;
        private VegaControl.VLabel vLabel14;
        private VegaControl.VLabel vLabel13;
        private VegaControl.VLabel vLabel12;
        private LienSGBDM.UIs.SchemaTextBox schrm;
        private LienSGBDM.UIs.SchemaTextBox schvilledugreffe;
        private LienSGBDM.UIs.SchemaTextBox schrcs;
        private LienSGBDM.UIs.SchemaTextBox schcapitalsocial;
        private LienSGBDM.UIs.SchemaTextBox schformejuridique;
        private VegaControl.VLabel vLabel11;

        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vGroupMain = new VegaControl.VGroupBox();
            this.avPays1 = new AvTextBox.AvRechFile();
            this.vLabelPays = new VegaControl.VLabel();
            this.vTextBoxVille = new LienSGBDM.UIs.SchemaTextBox();
            this.vTextBoxCP = new LienSGBDM.UIs.SchemaTextBox();
            this.vTextBoxAdr3 = new LienSGBDM.UIs.SchemaTextBox();
            this.vTextBoxAdr2 = new LienSGBDM.UIs.SchemaTextBox();
            this.vTextBoxAdr1 = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelVille = new VegaControl.VLabel();
            this.vLabelCP = new VegaControl.VLabel();
            this.vLabelAdresse = new VegaControl.VLabel();
            this.vTextBoxRaisonSociale = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelEnseigne = new VegaControl.VLabel();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.vGroupBox2 = new VegaControl.VGroupBox();
            this.vLabel10 = new VegaControl.VLabel();
            this.schemaTextBoxLibPaiement = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel7 = new VegaControl.VLabel();
            this.schemaTextBoxNAF = new LienSGBDM.UIs.SchemaTextBox();
            this.vbVerrou1 = new AvControl.VBVerrouNext();
            this.schemaTextOrdre = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel1 = new VegaControl.VLabel();
            this.avDateFinEx = new AvForm.AvDate();
            this.vLabel6 = new VegaControl.VLabel();
            this.schemaTextBoxTVAIntra = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelTVA = new VegaControl.VLabel();
            this.vTextBoxSiret = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel5 = new VegaControl.VLabel();
            this.diaporama1 = new SqlPhotosCollection.Diaporama();
            this.vGroupBox1 = new VegaControl.VGroupBox();
            this.vGroupBox3 = new VegaControl.VGroupBox();
            this.vLabel15 = new VegaControl.VLabel();
            this.vLabel14 = new VegaControl.VLabel();
            this.vLabel13 = new VegaControl.VLabel();
            this.vLabel12 = new VegaControl.VLabel();
            this.schrm = new LienSGBDM.UIs.SchemaTextBox();
            this.schvilledugreffe = new LienSGBDM.UIs.SchemaTextBox();
            this.schrcs = new LienSGBDM.UIs.SchemaTextBox();
            this.schcapitalsocial = new LienSGBDM.UIs.SchemaTextBox();
            this.schformejuridique = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel11 = new VegaControl.VLabel();
            this.vLabel4 = new VegaControl.VLabel();
            this.schemaTextFacture = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabel3 = new VegaControl.VLabel();
            this.vLabel2 = new VegaControl.VLabel();
            this.schemaTextBoxSiteInternet = new LienSGBDM.UIs.SchemaTextBox();
            this.avPhoneFax = new AvTextBox.AvPhone();
            this.schemaTextBoxEmail = new LienSGBDM.UIs.SchemaTextBox();
            this.avPhoneTel = new AvTextBox.AvPhone();
            this.vLabel9 = new VegaControl.VLabel();
            this.vLabel8 = new VegaControl.VLabel();
            this.vGroupMain.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.vGroupBox3.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupMain
            // 
            this.vGroupMain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupMain.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupMain.Controls.Add(this.avPays1);
            this.vGroupMain.Controls.Add(this.vLabelPays);
            this.vGroupMain.Controls.Add(this.vTextBoxVille);
            this.vGroupMain.Controls.Add(this.vTextBoxCP);
            this.vGroupMain.Controls.Add(this.vTextBoxAdr3);
            this.vGroupMain.Controls.Add(this.vTextBoxAdr2);
            this.vGroupMain.Controls.Add(this.vTextBoxAdr1);
            this.vGroupMain.Controls.Add(this.vLabelVille);
            this.vGroupMain.Controls.Add(this.vLabelCP);
            this.vGroupMain.Controls.Add(this.vLabelAdresse);
            this.vGroupMain.Controls.Add(this.vTextBoxRaisonSociale);
            this.vGroupMain.Controls.Add(this.vLabelEnseigne);
            this.vGroupMain.Location = new System.Drawing.Point(337, 6);
            this.vGroupMain.Name = "vGroupMain";
            this.vGroupMain.Size = new System.Drawing.Size(370, 186);
            this.vGroupMain.TabIndex = 1;
            this.vGroupMain.TabStop = false;
            this.vGroupMain.Text = "Coordonnées de la société";
            // 
            // avPays1
            // 
            this.avPays1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avPays1.BackColor = System.Drawing.SystemColors.Control;
            this.avPays1.FormSize = new System.Drawing.Size(0, 0);
            this.avPays1.IgnoreRef = "";
            this.avPays1.Location = new System.Drawing.Point(88, 158);
            this.avPays1.MaxLength = 0;
            this.avPays1.Name = "avPays1";
            this.avPays1.Size = new System.Drawing.Size(274, 20);
            this.avPays1.TabIndex = 10;
            this.avPays1.TableToUse = AvTextBox.AvRechFile.table.pays;
            this.vToolTip.SetToolTip(this.avPays1, "Pays dont lequel dépend cette société");
            // 
            // vLabelPays
            // 
            this.vLabelPays.AutoSize = true;
            this.vLabelPays.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelPays.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelPays.Location = new System.Drawing.Point(6, 163);
            this.vLabelPays.Name = "vLabelPays";
            this.vLabelPays.Size = new System.Drawing.Size(30, 13);
            this.vLabelPays.TabIndex = 45;
            this.vLabelPays.Text = "Pa&ys";
            this.vLabelPays.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vTextBoxVille
            // 
            this.vTextBoxVille.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.MAJPremLettres;
            this.vTextBoxVille.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxVille.Champs = "ville";
            this.vTextBoxVille.FileSchema = this.TableSchema;
            this.vTextBoxVille.ForceColor = false;
            this.vTextBoxVille.Location = new System.Drawing.Point(216, 132);
            this.vTextBoxVille.Name = "vTextBoxVille";
            this.vTextBoxVille.Size = new System.Drawing.Size(146, 20);
            this.vTextBoxVille.SupportTransparency = false;
            this.vTextBoxVille.TabIndex = 9;
            this.vTextBoxVille.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxVille, "Ville de la société");
            // 
            // vTextBoxCP
            // 
            this.vTextBoxCP.Champs = "code_postal";
            this.vTextBoxCP.FileSchema = this.TableSchema;
            this.vTextBoxCP.ForceColor = false;
            this.vTextBoxCP.Location = new System.Drawing.Point(88, 132);
            this.vTextBoxCP.Name = "vTextBoxCP";
            this.vTextBoxCP.Size = new System.Drawing.Size(72, 20);
            this.vTextBoxCP.SupportTransparency = false;
            this.vTextBoxCP.TabIndex = 7;
            this.vTextBoxCP.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxCP, "Code postal de la société");
            // 
            // vTextBoxAdr3
            // 
            this.vTextBoxAdr3.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.NORMAL;
            this.vTextBoxAdr3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr3.Champs = "adresse3";
            this.vTextBoxAdr3.FileSchema = this.TableSchema;
            this.vTextBoxAdr3.ForceColor = false;
            this.vTextBoxAdr3.Location = new System.Drawing.Point(88, 106);
            this.vTextBoxAdr3.Name = "vTextBoxAdr3";
            this.vTextBoxAdr3.Size = new System.Drawing.Size(274, 20);
            this.vTextBoxAdr3.SupportTransparency = false;
            this.vTextBoxAdr3.TabIndex = 5;
            this.vTextBoxAdr3.TextInterieur = "Complément d’adresse";
            this.vToolTip.SetToolTip(this.vTextBoxAdr3, "Adresse complémentaire");
            // 
            // vTextBoxAdr2
            // 
            this.vTextBoxAdr2.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.NORMAL;
            this.vTextBoxAdr2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr2.Champs = "adresse2";
            this.vTextBoxAdr2.FileSchema = this.TableSchema;
            this.vTextBoxAdr2.ForceColor = false;
            this.vTextBoxAdr2.Location = new System.Drawing.Point(88, 82);
            this.vTextBoxAdr2.Name = "vTextBoxAdr2";
            this.vTextBoxAdr2.Size = new System.Drawing.Size(274, 20);
            this.vTextBoxAdr2.SupportTransparency = false;
            this.vTextBoxAdr2.TabIndex = 4;
            this.vTextBoxAdr2.TextInterieur = "Complément d’adresse";
            this.vToolTip.SetToolTip(this.vTextBoxAdr2, "Adresse complémentaire");
            // 
            // vTextBoxAdr1
            // 
            this.vTextBoxAdr1.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.NORMAL;
            this.vTextBoxAdr1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr1.Champs = "adresse1";
            this.vTextBoxAdr1.FileSchema = this.TableSchema;
            this.vTextBoxAdr1.ForceColor = false;
            this.vTextBoxAdr1.Location = new System.Drawing.Point(88, 58);
            this.vTextBoxAdr1.Name = "vTextBoxAdr1";
            this.vTextBoxAdr1.Size = new System.Drawing.Size(274, 20);
            this.vTextBoxAdr1.SupportTransparency = false;
            this.vTextBoxAdr1.TabIndex = 3;
            this.vTextBoxAdr1.TextInterieur = " N° et rue";
            this.vToolTip.SetToolTip(this.vTextBoxAdr1, "Numéro et la rue");
            // 
            // vLabelVille
            // 
            this.vLabelVille.AutoSize = true;
            this.vLabelVille.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelVille.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelVille.Location = new System.Drawing.Point(184, 135);
            this.vLabelVille.Name = "vLabelVille";
            this.vLabelVille.Size = new System.Drawing.Size(26, 13);
            this.vLabelVille.TabIndex = 8;
            this.vLabelVille.Text = "Vi&lle";
            this.vLabelVille.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelCP
            // 
            this.vLabelCP.AutoSize = true;
            this.vLabelCP.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCP.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCP.Location = new System.Drawing.Point(6, 135);
            this.vLabelCP.Name = "vLabelCP";
            this.vLabelCP.Size = new System.Drawing.Size(63, 13);
            this.vLabelCP.TabIndex = 6;
            this.vLabelCP.Text = "&Code postal";
            this.vLabelCP.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelAdresse
            // 
            this.vLabelAdresse.AutoSize = true;
            this.vLabelAdresse.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelAdresse.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelAdresse.Location = new System.Drawing.Point(6, 61);
            this.vLabelAdresse.Name = "vLabelAdresse";
            this.vLabelAdresse.Size = new System.Drawing.Size(45, 13);
            this.vLabelAdresse.TabIndex = 2;
            this.vLabelAdresse.Text = "A&dresse";
            this.vLabelAdresse.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vTextBoxRaisonSociale
            // 
            this.vTextBoxRaisonSociale.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.MAJPremLettres;
            this.vTextBoxRaisonSociale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxRaisonSociale.Champs = "nom";
            this.vTextBoxRaisonSociale.FileSchema = this.TableSchema;
            this.vTextBoxRaisonSociale.ForceColor = false;
            this.vTextBoxRaisonSociale.Location = new System.Drawing.Point(9, 35);
            this.vTextBoxRaisonSociale.Name = "vTextBoxRaisonSociale";
            this.vTextBoxRaisonSociale.Size = new System.Drawing.Size(353, 20);
            this.vTextBoxRaisonSociale.SupportTransparency = false;
            this.vTextBoxRaisonSociale.TabIndex = 1;
            this.vTextBoxRaisonSociale.TextInterieur = "Raison sociale";
            this.vToolTip.SetToolTip(this.vTextBoxRaisonSociale, "Nom de la société");
            // 
            // vLabelEnseigne
            // 
            this.vLabelEnseigne.AutoSize = true;
            this.vLabelEnseigne.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelEnseigne.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelEnseigne.Location = new System.Drawing.Point(6, 17);
            this.vLabelEnseigne.Name = "vLabelEnseigne";
            this.vLabelEnseigne.Size = new System.Drawing.Size(76, 13);
            this.vLabelEnseigne.TabIndex = 0;
            this.vLabelEnseigne.Text = "&Raison sociale";
            this.vLabelEnseigne.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.AutoGt = true;
            this.browseColumnHeader1.ChampSQL = "pays";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ImageIndex = 1;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Nom";
            this.browseColumnHeader1.Width = 60;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.AutoGt = true;
            this.browseColumnHeader2.ChampSQL = "province";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ImageIndex = 1;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.Text = "Province";
            this.browseColumnHeader2.Width = 50;
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.vLabel10);
            this.vGroupBox2.Controls.Add(this.schemaTextBoxLibPaiement);
            this.vGroupBox2.Controls.Add(this.vLabel7);
            this.vGroupBox2.Controls.Add(this.schemaTextBoxNAF);
            this.vGroupBox2.Controls.Add(this.vbVerrou1);
            this.vGroupBox2.Controls.Add(this.schemaTextOrdre);
            this.vGroupBox2.Controls.Add(this.vLabel1);
            this.vGroupBox2.Controls.Add(this.avDateFinEx);
            this.vGroupBox2.Controls.Add(this.vLabel6);
            this.vGroupBox2.Location = new System.Drawing.Point(337, 198);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(370, 358);
            this.vGroupBox2.TabIndex = 3;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Informations complémentaires";
            // 
            // vLabel10
            // 
            this.vLabel10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel10.AutoSize = true;
            this.vLabel10.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel10.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel10.Location = new System.Drawing.Point(7, 88);
            this.vLabel10.Name = "vLabel10";
            this.vLabel10.Size = new System.Drawing.Size(105, 13);
            this.vLabel10.TabIndex = 16;
            this.vLabel10.Text = "Libellé de facturation";
            // 
            // schemaTextBoxLibPaiement
            // 
            this.schemaTextBoxLibPaiement.AcceptsReturn = true;
            this.schemaTextBoxLibPaiement.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaTextBoxLibPaiement.Champs = "fact_lib";
            this.schemaTextBoxLibPaiement.FileSchema = this.TableSchema;
            this.schemaTextBoxLibPaiement.ForceColor = false;
            this.schemaTextBoxLibPaiement.ForeColor = System.Drawing.SystemColors.WindowText;
            this.schemaTextBoxLibPaiement.Location = new System.Drawing.Point(10, 104);
            this.schemaTextBoxLibPaiement.Multiline = true;
            this.schemaTextBoxLibPaiement.Name = "schemaTextBoxLibPaiement";
            this.schemaTextBoxLibPaiement.Size = new System.Drawing.Size(352, 245);
            this.schemaTextBoxLibPaiement.SupportTransparency = false;
            this.schemaTextBoxLibPaiement.TabIndex = 17;
            this.schemaTextBoxLibPaiement.TextInterieur = "";
            // 
            // vLabel7
            // 
            this.vLabel7.AutoSize = true;
            this.vLabel7.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel7.Location = new System.Drawing.Point(7, 23);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new System.Drawing.Size(86, 13);
            this.vLabel7.TabIndex = 6;
            this.vLabel7.Text = "Code NAF (APE)";
            this.vLabel7.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // schemaTextBoxNAF
            // 
            this.schemaTextBoxNAF.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.MAJTotale;
            this.schemaTextBoxNAF.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaTextBoxNAF.Champs = "code_naf";
            this.schemaTextBoxNAF.FileSchema = this.TableSchema;
            this.schemaTextBoxNAF.ForceColor = false;
            this.schemaTextBoxNAF.Location = new System.Drawing.Point(100, 19);
            this.schemaTextBoxNAF.Name = "schemaTextBoxNAF";
            this.schemaTextBoxNAF.Size = new System.Drawing.Size(264, 20);
            this.schemaTextBoxNAF.SupportTransparency = false;
            this.schemaTextBoxNAF.TabIndex = 7;
            this.schemaTextBoxNAF.TextInterieur = "";
            this.vToolTip.SetToolTip(this.schemaTextBoxNAF, "Code NAF");
            // 
            // vbVerrou1
            // 
            this.vbVerrou1.Appearance = System.Windows.Forms.Appearance.Button;
            this.vbVerrou1.BackColor = System.Drawing.SystemColors.Control;
            this.vbVerrou1.ControlVerrouille = this.schemaTextOrdre;
            this.vbVerrou1.Droit = IOLicence.CSTRights.modifier_ordre_facture;
            this.vbVerrou1.FlatAppearance.BorderSize = 0;
            this.vbVerrou1.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.vbVerrou1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.vbVerrou1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.vbVerrou1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.vbVerrou1.ImageFromIconPack = null;
            this.vbVerrou1.ImageIndex = 0;
            this.vbVerrou1.Location = new System.Drawing.Point(341, 61);
            this.vbVerrou1.Name = "vbVerrou1";
            this.vbVerrou1.Question = IOLicence.CSTRights.modification_ordre_facture;
            this.vbVerrou1.Size = new System.Drawing.Size(21, 20);
            this.vbVerrou1.TabIndex = 12;
            this.vbVerrou1.TabStop = false;
            this.vbVerrou1.UseVisualStyleBackColor = true;
            // 
            // schemaTextOrdre
            // 
            this.schemaTextOrdre.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.NORMAL;
            this.schemaTextOrdre.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaTextOrdre.Champs = "ordrecheque";
            this.schemaTextOrdre.FileSchema = this.TableSchema;
            this.schemaTextOrdre.ForceColor = false;
            this.schemaTextOrdre.Location = new System.Drawing.Point(100, 61);
            this.schemaTextOrdre.Name = "schemaTextOrdre";
            this.schemaTextOrdre.Size = new System.Drawing.Size(237, 20);
            this.schemaTextOrdre.SupportTransparency = false;
            this.schemaTextOrdre.TabIndex = 11;
            this.schemaTextOrdre.TextInterieur = "";
            this.vToolTip.SetToolTip(this.schemaTextOrdre, "Ordre des chèques");
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(100, 45);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(103, 13);
            this.vLabel1.TabIndex = 10;
            this.vLabel1.Text = "&Ordre des chèques :";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // avDateFinEx
            // 
            this.avDateFinEx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avDateFinEx.BackColor = System.Drawing.SystemColors.Control;
            this.avDateFinEx.DateMin = null;
            this.avDateFinEx.FormatDate = "dd/MM";
            this.avDateFinEx.Location = new System.Drawing.Point(10, 60);
            this.avDateFinEx.Name = "avDateFinEx";
            this.avDateFinEx.Size = new System.Drawing.Size(84, 21);
            this.avDateFinEx.TabIndex = 9;
            this.vToolTip.SetToolTip(this.avDateFinEx, "Date de fin de l\'exercice courant de cette société");
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(6, 41);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(88, 21);
            this.vLabel6.TabIndex = 8;
            this.vLabel6.Text = "&Fin d\'exercice : ";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // schemaTextBoxTVAIntra
            // 
            this.schemaTextBoxTVAIntra.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.MAJTotale;
            this.schemaTextBoxTVAIntra.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaTextBoxTVAIntra.Champs = "tva_intra";
            this.schemaTextBoxTVAIntra.FileSchema = this.TableSchema;
            this.schemaTextBoxTVAIntra.ForceColor = false;
            this.schemaTextBoxTVAIntra.Location = new System.Drawing.Point(182, 149);
            this.schemaTextBoxTVAIntra.Name = "schemaTextBoxTVAIntra";
            this.schemaTextBoxTVAIntra.Size = new System.Drawing.Size(143, 20);
            this.schemaTextBoxTVAIntra.SupportTransparency = false;
            this.schemaTextBoxTVAIntra.TabIndex = 11;
            this.schemaTextBoxTVAIntra.TextInterieur = "";
            // 
            // vLabelTVA
            // 
            this.vLabelTVA.AutoSize = true;
            this.vLabelTVA.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTVA.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTVA.Location = new System.Drawing.Point(8, 152);
            this.vLabelTVA.Name = "vLabelTVA";
            this.vLabelTVA.Size = new System.Drawing.Size(164, 13);
            this.vLabelTVA.TabIndex = 10;
            this.vLabelTVA.Text = "Numéro TVA Intracommunautaire";
            this.vLabelTVA.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vTextBoxSiret
            // 
            this.vTextBoxSiret.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.MAJTotale;
            this.vTextBoxSiret.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxSiret.Champs = "siret";
            this.vTextBoxSiret.FileSchema = this.TableSchema;
            this.vTextBoxSiret.ForceColor = false;
            this.vTextBoxSiret.Location = new System.Drawing.Point(182, 122);
            this.vTextBoxSiret.Name = "vTextBoxSiret";
            this.vTextBoxSiret.Size = new System.Drawing.Size(143, 20);
            this.vTextBoxSiret.SupportTransparency = false;
            this.vTextBoxSiret.TabIndex = 9;
            this.vTextBoxSiret.TextInterieur = "";
            this.vToolTip.SetToolTip(this.vTextBoxSiret, "SIRET de la société");
            // 
            // vLabel5
            // 
            this.vLabel5.AutoSize = true;
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(8, 125);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(39, 13);
            this.vLabel5.TabIndex = 8;
            this.vLabel5.Text = "SI&RET";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // diaporama1
            // 
            this.diaporama1.AllowDrop = true;
            this.diaporama1.BackColor = System.Drawing.SystemColors.Window;
            this.diaporama1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.diaporama1.Location = new System.Drawing.Point(6, 19);
            this.diaporama1.Modifiable = SqlPhotosCollection.DiaporamaModifiableState.CreationFromExplorerAndWebAccess;
            this.diaporama1.Name = "diaporama1";
            this.diaporama1.OnePictureOnly = true;
            this.diaporama1.PhotosSizeMax = 0;
            this.diaporama1.RepPriorities = RepCommon.Constantes.RepPriorities.Normales;
            this.diaporama1.Size = new System.Drawing.Size(316, 187);
            this.diaporama1.SlideTime = 2000;
            this.diaporama1.TabIndex = 0;
            this.diaporama1.TitleDiaporamaByDefault = "Diaporama";
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.diaporama1);
            this.vGroupBox1.Location = new System.Drawing.Point(3, 3);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Padding = new System.Windows.Forms.Padding(6);
            this.vGroupBox1.Size = new System.Drawing.Size(328, 212);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Logo de la société";
            // 
            // vGroupBox3
            // 
            this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox3.Controls.Add(this.vLabel15);
            this.vGroupBox3.Controls.Add(this.vLabel14);
            this.vGroupBox3.Controls.Add(this.vLabel13);
            this.vGroupBox3.Controls.Add(this.vLabel12);
            this.vGroupBox3.Controls.Add(this.schrm);
            this.vGroupBox3.Controls.Add(this.schvilledugreffe);
            this.vGroupBox3.Controls.Add(this.schrcs);
            this.vGroupBox3.Controls.Add(this.schcapitalsocial);
            this.vGroupBox3.Controls.Add(this.schformejuridique);
            this.vGroupBox3.Controls.Add(this.vLabel11);
            this.vGroupBox3.Controls.Add(this.vLabel4);
            this.vGroupBox3.Controls.Add(this.schemaTextFacture);
            this.vGroupBox3.Controls.Add(this.vLabel3);
            this.vGroupBox3.Controls.Add(this.vLabel2);
            this.vGroupBox3.Controls.Add(this.schemaTextBoxSiteInternet);
            this.vGroupBox3.Controls.Add(this.avPhoneFax);
            this.vGroupBox3.Controls.Add(this.schemaTextBoxEmail);
            this.vGroupBox3.Controls.Add(this.avPhoneTel);
            this.vGroupBox3.Controls.Add(this.schemaTextBoxTVAIntra);
            this.vGroupBox3.Controls.Add(this.vLabel9);
            this.vGroupBox3.Controls.Add(this.vLabelTVA);
            this.vGroupBox3.Controls.Add(this.vLabel8);
            this.vGroupBox3.Controls.Add(this.vLabel5);
            this.vGroupBox3.Controls.Add(this.vTextBoxSiret);
            this.vGroupBox3.Location = new System.Drawing.Point(0, 221);
            this.vGroupBox3.Name = "vGroupBox3";
            this.vGroupBox3.Size = new System.Drawing.Size(331, 335);
            this.vGroupBox3.TabIndex = 2;
            this.vGroupBox3.TabStop = false;
            this.vGroupBox3.Text = "Coordonnées";
            // 
            // vLabel15
            // 
            this.vLabel15.AutoSize = true;
            this.vLabel15.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel15.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel15.Location = new System.Drawing.Point(6, 309);
            this.vLabel15.Name = "vLabel15";
            this.vLabel15.Size = new System.Drawing.Size(138, 13);
            this.vLabel15.TabIndex = 22;
            this.vLabel15.Text = "Répertoire des métiers (RM)";
            this.vLabel15.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabel14
            // 
            this.vLabel14.AutoSize = true;
            this.vLabel14.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel14.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel14.Location = new System.Drawing.Point(6, 283);
            this.vLabel14.Name = "vLabel14";
            this.vLabel14.Size = new System.Drawing.Size(151, 13);
            this.vLabel14.TabIndex = 20;
            this.vLabel14.Text = "Ville du greffe d\'immatriculation";
            this.vLabel14.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabel13
            // 
            this.vLabel13.AutoSize = true;
            this.vLabel13.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel13.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel13.Location = new System.Drawing.Point(8, 257);
            this.vLabel13.Name = "vLabel13";
            this.vLabel13.Size = new System.Drawing.Size(29, 13);
            this.vLabel13.TabIndex = 18;
            this.vLabel13.Text = "RCS";
            this.vLabel13.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabel12
            // 
            this.vLabel12.AutoSize = true;
            this.vLabel12.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel12.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel12.Location = new System.Drawing.Point(8, 231);
            this.vLabel12.Name = "vLabel12";
            this.vLabel12.Size = new System.Drawing.Size(69, 13);
            this.vLabel12.TabIndex = 16;
            this.vLabel12.Text = "Capital social";
            this.vLabel12.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // schrm
            // 
            this.schrm.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.MAJTotale;
            this.schrm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schrm.Champs = "rm";
            this.schrm.FileSchema = this.TableSchema;
            this.schrm.ForceColor = false;
            this.schrm.Location = new System.Drawing.Point(182, 306);
            this.schrm.Name = "schrm";
            this.schrm.Size = new System.Drawing.Size(143, 20);
            this.schrm.SupportTransparency = false;
            this.schrm.TabIndex = 23;
            this.schrm.TextInterieur = "";
            // 
            // schvilledugreffe
            // 
            this.schvilledugreffe.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.MAJPremLettres;
            this.schvilledugreffe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schvilledugreffe.Champs = "villedugreffe";
            this.schvilledugreffe.FileSchema = this.TableSchema;
            this.schvilledugreffe.ForceColor = false;
            this.schvilledugreffe.Location = new System.Drawing.Point(182, 280);
            this.schvilledugreffe.Name = "schvilledugreffe";
            this.schvilledugreffe.Size = new System.Drawing.Size(143, 20);
            this.schvilledugreffe.SupportTransparency = false;
            this.schvilledugreffe.TabIndex = 21;
            this.schvilledugreffe.TextInterieur = "";
            // 
            // schrcs
            // 
            this.schrcs.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.MAJTotale;
            this.schrcs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schrcs.Champs = "rcs";
            this.schrcs.FileSchema = this.TableSchema;
            this.schrcs.ForceColor = false;
            this.schrcs.Location = new System.Drawing.Point(182, 254);
            this.schrcs.Name = "schrcs";
            this.schrcs.Size = new System.Drawing.Size(143, 20);
            this.schrcs.SupportTransparency = false;
            this.schrcs.TabIndex = 19;
            this.schrcs.TextInterieur = "";
            // 
            // schcapitalsocial
            // 
            this.schcapitalsocial.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.NORMAL;
            this.schcapitalsocial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schcapitalsocial.Champs = "capitalsocial";
            this.schcapitalsocial.FileSchema = this.TableSchema;
            this.schcapitalsocial.ForceColor = false;
            this.schcapitalsocial.Location = new System.Drawing.Point(182, 228);
            this.schcapitalsocial.Name = "schcapitalsocial";
            this.schcapitalsocial.Size = new System.Drawing.Size(143, 20);
            this.schcapitalsocial.SupportTransparency = false;
            this.schcapitalsocial.TabIndex = 17;
            this.schcapitalsocial.TextInterieur = "";
            // 
            // schformejuridique
            // 
            this.schformejuridique.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.MAJTotale;
            this.schformejuridique.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schformejuridique.Champs = "formejuridique";
            this.schformejuridique.FileSchema = this.TableSchema;
            this.schformejuridique.ForceColor = false;
            this.schformejuridique.Location = new System.Drawing.Point(182, 202);
            this.schformejuridique.Name = "schformejuridique";
            this.schformejuridique.Size = new System.Drawing.Size(143, 20);
            this.schformejuridique.SupportTransparency = false;
            this.schformejuridique.TabIndex = 15;
            this.schformejuridique.TextInterieur = "";
            // 
            // vLabel11
            // 
            this.vLabel11.AutoSize = true;
            this.vLabel11.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel11.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel11.Location = new System.Drawing.Point(8, 205);
            this.vLabel11.Name = "vLabel11";
            this.vLabel11.Size = new System.Drawing.Size(78, 13);
            this.vLabel11.TabIndex = 14;
            this.vLabel11.Text = "Forme juridique";
            this.vLabel11.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabel4
            // 
            this.vLabel4.AutoSize = true;
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(8, 178);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(77, 13);
            this.vLabel4.TabIndex = 12;
            this.vLabel4.Text = "Code Facture :";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // schemaTextFacture
            // 
            this.schemaTextFacture.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.MAJTotale;
            this.schemaTextFacture.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaTextFacture.Champs = "codefsoc";
            this.schemaTextFacture.FileSchema = this.TableSchema;
            this.schemaTextFacture.ForceColor = false;
            this.schemaTextFacture.Location = new System.Drawing.Point(182, 175);
            this.schemaTextFacture.Name = "schemaTextFacture";
            this.schemaTextFacture.Size = new System.Drawing.Size(143, 20);
            this.schemaTextFacture.SupportTransparency = false;
            this.schemaTextFacture.TabIndex = 13;
            this.schemaTextFacture.TextInterieur = "";
            this.vToolTip.SetToolTip(this.schemaTextFacture, "Début des codes des factures ou préfixe de la facturation");
            // 
            // vLabel3
            // 
            this.vLabel3.AutoSize = true;
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(8, 99);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(63, 13);
            this.vLabel3.TabIndex = 6;
            this.vLabel3.Text = "Site in&ternet";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabel2
            // 
            this.vLabel2.AutoSize = true;
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(8, 73);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(32, 13);
            this.vLabel2.TabIndex = 4;
            this.vLabel2.Text = "&Email";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // schemaTextBoxSiteInternet
            // 
            this.schemaTextBoxSiteInternet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaTextBoxSiteInternet.Champs = "web1";
            this.schemaTextBoxSiteInternet.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.schemaTextBoxSiteInternet.FileSchema = this.TableSchema;
            this.schemaTextBoxSiteInternet.ForceColor = false;
            this.schemaTextBoxSiteInternet.Location = new System.Drawing.Point(100, 96);
            this.schemaTextBoxSiteInternet.Name = "schemaTextBoxSiteInternet";
            this.schemaTextBoxSiteInternet.Size = new System.Drawing.Size(225, 20);
            this.schemaTextBoxSiteInternet.SupportTransparency = false;
            this.schemaTextBoxSiteInternet.TabIndex = 7;
            this.schemaTextBoxSiteInternet.TextInterieur = "";
            this.vToolTip.SetToolTip(this.schemaTextBoxSiteInternet, "Adresse du site internet");
            // 
            // avPhoneFax
            // 
            this.avPhoneFax.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.NORMAL;
            this.avPhoneFax.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avPhoneFax.ForceColor = false;
            this.avPhoneFax.Location = new System.Drawing.Point(182, 44);
            this.avPhoneFax.Name = "avPhoneFax";
            this.avPhoneFax.NoPays = null;
            this.avPhoneFax.Number = "";
            this.avPhoneFax.Size = new System.Drawing.Size(143, 20);
            this.avPhoneFax.SupportTransparency = false;
            this.avPhoneFax.TabIndex = 3;
            this.avPhoneFax.TextInterieur = "";
            // 
            // schemaTextBoxEmail
            // 
            this.schemaTextBoxEmail.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.MINUSCULE;
            this.schemaTextBoxEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.schemaTextBoxEmail.Champs = "mail1";
            this.schemaTextBoxEmail.CharacterCasing = System.Windows.Forms.CharacterCasing.Lower;
            this.schemaTextBoxEmail.FileSchema = this.TableSchema;
            this.schemaTextBoxEmail.ForceColor = false;
            this.schemaTextBoxEmail.Location = new System.Drawing.Point(100, 70);
            this.schemaTextBoxEmail.Name = "schemaTextBoxEmail";
            this.schemaTextBoxEmail.Size = new System.Drawing.Size(225, 20);
            this.schemaTextBoxEmail.SupportTransparency = false;
            this.schemaTextBoxEmail.TabIndex = 5;
            this.schemaTextBoxEmail.TextInterieur = "";
            this.vToolTip.SetToolTip(this.schemaTextBoxEmail, "Adresse de courrier électronique");
            // 
            // avPhoneTel
            // 
            this.avPhoneTel.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.NORMAL;
            this.avPhoneTel.ForceColor = false;
            this.avPhoneTel.Location = new System.Drawing.Point(182, 14);
            this.avPhoneTel.Name = "avPhoneTel";
            this.avPhoneTel.NoPays = null;
            this.avPhoneTel.Number = "";
            this.avPhoneTel.Size = new System.Drawing.Size(143, 20);
            this.avPhoneTel.SupportTransparency = false;
            this.avPhoneTel.TabIndex = 1;
            this.avPhoneTel.TextInterieur = "";
            // 
            // vLabel9
            // 
            this.vLabel9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel9.AutoSize = true;
            this.vLabel9.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel9.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel9.Location = new System.Drawing.Point(6, 47);
            this.vLabel9.Name = "vLabel9";
            this.vLabel9.Size = new System.Drawing.Size(27, 13);
            this.vLabel9.TabIndex = 2;
            this.vLabel9.Text = "Fa&x ";
            this.vLabel9.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabel8
            // 
            this.vLabel8.AutoSize = true;
            this.vLabel8.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel8.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel8.Location = new System.Drawing.Point(6, 21);
            this.vLabel8.Name = "vLabel8";
            this.vLabel8.Size = new System.Drawing.Size(77, 13);
            this.vLabel8.TabIndex = 0;
            this.vLabel8.Text = "&Téléphone fixe";
            this.vLabel8.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // ParamSocietesModif
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vGroupMain);
            this.Controls.Add(this.vGroupBox3);
            this.Controls.Add(this.vGroupBox2);
            this.Name = "ParamSocietesModif";
            this.Size = new System.Drawing.Size(707, 570);
            this.vGroupMain.ResumeLayout(false);
            this.vGroupMain.PerformLayout();
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox2.PerformLayout();
            this.vGroupBox3.ResumeLayout(false);
            this.vGroupBox3.PerformLayout();
            this.vGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
