namespace CronDesigner.LocalControls
{
	partial class UMessageModeleConf
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labelDestinataires = new System.Windows.Forms.Label();
			this.textBoxDestinataires = new System.Windows.Forms.TextBox();
			this.labelObjet = new System.Windows.Forms.Label();
			this.textBoxObjet = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			// labelDestinataires
			//
			this.labelDestinataires.AutoSize = true;
			this.labelDestinataires.Location = new System.Drawing.Point(3, 6);
			this.labelDestinataires.Name = "labelDestinataires";
			this.labelDestinataires.Text = "Envoyer à :";
			//
			// textBoxDestinataires
			//
			this.textBoxDestinataires.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxDestinataires.Location = new System.Drawing.Point(80, 3);
			this.textBoxDestinataires.Name = "textBoxDestinataires";
			this.textBoxDestinataires.Size = new System.Drawing.Size(200, 20);
			this.textBoxDestinataires.TabIndex = 0;
			//
			// labelObjet
			//
			this.labelObjet.AutoSize = true;
			this.labelObjet.Location = new System.Drawing.Point(3, 32);
			this.labelObjet.Name = "labelObjet";
			this.labelObjet.Text = "Objet :";
			//
			// textBoxObjet
			//
			this.textBoxObjet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxObjet.Location = new System.Drawing.Point(80, 29);
			this.textBoxObjet.Name = "textBoxObjet";
			this.textBoxObjet.Size = new System.Drawing.Size(200, 20);
			this.textBoxObjet.TabIndex = 1;
			//
			// UMessageModeleConf
			//
			this.Controls.Add(this.labelDestinataires);
			this.Controls.Add(this.textBoxDestinataires);
			this.Controls.Add(this.labelObjet);
			this.Controls.Add(this.textBoxObjet);
			this.Name = "UMessageModeleConf";
			this.Size = new System.Drawing.Size(285, 55);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelDestinataires;
		private System.Windows.Forms.TextBox textBoxDestinataires;
		private System.Windows.Forms.Label labelObjet;
		private System.Windows.Forms.TextBox textBoxObjet;
	}
}
