namespace Factures.Facturation
{
	partial class BlockFacturationMembreLig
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

		#region Code généré par le Concepteur de composants

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// BlockFacturation
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "BlockFacturation";
			this.Size = new System.Drawing.Size(460, 421);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
