namespace CronDesigner.CronDesign
{
	partial class EditionTache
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
			this.vLabelTache = new System.Windows.Forms.Label();
			this.vLabelPlanification = new System.Windows.Forms.Label();
			this.vNumericPlanification = new System.Windows.Forms.NumericUpDown();
			this.vPanelArguments = new System.Windows.Forms.Panel();
			this.vTextBoxArguments = new System.Windows.Forms.TextBox();
			this.vButtonEnregistrer = new System.Windows.Forms.Button();
			this.vButtonAnnuler = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.vNumericPlanification)).BeginInit();
			this.vPanelArguments.SuspendLayout();
			this.SuspendLayout();
			// 
			// vLabelTache
			// 
			this.vLabelTache.AutoEllipsis = true;
			this.vLabelTache.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
			this.vLabelTache.Location = new System.Drawing.Point(12, 12);
			this.vLabelTache.Name = "vLabelTache";
			this.vLabelTache.Size = new System.Drawing.Size(576, 20);
			this.vLabelTache.TabIndex = 0;
			// 
			// vLabelPlanification
			// 
			this.vLabelPlanification.Location = new System.Drawing.Point(12, 42);
			this.vLabelPlanification.Name = "vLabelPlanification";
			this.vLabelPlanification.Size = new System.Drawing.Size(200, 20);
			this.vLabelPlanification.TabIndex = 1;
			this.vLabelPlanification.Text = "Exécuter toutes les (minutes) :";
			// 
			// vNumericPlanification
			// 
			this.vNumericPlanification.Location = new System.Drawing.Point(218, 40);
			this.vNumericPlanification.Maximum = new decimal(new int[] { 527040, 0, 0, 0 });
			this.vNumericPlanification.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.vNumericPlanification.Name = "vNumericPlanification";
			this.vNumericPlanification.Size = new System.Drawing.Size(100, 20);
			this.vNumericPlanification.TabIndex = 2;
			this.vNumericPlanification.Value = new decimal(new int[] { 1440, 0, 0, 0 });
			// 
			// vPanelArguments
			// 
			this.vPanelArguments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.vPanelArguments.Controls.Add(this.vTextBoxArguments);
			this.vPanelArguments.Location = new System.Drawing.Point(12, 72);
			this.vPanelArguments.Name = "vPanelArguments";
			this.vPanelArguments.Size = new System.Drawing.Size(576, 330);
			this.vPanelArguments.TabIndex = 3;
			// 
			// vTextBoxArguments
			// 
			this.vTextBoxArguments.AcceptsReturn = true;
			this.vTextBoxArguments.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTextBoxArguments.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
			this.vTextBoxArguments.Multiline = true;
			this.vTextBoxArguments.Name = "vTextBoxArguments";
			this.vTextBoxArguments.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.vTextBoxArguments.TabIndex = 0;
			this.vTextBoxArguments.WordWrap = false;
			// 
			// vButtonEnregistrer
			// 
			this.vButtonEnregistrer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonEnregistrer.Location = new System.Drawing.Point(382, 412);
			this.vButtonEnregistrer.Name = "vButtonEnregistrer";
			this.vButtonEnregistrer.Size = new System.Drawing.Size(100, 26);
			this.vButtonEnregistrer.TabIndex = 4;
			this.vButtonEnregistrer.Text = "Enregistrer";
			this.vButtonEnregistrer.Click += new System.EventHandler(this.vButtonEnregistrer_Click);
			// 
			// vButtonAnnuler
			// 
			this.vButtonAnnuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonAnnuler.Location = new System.Drawing.Point(488, 412);
			this.vButtonAnnuler.Name = "vButtonAnnuler";
			this.vButtonAnnuler.Size = new System.Drawing.Size(100, 26);
			this.vButtonAnnuler.TabIndex = 5;
			this.vButtonAnnuler.Text = "Annuler";
			this.vButtonAnnuler.Click += new System.EventHandler(this.vButtonAnnuler_Click);
			// 
			// EditionTache
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(600, 450);
			this.Controls.Add(this.vButtonAnnuler);
			this.Controls.Add(this.vButtonEnregistrer);
			this.Controls.Add(this.vPanelArguments);
			this.Controls.Add(this.vNumericPlanification);
			this.Controls.Add(this.vLabelPlanification);
			this.Controls.Add(this.vLabelTache);
			this.Name = "EditionTache";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)(this.vNumericPlanification)).EndInit();
			this.vPanelArguments.ResumeLayout(false);
			this.vPanelArguments.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label vLabelTache;
		private System.Windows.Forms.Label vLabelPlanification;
		private System.Windows.Forms.NumericUpDown vNumericPlanification;
		private System.Windows.Forms.Panel vPanelArguments;
		private System.Windows.Forms.TextBox vTextBoxArguments;
		private System.Windows.Forms.Button vButtonEnregistrer;
		private System.Windows.Forms.Button vButtonAnnuler;
	}
}
