namespace update
{
	partial class FrontEndUpdate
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
			this.lblStep = new System.Windows.Forms.Label();
			this.pbProgress = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// lblStep
			// 
			this.lblStep.AutoEllipsis = true;
			this.lblStep.Location = new System.Drawing.Point(12, 8);
			this.lblStep.Name = "lblStep";
			this.lblStep.Size = new System.Drawing.Size(460, 36);
			this.lblStep.TabIndex = 0;
			this.lblStep.Text = "Mise à jour de Polaris en cours...";
			// 
			// pbProgress
			// 
			this.pbProgress.Location = new System.Drawing.Point(12, 48);
			this.pbProgress.Name = "pbProgress";
			this.pbProgress.Size = new System.Drawing.Size(460, 23);
			this.pbProgress.TabIndex = 1;
			// 
			// FrontEndUpdate
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(484, 120);
			this.ControlBox = false;
			this.Controls.Add(this.pbProgress);
			this.Controls.Add(this.lblStep);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FrontEndUpdate";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Mise à jour de Polaris";
			this.Shown += new System.EventHandler(this.FrontEndUpdate_Shown);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Label lblStep;
		private System.Windows.Forms.ProgressBar pbProgress;
	}
}
