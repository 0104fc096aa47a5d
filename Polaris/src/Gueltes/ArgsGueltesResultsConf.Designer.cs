namespace Gueltes
{
	partial class ArgsGueltesResultsConf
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
			this.labelEmail = new System.Windows.Forms.Label();
			this.textBoxEmail = new System.Windows.Forms.TextBox();
			this.labelSujet = new System.Windows.Forms.Label();
			this.textBoxSujet = new System.Windows.Forms.TextBox();
			this.labelURL = new System.Windows.Forms.Label();
			this.textBoxURL = new System.Windows.Forms.TextBox();
			this.labelCulture = new System.Windows.Forms.Label();
			this.textBoxCulture = new System.Windows.Forms.TextBox();
			this.groupBoxOptions = new System.Windows.Forms.GroupBox();
			this.checkBoxDetailed = new System.Windows.Forms.CheckBox();
			this.checkBoxUnePage = new System.Windows.Forms.CheckBox();
			this.radioButtonVendeur = new System.Windows.Forms.RadioButton();
			this.radioButtonMagasin = new System.Windows.Forms.RadioButton();
			this.labelFiltre = new System.Windows.Forms.Label();
			this.textBoxFiltre = new System.Windows.Forms.TextBox();
			this.groupBoxOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelEmail
			// 
			this.labelEmail.AutoSize = true;
			this.labelEmail.Location = new System.Drawing.Point(3, 6);
			this.labelEmail.Name = "labelEmail";
			this.labelEmail.Size = new System.Drawing.Size(120, 13);
			this.labelEmail.TabIndex = 0;
			this.labelEmail.Text = "Destinataires (e-mail) :";
			// 
			// textBoxEmail
			// 
			this.textBoxEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxEmail.Location = new System.Drawing.Point(150, 3);
			this.textBoxEmail.Name = "textBoxEmail";
			this.textBoxEmail.Size = new System.Drawing.Size(423, 20);
			this.textBoxEmail.TabIndex = 1;
			// 
			// labelSujet
			// 
			this.labelSujet.AutoSize = true;
			this.labelSujet.Location = new System.Drawing.Point(3, 32);
			this.labelSujet.Name = "labelSujet";
			this.labelSujet.Size = new System.Drawing.Size(100, 13);
			this.labelSujet.TabIndex = 2;
			this.labelSujet.Text = "Objet du message :";
			// 
			// textBoxSujet
			// 
			this.textBoxSujet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxSujet.Location = new System.Drawing.Point(150, 29);
			this.textBoxSujet.Name = "textBoxSujet";
			this.textBoxSujet.Size = new System.Drawing.Size(423, 20);
			this.textBoxSujet.TabIndex = 3;
			// 
			// labelURL
			// 
			this.labelURL.AutoSize = true;
			this.labelURL.Location = new System.Drawing.Point(3, 58);
			this.labelURL.Name = "labelURL";
			this.labelURL.Size = new System.Drawing.Size(100, 13);
			this.labelURL.TabIndex = 4;
			this.labelURL.Text = "Copier vers l'URL :";
			// 
			// textBoxURL
			// 
			this.textBoxURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxURL.Location = new System.Drawing.Point(150, 55);
			this.textBoxURL.Name = "textBoxURL";
			this.textBoxURL.Size = new System.Drawing.Size(423, 20);
			this.textBoxURL.TabIndex = 5;
			// 
			// labelCulture
			// 
			this.labelCulture.AutoSize = true;
			this.labelCulture.Location = new System.Drawing.Point(3, 84);
			this.labelCulture.Name = "labelCulture";
			this.labelCulture.Size = new System.Drawing.Size(100, 13);
			this.labelCulture.TabIndex = 6;
			this.labelCulture.Text = "Culture du rapport :";
			// 
			// textBoxCulture
			// 
			this.textBoxCulture.Location = new System.Drawing.Point(150, 81);
			this.textBoxCulture.Name = "textBoxCulture";
			this.textBoxCulture.Size = new System.Drawing.Size(80, 20);
			this.textBoxCulture.TabIndex = 7;
			// 
			// groupBoxOptions
			// 
			this.groupBoxOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxOptions.Controls.Add(this.checkBoxDetailed);
			this.groupBoxOptions.Controls.Add(this.checkBoxUnePage);
			this.groupBoxOptions.Controls.Add(this.radioButtonVendeur);
			this.groupBoxOptions.Controls.Add(this.radioButtonMagasin);
			this.groupBoxOptions.Location = new System.Drawing.Point(3, 110);
			this.groupBoxOptions.Name = "groupBoxOptions";
			this.groupBoxOptions.Size = new System.Drawing.Size(570, 118);
			this.groupBoxOptions.TabIndex = 8;
			this.groupBoxOptions.TabStop = false;
			this.groupBoxOptions.Text = "Résultats des plans d'intéressements";
			// 
			// checkBoxDetailed
			// 
			this.checkBoxDetailed.AutoSize = true;
			this.checkBoxDetailed.Location = new System.Drawing.Point(9, 19);
			this.checkBoxDetailed.Name = "checkBoxDetailed";
			this.checkBoxDetailed.Size = new System.Drawing.Size(250, 17);
			this.checkBoxDetailed.TabIndex = 0;
			this.checkBoxDetailed.Text = "Détailler les ventes qui déclenchent les gains";
			// 
			// checkBoxUnePage
			// 
			this.checkBoxUnePage.AutoSize = true;
			this.checkBoxUnePage.Location = new System.Drawing.Point(9, 42);
			this.checkBoxUnePage.Name = "checkBoxUnePage";
			this.checkBoxUnePage.Size = new System.Drawing.Size(250, 17);
			this.checkBoxUnePage.TabIndex = 1;
			this.checkBoxUnePage.Text = "Une page par bénéficiaire";
			// 
			// radioButtonVendeur
			// 
			this.radioButtonVendeur.AutoSize = true;
			this.radioButtonVendeur.Location = new System.Drawing.Point(9, 67);
			this.radioButtonVendeur.Name = "radioButtonVendeur";
			this.radioButtonVendeur.Size = new System.Drawing.Size(300, 17);
			this.radioButtonVendeur.TabIndex = 2;
			this.radioButtonVendeur.Text = "Vendeur";
			// 
			// radioButtonMagasin
			// 
			this.radioButtonMagasin.AutoSize = true;
			this.radioButtonMagasin.Location = new System.Drawing.Point(9, 90);
			this.radioButtonMagasin.Name = "radioButtonMagasin";
			this.radioButtonMagasin.Size = new System.Drawing.Size(300, 17);
			this.radioButtonMagasin.TabIndex = 3;
			this.radioButtonMagasin.Text = "Magasin";
			// 
			// labelFiltre
			// 
			this.labelFiltre.AutoSize = true;
			this.labelFiltre.Location = new System.Drawing.Point(3, 236);
			this.labelFiltre.Name = "labelFiltre";
			this.labelFiltre.Size = new System.Drawing.Size(160, 13);
			this.labelFiltre.TabIndex = 9;
			this.labelFiltre.Text = "Filtre des plans (XML) :";
			// 
			// textBoxFiltre
			// 
			this.textBoxFiltre.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textBoxFiltre.Location = new System.Drawing.Point(3, 255);
			this.textBoxFiltre.Multiline = true;
			this.textBoxFiltre.Name = "textBoxFiltre";
			this.textBoxFiltre.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxFiltre.Size = new System.Drawing.Size(570, 72);
			this.textBoxFiltre.TabIndex = 10;
			// 
			// ArgsGueltesResultsConf
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.Controls.Add(this.textBoxFiltre);
			this.Controls.Add(this.labelFiltre);
			this.Controls.Add(this.groupBoxOptions);
			this.Controls.Add(this.textBoxCulture);
			this.Controls.Add(this.labelCulture);
			this.Controls.Add(this.textBoxURL);
			this.Controls.Add(this.labelURL);
			this.Controls.Add(this.textBoxSujet);
			this.Controls.Add(this.labelSujet);
			this.Controls.Add(this.textBoxEmail);
			this.Controls.Add(this.labelEmail);
			this.Name = "ArgsGueltesResultsConf";
			this.Size = new System.Drawing.Size(576, 330);
			this.groupBoxOptions.ResumeLayout(false);
			this.groupBoxOptions.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label labelEmail;
		private System.Windows.Forms.TextBox textBoxEmail;
		private System.Windows.Forms.Label labelSujet;
		private System.Windows.Forms.TextBox textBoxSujet;
		private System.Windows.Forms.Label labelURL;
		private System.Windows.Forms.TextBox textBoxURL;
		private System.Windows.Forms.Label labelCulture;
		private System.Windows.Forms.TextBox textBoxCulture;
		private System.Windows.Forms.GroupBox groupBoxOptions;
		private System.Windows.Forms.CheckBox checkBoxDetailed;
		private System.Windows.Forms.CheckBox checkBoxUnePage;
		private System.Windows.Forms.RadioButton radioButtonVendeur;
		private System.Windows.Forms.RadioButton radioButtonMagasin;
		private System.Windows.Forms.Label labelFiltre;
		private System.Windows.Forms.TextBox textBoxFiltre;
	}
}
