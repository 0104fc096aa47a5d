namespace TemplateRecord
{
	partial class FenetreFiche
	{
		private System.Windows.Forms.Button vButtonEnregistrer;
		private System.Windows.Forms.Button vButtonAnnuler;

		private void InitializeComponent()
		{
			this.vButtonEnregistrer = new System.Windows.Forms.Button();
			this.vButtonAnnuler = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// vButtonEnregistrer
			// 
			this.vButtonEnregistrer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonEnregistrer.Location = new System.Drawing.Point(92, 90);
			this.vButtonEnregistrer.Name = "vButtonEnregistrer";
			this.vButtonEnregistrer.Size = new System.Drawing.Size(85, 23);
			this.vButtonEnregistrer.TabIndex = 100;
			this.vButtonEnregistrer.Text = "&Enregistrer";
			this.vButtonEnregistrer.Click += new System.EventHandler(this.vButtonEnregistrer_Click);
			// 
			// vButtonAnnuler
			// 
			this.vButtonAnnuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonAnnuler.Location = new System.Drawing.Point(183, 90);
			this.vButtonAnnuler.Name = "vButtonAnnuler";
			this.vButtonAnnuler.Size = new System.Drawing.Size(75, 23);
			this.vButtonAnnuler.TabIndex = 101;
			this.vButtonAnnuler.Text = "&Annuler";
			this.vButtonAnnuler.Click += new System.EventHandler(this.vButtonAnnuler_Click);
			// 
			// FenetreFiche
			// 
			this.AcceptButton = this.vButtonEnregistrer;
			this.CancelButton = this.vButtonAnnuler;
			this.ClientSize = new System.Drawing.Size(266, 121);
			this.Controls.Add(this.vButtonEnregistrer);
			this.Controls.Add(this.vButtonAnnuler);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FenetreFiche";
			this.ResumeLayout(false);
		}
	}
}
