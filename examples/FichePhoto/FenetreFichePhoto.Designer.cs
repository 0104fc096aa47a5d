namespace FichePhoto
{
	partial class FenetreFichePhoto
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
			this.uFichePhoto = new Browse.UFichePhoto();
			this.vPanelBoutons = new System.Windows.Forms.FlowLayoutPanel();
			this.vButtonCreer = new ZalvarenControl.VButton();
			this.vButtonModifier = new ZalvarenControl.VButton();
			this.vButtonCloner = new ZalvarenControl.VButton();
			this.vButtonSupprimer = new ZalvarenControl.VButton();
			this.vPanelPage = new System.Windows.Forms.FlowLayoutPanel();
			this.vTextBoxChoix = new System.Windows.Forms.TextBox();
			this.vButtonChoisir = new System.Windows.Forms.Button();
			this.vTextBoxTitre = new System.Windows.Forms.TextBox();
			this.vButtonTitre = new System.Windows.Forms.Button();
			this.vPanelBoutons.SuspendLayout();
			this.vPanelPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// uFichePhoto
			// 
			this.uFichePhoto.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uFichePhoto.GUID = "{8E0F3A52-6C1D-4B7E-9A43-2F5D7C1B0E61}";
			this.uFichePhoto.Name = "uFichePhoto";
			this.uFichePhoto.TypeFormSaisie = "BaseSetup.ParamSocietesModif, BaseSetup";
			this.uFichePhoto.BCreer = this.vButtonCreer;
			this.uFichePhoto.BModifier = this.vButtonModifier;
			this.uFichePhoto.BClone = this.vButtonCloner;
			this.uFichePhoto.BSupprimer = this.vButtonSupprimer;
			this.uFichePhoto.Rights = IOLicence.CSTRights.Write;
			// 
			// vPanelBoutons
			// 
			this.vPanelBoutons.AutoSize = true;
			this.vPanelBoutons.Controls.Add(this.vButtonCreer);
			this.vPanelBoutons.Controls.Add(this.vButtonModifier);
			this.vPanelBoutons.Controls.Add(this.vButtonCloner);
			this.vPanelBoutons.Controls.Add(this.vButtonSupprimer);
			this.vPanelBoutons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.vPanelBoutons.Name = "vPanelBoutons";
			// 
			// vButtonCreer
			// 
			this.vButtonCreer.Name = "vButtonCreer";
			this.vButtonCreer.Size = new System.Drawing.Size(90, 25);
			this.vButtonCreer.Text = "&Créer";
			// 
			// vButtonModifier
			// 
			this.vButtonModifier.Name = "vButtonModifier";
			this.vButtonModifier.Size = new System.Drawing.Size(90, 25);
			this.vButtonModifier.Text = "&Modifier";
			// 
			// vButtonCloner
			// 
			this.vButtonCloner.Name = "vButtonCloner";
			this.vButtonCloner.Size = new System.Drawing.Size(90, 25);
			this.vButtonCloner.Text = "C&loner";
			// 
			// vButtonSupprimer
			// 
			this.vButtonSupprimer.Name = "vButtonSupprimer";
			this.vButtonSupprimer.Size = new System.Drawing.Size(90, 25);
			this.vButtonSupprimer.Text = "&Supprimer";
			// 
			// vPanelPage
			// 
			this.vPanelPage.AutoSize = true;
			this.vPanelPage.Controls.Add(this.vTextBoxChoix);
			this.vPanelPage.Controls.Add(this.vButtonChoisir);
			this.vPanelPage.Controls.Add(this.vTextBoxTitre);
			this.vPanelPage.Controls.Add(this.vButtonTitre);
			this.vPanelPage.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.vPanelPage.Name = "vPanelPage";
			// 
			// vTextBoxChoix
			// 
			this.vTextBoxChoix.Name = "vTextBoxChoix";
			this.vTextBoxChoix.Size = new System.Drawing.Size(90, 20);
			// 
			// vButtonChoisir
			// 
			this.vButtonChoisir.Name = "vButtonChoisir";
			this.vButtonChoisir.Size = new System.Drawing.Size(120, 25);
			this.vButtonChoisir.Text = "Choisir les cartes";
			this.vButtonChoisir.Click += new System.EventHandler(this.vButtonChoisir_Click);
			// 
			// vTextBoxTitre
			// 
			this.vTextBoxTitre.Name = "vTextBoxTitre";
			this.vTextBoxTitre.Size = new System.Drawing.Size(150, 20);
			// 
			// vButtonTitre
			// 
			this.vButtonTitre.Name = "vButtonTitre";
			this.vButtonTitre.Size = new System.Drawing.Size(120, 25);
			this.vButtonTitre.Text = "Titre de la page";
			this.vButtonTitre.Click += new System.EventHandler(this.vButtonTitre_Click);
			// 
			// FenetreFichePhoto
			// 
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.uFichePhoto);
			this.Controls.Add(this.vPanelBoutons);
			this.Controls.Add(this.vPanelPage);
			this.Name = "FenetreFichePhoto";
			this.Text = "Sociétés";
			this.vPanelBoutons.ResumeLayout(false);
			this.vPanelPage.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		internal Browse.UFichePhoto uFichePhoto;
		private System.Windows.Forms.FlowLayoutPanel vPanelBoutons;
		internal ZalvarenControl.VButton vButtonCreer;
		internal ZalvarenControl.VButton vButtonModifier;
		internal ZalvarenControl.VButton vButtonCloner;
		internal ZalvarenControl.VButton vButtonSupprimer;
		private System.Windows.Forms.FlowLayoutPanel vPanelPage;
		private System.Windows.Forms.TextBox vTextBoxChoix;
		private System.Windows.Forms.Button vButtonChoisir;
		private System.Windows.Forms.TextBox vTextBoxTitre;
		private System.Windows.Forms.Button vButtonTitre;
	}
}
