namespace TemplateRecord.Block
{
	partial class FormBlock<T>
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
			this.labelInformation = new System.Windows.Forms.Label();
			this.panelBoutons = new System.Windows.Forms.FlowLayoutPanel();
			this.panelBlock = new System.Windows.Forms.Panel();
			this.panelActions = new System.Windows.Forms.Panel();
			this.buttonEnregistrer = new System.Windows.Forms.Button();
			this.buttonFermer = new System.Windows.Forms.Button();
			this.panelActions.SuspendLayout();
			this.SuspendLayout();
			//
			// labelInformation
			//
			this.labelInformation.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelInformation.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
			this.labelInformation.Name = "labelInformation";
			this.labelInformation.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
			this.labelInformation.Size = new System.Drawing.Size(800, 28);
			this.labelInformation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// panelBoutons
			//
			this.panelBoutons.Dock = System.Windows.Forms.DockStyle.Left;
			this.panelBoutons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.panelBoutons.Name = "panelBoutons";
			this.panelBoutons.Size = new System.Drawing.Size(160, 500);
			//
			// panelBlock
			//
			this.panelBlock.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBlock.Name = "panelBlock";
			//
			// panelActions
			//
			this.panelActions.Controls.Add(this.buttonEnregistrer);
			this.panelActions.Controls.Add(this.buttonFermer);
			this.panelActions.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelActions.Name = "panelActions";
			this.panelActions.Size = new System.Drawing.Size(800, 40);
			//
			// buttonEnregistrer
			//
			this.buttonEnregistrer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonEnregistrer.Location = new System.Drawing.Point(584, 8);
			this.buttonEnregistrer.Name = "buttonEnregistrer";
			this.buttonEnregistrer.Size = new System.Drawing.Size(100, 26);
			this.buttonEnregistrer.Text = "Enregistrer";
			this.buttonEnregistrer.Click += new System.EventHandler(this.buttonEnregistrer_Click);
			//
			// buttonFermer
			//
			this.buttonFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonFermer.Location = new System.Drawing.Point(692, 8);
			this.buttonFermer.Name = "buttonFermer";
			this.buttonFermer.Size = new System.Drawing.Size(100, 26);
			this.buttonFermer.Text = "Fermer";
			this.buttonFermer.Click += new System.EventHandler(this.buttonFermer_Click);
			//
			// FormBlock
			//
			this.ClientSize = new System.Drawing.Size(800, 568);
			this.Controls.Add(this.panelBlock);
			this.Controls.Add(this.panelBoutons);
			this.Controls.Add(this.labelInformation);
			this.Controls.Add(this.panelActions);
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = "FormBlock";
			this.panelActions.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label labelInformation;
		private System.Windows.Forms.FlowLayoutPanel panelBoutons;
		private System.Windows.Forms.Panel panelBlock;
		private System.Windows.Forms.Panel panelActions;
		private System.Windows.Forms.Button buttonEnregistrer;
		private System.Windows.Forms.Button buttonFermer;
	}
}
