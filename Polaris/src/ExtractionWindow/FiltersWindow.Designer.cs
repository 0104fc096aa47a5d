namespace ExtractionWindow
{
	partial class FiltersWindow
	{
		private System.Windows.Forms.TextBox vTextBoxXML;
		private System.Windows.Forms.Button vButtonOK;
		private System.Windows.Forms.Button vButtonAnnuler;

		private void InitializeComponent()
		{
			this.vTextBoxXML = new System.Windows.Forms.TextBox();
			this.vButtonOK = new System.Windows.Forms.Button();
			this.vButtonAnnuler = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// vTextBoxXML
			// 
			this.vTextBoxXML.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxXML.Location = new System.Drawing.Point(8, 8);
			this.vTextBoxXML.Multiline = true;
			this.vTextBoxXML.Name = "vTextBoxXML";
			this.vTextBoxXML.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.vTextBoxXML.Size = new System.Drawing.Size(464, 212);
			this.vTextBoxXML.TabIndex = 0;
			// 
			// vButtonOK
			// 
			this.vButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonOK.Location = new System.Drawing.Point(316, 228);
			this.vButtonOK.Name = "vButtonOK";
			this.vButtonOK.Size = new System.Drawing.Size(75, 23);
			this.vButtonOK.TabIndex = 1;
			this.vButtonOK.Text = "&OK";
			this.vButtonOK.Click += new System.EventHandler(this.vButtonOK_Click);
			// 
			// vButtonAnnuler
			// 
			this.vButtonAnnuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonAnnuler.Location = new System.Drawing.Point(397, 228);
			this.vButtonAnnuler.Name = "vButtonAnnuler";
			this.vButtonAnnuler.Size = new System.Drawing.Size(75, 23);
			this.vButtonAnnuler.TabIndex = 2;
			this.vButtonAnnuler.Text = "&Annuler";
			this.vButtonAnnuler.Click += new System.EventHandler(this.vButtonAnnuler_Click);
			// 
			// FiltersWindow
			// 
			this.ClientSize = new System.Drawing.Size(480, 259);
			this.Controls.Add(this.vTextBoxXML);
			this.Controls.Add(this.vButtonOK);
			this.Controls.Add(this.vButtonAnnuler);
			this.Name = "FiltersWindow";
			this.Text = "Filtre personnalisé";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
