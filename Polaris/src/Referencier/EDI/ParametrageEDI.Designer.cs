namespace Referencier.EDI
{
	partial class ParametrageEDI
	{
		private System.Windows.Forms.Button vButtonOK;
		private System.Windows.Forms.Button vButtonAnnuler;

		private void InitializeComponent()
		{
			this.vButtonOK = new System.Windows.Forms.Button();
			this.vButtonAnnuler = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// vButtonOK
			// 
			this.vButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonOK.Location = new System.Drawing.Point(116, 68);
			this.vButtonOK.Name = "vButtonOK";
			this.vButtonOK.Size = new System.Drawing.Size(75, 23);
			this.vButtonOK.TabIndex = 0;
			this.vButtonOK.Text = "OK";
			this.vButtonOK.Click += new System.EventHandler(this.vButtonOK_Click);
			// 
			// vButtonAnnuler
			// 
			this.vButtonAnnuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonAnnuler.Location = new System.Drawing.Point(197, 68);
			this.vButtonAnnuler.Name = "vButtonAnnuler";
			this.vButtonAnnuler.Size = new System.Drawing.Size(75, 23);
			this.vButtonAnnuler.TabIndex = 1;
			this.vButtonAnnuler.Text = "Annuler";
			this.vButtonAnnuler.Click += new System.EventHandler(this.vButtonAnnuler_Click);
			// 
			// ParametrageEDI
			// 
			this.AcceptButton = this.vButtonOK;
			this.CancelButton = this.vButtonAnnuler;
			this.ClientSize = new System.Drawing.Size(284, 103);
			this.Controls.Add(this.vButtonOK);
			this.Controls.Add(this.vButtonAnnuler);
			this.Name = "ParametrageEDI";
			this.Text = "Paramétrage EDI";
			this.ResumeLayout(false);
		}
	}
}
