namespace Polaris
{
	partial class FenetrePrincipale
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
			this.vMenuPrincipal = new System.Windows.Forms.MenuStrip();
			this.SuspendLayout();
			// 
			// vMenuPrincipal
			// 
			this.vMenuPrincipal.Location = new System.Drawing.Point(0, 0);
			this.vMenuPrincipal.Name = "vMenuPrincipal";
			this.vMenuPrincipal.Size = new System.Drawing.Size(1024, 24);
			this.vMenuPrincipal.TabIndex = 0;
			// 
			// FenetrePrincipale
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(1024, 700);
			this.Controls.Add(this.vMenuPrincipal);
			this.MainMenuStrip = this.vMenuPrincipal;
			this.Name = "FenetrePrincipale";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Polaris";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.MenuStrip vMenuPrincipal;
	}
}
