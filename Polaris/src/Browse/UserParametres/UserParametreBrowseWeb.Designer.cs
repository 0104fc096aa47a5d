namespace Browse.UserParametres
{
    partial class UserParametreBrowseWeb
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
            this.bListView.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
            this.bListView.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListView.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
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
            // UserParametreBrowseWeb
            // 
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.bListView);
            this.Controls.Add(this.vPerso);
            this.Controls.Add(this.vAucun);
            this.Size = new System.Drawing.Size(260, 574);
            this.ResumeLayout(false);
        }

        private Browses.Liste.ListeFiltre bListView;
        internal Listes.BLabel vPerso;
        internal Listes.BLabel vAucun;
        private Listes.BColumnHeader bColumnHeader1;
        internal Listes.BLabel titleLabel;
    }
}
