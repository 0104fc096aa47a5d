namespace Templates
{
	partial class ManagingWindow
	{
		protected System.Windows.Forms.Label vSeparator1;
		protected System.Windows.Forms.Label vSeparator2;
		protected System.Windows.Forms.Label vLabelTxt;
		protected ZalvarenControl.VButtonTemplate vButtonClose;
		protected ZalvarenControl.VButtonTemplate vButtonSelect;
		protected ZalvarenControl.VButtonTemplate vButtonCreate;
		protected ZalvarenControl.VButtonTemplate vButtonModify;
		protected ZalvarenControl.VButtonTemplate vButtonDelete;
		protected VPictureBox vPictureBox;
		protected System.Windows.Forms.TabControl vTabControl;
		protected System.Windows.Forms.TabPage vTabPageMain;
		protected System.Windows.Forms.ToolTip vToolTip;
		protected Browse.Browse browse;

		private void InitializeComponent()
		{
			this.vSeparator1 = new System.Windows.Forms.Label();
			this.vSeparator2 = new System.Windows.Forms.Label();
			this.vLabelTxt = new System.Windows.Forms.Label();
			this.vButtonClose = new ZalvarenControl.VButtonTemplate();
			this.vButtonSelect = new ZalvarenControl.VButtonTemplate();
			this.vButtonCreate = new ZalvarenControl.VButtonTemplate();
			this.vButtonModify = new ZalvarenControl.VButtonTemplate();
			this.vButtonDelete = new ZalvarenControl.VButtonTemplate();
			this.vPictureBox = new VPictureBox();
			this.vTabControl = new System.Windows.Forms.TabControl();
			this.vTabPageMain = new System.Windows.Forms.TabPage();
			this.vToolTip = new System.Windows.Forms.ToolTip();
			this.browse = new Browse.Browse();
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
			this.vTabControl.SuspendLayout();
			this.vTabPageMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// vPictureBox
			// 
			this.vPictureBox.Location = new System.Drawing.Point(8, 8);
			this.vPictureBox.Name = "vPictureBox";
			this.vPictureBox.Size = new System.Drawing.Size(48, 48);
			this.vPictureBox.TabStop = false;
			// 
			// vLabelTxt
			// 
			this.vLabelTxt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.vLabelTxt.Location = new System.Drawing.Point(64, 8);
			this.vLabelTxt.Name = "vLabelTxt";
			this.vLabelTxt.Size = new System.Drawing.Size(449, 40);
			// 
			// vSeparator1
			// 
			this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.vSeparator1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.vSeparator1.Location = new System.Drawing.Point(64, 50);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(449, 2);
			// 
			// vTabControl
			// 
			this.vTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.vTabControl.Controls.Add(this.vTabPageMain);
			this.vTabControl.Location = new System.Drawing.Point(8, 60);
			this.vTabControl.Name = "vTabControl";
			this.vTabControl.Size = new System.Drawing.Size(509, 183);
			this.vTabControl.TabIndex = 0;
			// 
			// vTabPageMain
			// 
			this.vTabPageMain.Controls.Add(this.browse);
			this.vTabPageMain.Name = "vTabPageMain";
			this.vTabPageMain.Size = new System.Drawing.Size(501, 157);
			this.vTabPageMain.Text = "Liste";
			// 
			// browse
			// 
			this.browse.Dock = System.Windows.Forms.DockStyle.Fill;
			this.browse.Name = "browse";
			this.browse.TabIndex = 0;
			// 
			// vSeparator2
			// 
			this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.vSeparator2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.vSeparator2.Location = new System.Drawing.Point(8, 245);
			this.vSeparator2.Name = "vSeparator2";
			this.vSeparator2.Size = new System.Drawing.Size(505, 2);
			// 
			// vButtonCreate
			// 
			this.vButtonCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonCreate.ButtonTemplate = ZalvarenControl.VButtonTemplateType.Creer;
			this.vButtonCreate.Location = new System.Drawing.Point(8, 261);
			this.vButtonCreate.Name = "vButtonCreate";
			this.vButtonCreate.Size = new System.Drawing.Size(75, 23);
			this.vButtonCreate.TabIndex = 1;
			// 
			// vButtonModify
			// 
			this.vButtonModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonModify.ButtonTemplate = ZalvarenControl.VButtonTemplateType.Modifier;
			this.vButtonModify.Location = new System.Drawing.Point(88, 261);
			this.vButtonModify.Name = "vButtonModify";
			this.vButtonModify.Size = new System.Drawing.Size(75, 23);
			this.vButtonModify.TabIndex = 2;
			// 
			// vButtonDelete
			// 
			this.vButtonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonDelete.ButtonTemplate = ZalvarenControl.VButtonTemplateType.Supprimer;
			this.vButtonDelete.Location = new System.Drawing.Point(168, 261);
			this.vButtonDelete.Name = "vButtonDelete";
			this.vButtonDelete.Size = new System.Drawing.Size(75, 23);
			this.vButtonDelete.TabIndex = 3;
			// 
			// vButtonSelect
			// 
			this.vButtonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonSelect.ButtonTemplate = ZalvarenControl.VButtonTemplateType.Selectionner;
			this.vButtonSelect.Location = new System.Drawing.Point(341, 261);
			this.vButtonSelect.Name = "vButtonSelect";
			this.vButtonSelect.Size = new System.Drawing.Size(91, 23);
			this.vButtonSelect.TabIndex = 4;
			// 
			// vButtonClose
			// 
			this.vButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonClose.ButtonTemplate = ZalvarenControl.VButtonTemplateType.Fermer;
			this.vButtonClose.Location = new System.Drawing.Point(438, 261);
			this.vButtonClose.Name = "vButtonClose";
			this.vButtonClose.Size = new System.Drawing.Size(75, 23);
			this.vButtonClose.TabIndex = 5;
			this.vButtonClose.Click += new System.EventHandler(this.vButtonClose_Click);
			// 
			// ManagingWindow
			// 
			this.ClientSize = new System.Drawing.Size(521, 291);
			this.Controls.Add(this.vPictureBox);
			this.Controls.Add(this.vLabelTxt);
			this.Controls.Add(this.vSeparator1);
			this.Controls.Add(this.vTabControl);
			this.Controls.Add(this.vSeparator2);
			this.Controls.Add(this.vButtonCreate);
			this.Controls.Add(this.vButtonModify);
			this.Controls.Add(this.vButtonDelete);
			this.Controls.Add(this.vButtonSelect);
			this.Controls.Add(this.vButtonClose);
			this.Name = "ManagingWindow";
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
			this.vTabControl.ResumeLayout(false);
			this.vTabPageMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
