namespace Factures.Facturation
{
	partial class ModificationDuplicata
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
			this.labelMotif = new System.Windows.Forms.Label();
			this.textBoxMotif = new System.Windows.Forms.TextBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonAnnuler = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// labelMotif
			//
			this.labelMotif.AutoSize = true;
			this.labelMotif.Location = new System.Drawing.Point(12, 12);
			this.labelMotif.Name = "labelMotif";
			this.labelMotif.Text = "Motif de la réimpression :";
			//
			// textBoxMotif
			//
			this.textBoxMotif.Location = new System.Drawing.Point(12, 32);
			this.textBoxMotif.Name = "textBoxMotif";
			this.textBoxMotif.Size = new System.Drawing.Size(360, 20);
			this.textBoxMotif.TabIndex = 0;
			//
			// buttonOk
			//
			this.buttonOk.Location = new System.Drawing.Point(216, 64);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(75, 26);
			this.buttonOk.TabIndex = 1;
			this.buttonOk.Text = "Imprimer";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			//
			// buttonAnnuler
			//
			this.buttonAnnuler.Location = new System.Drawing.Point(297, 64);
			this.buttonAnnuler.Name = "buttonAnnuler";
			this.buttonAnnuler.Size = new System.Drawing.Size(75, 26);
			this.buttonAnnuler.TabIndex = 2;
			this.buttonAnnuler.Text = "Annuler";
			this.buttonAnnuler.Click += new System.EventHandler(this.buttonAnnuler_Click);
			//
			// ModificationDuplicata
			//
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonAnnuler;
			this.ClientSize = new System.Drawing.Size(384, 100);
			this.Controls.Add(this.labelMotif);
			this.Controls.Add(this.textBoxMotif);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonAnnuler);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModificationDuplicata";
			this.Text = "Duplicata";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelMotif;
		private System.Windows.Forms.TextBox textBoxMotif;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Button buttonAnnuler;
	}
}
