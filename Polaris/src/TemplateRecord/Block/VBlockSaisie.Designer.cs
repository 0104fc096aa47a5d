namespace TemplateRecord.Block
{
	partial class VBlockSaisie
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
			this.SuspendLayout();
			//
			// VBlockSaisie
			//
			this.Name = "VBlockSaisie";
			this.Size = new System.Drawing.Size(460, 420);
			this.ResumeLayout(false);
		}
	}
}
