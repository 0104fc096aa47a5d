namespace Factures.Facturation
{
	partial class ArgsPrintFacturesConf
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArgsPrintFacturesConf));
			this.controlListTypesFact = new AvControl.ControlList();
			this.vCheckBoxSendByMail = new VegaControl.VCheckBox();
			this.vTextBoxMail = new VegaControl.VTextBox();
			this.vCheckBoxFilterEmet = new VegaControl.VCheckBox();
			this.avRechFileMag = new AvTextBox.AvRechFile();
			this.avRechFileSoc = new AvTextBox.AvRechFile();
			this.vRadioButtonFactMag = new VegaControl.VRadioButton();
			this.vRadioButtonFactSoc = new VegaControl.VRadioButton();
			this.vLabel1 = new VegaControl.VLabel();
			this.workResultMessageEdit1 = new CronDesigner.LocalControls.UMessageModeleConf();
			this.SuspendLayout();
			// 
			// controlListTypesFact
			// 
			this.controlListTypesFact.BackColor = System.Drawing.SystemColors.Control;
			this.controlListTypesFact.Location = new System.Drawing.Point(3, 3);
			this.controlListTypesFact.MinimumSize = new System.Drawing.Size(0, 104);
			this.controlListTypesFact.Name = "controlListTypesFact";
			this.controlListTypesFact.Order = ((System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<object, bool>>)(resources.GetObject("controlListTypesFact.Order")));
			this.controlListTypesFact.RawValue = new object[0];
			this.controlListTypesFact.Size = new System.Drawing.Size(285, 130);
			this.controlListTypesFact.TabIndex = 0;
			this.controlListTypesFact.Title = "Types à imprimer";
			this.controlListTypesFact.Value = "";
			// 
			// vCheckBoxSendByMail
			// 
			this.vCheckBoxSendByMail.AutoSize = true;
			this.vCheckBoxSendByMail.ImageFromIconPack = null;
			this.vCheckBoxSendByMail.Location = new System.Drawing.Point(294, 3);
			this.vCheckBoxSendByMail.Name = "vCheckBoxSendByMail";
			this.vCheckBoxSendByMail.Size = new System.Drawing.Size(297, 17);
			this.vCheckBoxSendByMail.TabIndex = 2;
			this.vCheckBoxSendByMail.Text = "Envoyer les factures directement aux clients si mail connu";
			this.vCheckBoxSendByMail.UseVisualStyleBackColor = false;
			this.vCheckBoxSendByMail.CheckedChanged += new System.EventHandler(this.vCheckBoxSendByMail_CheckedChanged);
			// 
			// vTextBoxMail
			// 
			this.vTextBoxMail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxMail.ForceColor = false;
			this.vTextBoxMail.Location = new System.Drawing.Point(297, 39);
			this.vTextBoxMail.Multiline = true;
			this.vTextBoxMail.Name = "vTextBoxMail";
			this.vTextBoxMail.Size = new System.Drawing.Size(318, 176);
			this.vTextBoxMail.SupportTransparency = false;
			this.vTextBoxMail.TabIndex = 3;
			this.vTextBoxMail.Text = "Message";
			this.vTextBoxMail.TextInterieur = "";
			this.vTextBoxMail.Enter += new System.EventHandler(this.vTextBoxMail_Enter);
			// 
			// vCheckBoxFilterEmet
			// 
			this.vCheckBoxFilterEmet.AutoSize = true;
			this.vCheckBoxFilterEmet.ImageFromIconPack = null;
			this.vCheckBoxFilterEmet.Location = new System.Drawing.Point(6, 139);
			this.vCheckBoxFilterEmet.Name = "vCheckBoxFilterEmet";
			this.vCheckBoxFilterEmet.Size = new System.Drawing.Size(233, 17);
			this.vCheckBoxFilterEmet.TabIndex = 4;
			this.vCheckBoxFilterEmet.Text = "Générer uniquement les factures provenant ";
			this.vCheckBoxFilterEmet.UseVisualStyleBackColor = false;
			this.vCheckBoxFilterEmet.CheckedChanged += new System.EventHandler(this.vCheckBoxFilterEmet_CheckedChanged);
			// 
			// avRechFileMag
			// 
			this.avRechFileMag.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFileMag.Enabled = false;
			this.avRechFileMag.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFileMag.IgnoreRef = "";
			this.avRechFileMag.Location = new System.Drawing.Point(102, 194);
			this.avRechFileMag.Name = "avRechFileMag";
			this.avRechFileMag.Size = new System.Drawing.Size(177, 21);
			this.avRechFileMag.TabIndex = 26;
			this.avRechFileMag.TableToUse = AvTextBox.AvRechFile.table.Magasin;
			// 
			// avRechFileSoc
			// 
			this.avRechFileSoc.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFileSoc.Enabled = false;
			this.avRechFileSoc.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFileSoc.IgnoreRef = "";
			this.avRechFileSoc.Location = new System.Drawing.Point(102, 166);
			this.avRechFileSoc.Name = "avRechFileSoc";
			this.avRechFileSoc.Size = new System.Drawing.Size(177, 21);
			this.avRechFileSoc.TabIndex = 25;
			this.avRechFileSoc.TableToUse = AvTextBox.AvRechFile.table.Societe;
			// 
			// vRadioButtonFactMag
			// 
			this.vRadioButtonFactMag.AutoSize = true;
			this.vRadioButtonFactMag.Enabled = false;
			this.vRadioButtonFactMag.Location = new System.Drawing.Point(12, 196);
			this.vRadioButtonFactMag.Name = "vRadioButtonFactMag";
			this.vRadioButtonFactMag.Size = new System.Drawing.Size(85, 17);
			this.vRadioButtonFactMag.TabIndex = 24;
			this.vRadioButtonFactMag.Text = "du magasin :";
			this.vRadioButtonFactMag.UseVisualStyleBackColor = true;
			this.vRadioButtonFactMag.CheckedChanged += new System.EventHandler(this.vRadioButtonFactMag_CheckedChanged);
			// 
			// vRadioButtonFactSoc
			// 
			this.vRadioButtonFactSoc.AutoSize = true;
			this.vRadioButtonFactSoc.Enabled = false;
			this.vRadioButtonFactSoc.Location = new System.Drawing.Point(12, 166);
			this.vRadioButtonFactSoc.Name = "vRadioButtonFactSoc";
			this.vRadioButtonFactSoc.Size = new System.Drawing.Size(91, 17);
			this.vRadioButtonFactSoc.TabIndex = 23;
			this.vRadioButtonFactSoc.Text = "de la société :";
			this.vRadioButtonFactSoc.UseVisualStyleBackColor = true;
			this.vRadioButtonFactSoc.CheckedChanged += new System.EventHandler(this.vRadioButtonFactSoc_CheckedChanged);
			// 
			// vLabel1
			// 
			this.vLabel1.AutoSize = true;
			this.vLabel1.Location = new System.Drawing.Point(294, 23);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(50, 13);
			this.vLabel1.TabIndex = 28;
			this.vLabel1.Text = "Message";
			// 
			// workResultMessageEdit1
			// 
			this.workResultMessageEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.workResultMessageEdit1.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.workResultMessageEdit1.Location = new System.Drawing.Point(3, 221);
			this.workResultMessageEdit1.Name = "workResultMessageEdit1";
			this.workResultMessageEdit1.Size = new System.Drawing.Size(612, 213);
			this.workResultMessageEdit1.TabIndex = 0;
			// 
			// ArgsPrintFacturesConf
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.workResultMessageEdit1);
			this.Controls.Add(this.vLabel1);
			this.Controls.Add(this.avRechFileMag);
			this.Controls.Add(this.avRechFileSoc);
			this.Controls.Add(this.vRadioButtonFactMag);
			this.Controls.Add(this.vRadioButtonFactSoc);
			this.Controls.Add(this.vCheckBoxFilterEmet);
			this.Controls.Add(this.vTextBoxMail);
			this.Controls.Add(this.vCheckBoxSendByMail);
			this.Controls.Add(this.controlListTypesFact);
			this.Name = "ArgsPrintFacturesConf";
			this.Size = new System.Drawing.Size(618, 434);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private AvControl.ControlList controlListTypesFact;
		private VegaControl.VCheckBox vCheckBoxSendByMail;
		private VegaControl.VTextBox vTextBoxMail;
		private VegaControl.VCheckBox vCheckBoxFilterEmet;
		private AvTextBox.AvRechFile avRechFileMag;
		private AvTextBox.AvRechFile avRechFileSoc;
		private VegaControl.VRadioButton vRadioButtonFactMag;
		private VegaControl.VRadioButton vRadioButtonFactSoc;
		private VegaControl.VLabel vLabel1;
		private CronDesigner.LocalControls.UMessageModeleConf workResultMessageEdit1;
	}
}
