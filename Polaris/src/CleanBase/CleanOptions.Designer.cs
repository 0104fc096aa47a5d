namespace CleanBase
{
	partial class CleanOptions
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
			this.checkedListCollections = new System.Windows.Forms.CheckedListBox();
			this.labelCollections = new System.Windows.Forms.Label();
			this.labelMoisBon = new System.Windows.Forms.Label();
			this.labelMoisCarteP = new System.Windows.Forms.Label();
			this.labelMoisBarres = new System.Windows.Forms.Label();
			this.labelAnnee = new System.Windows.Forms.Label();
			this.checkBoxArticle = new System.Windows.Forms.CheckBox();
			this.checkBoxRelicat = new System.Windows.Forms.CheckBox();
			this.checkBoxTableArticle = new System.Windows.Forms.CheckBox();
			this.checkBoxBon = new System.Windows.Forms.CheckBox();
			this.checkBoxCarteP = new System.Windows.Forms.CheckBox();
			this.checkBoxBarres = new System.Windows.Forms.CheckBox();
			this.checkBoxHistorique = new System.Windows.Forms.CheckBox();
			this.checkBoxPhoto = new System.Windows.Forms.CheckBox();
			this.checkBoxClient = new System.Windows.Forms.CheckBox();
			this.checkBoxResync = new System.Windows.Forms.CheckBox();
			this.numericMoisBon = new System.Windows.Forms.NumericUpDown();
			this.numericMoisCarteP = new System.Windows.Forms.NumericUpDown();
			this.numericMoisBarres = new System.Windows.Forms.NumericUpDown();
			this.numericAnnee = new System.Windows.Forms.NumericUpDown();
			this.textBoxFiltreClient = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.numericMoisBon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMoisCarteP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMoisBarres)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericAnnee)).BeginInit();
			this.SuspendLayout();
			// 
			// labelCollections
			// 
			this.labelCollections.AutoSize = true;
			this.labelCollections.Location = new System.Drawing.Point(3, 3);
			this.labelCollections.Name = "labelCollections";
			this.labelCollections.TabIndex = 0;
			this.labelCollections.Text = "Collections à purger";
			// 
			// checkedListCollections
			// 
			this.checkedListCollections.CheckOnClick = true;
			this.checkedListCollections.Location = new System.Drawing.Point(3, 20);
			this.checkedListCollections.Name = "checkedListCollections";
			this.checkedListCollections.Size = new System.Drawing.Size(170, 305);
			this.checkedListCollections.TabIndex = 1;
			// 
			// checkBoxArticle
			// 
			this.checkBoxArticle.AutoSize = true;
			this.checkBoxArticle.Location = new System.Drawing.Point(185, 3);
			this.checkBoxArticle.Name = "checkBoxArticle";
			this.checkBoxArticle.TabIndex = 2;
			this.checkBoxArticle.Text = "Modèles, articles, mouvements et ventes des collections";
			this.checkBoxArticle.UseVisualStyleBackColor = true;
			this.checkBoxArticle.CheckedChanged += new System.EventHandler(this.checkBoxArticle_CheckedChanged);
			// 
			// checkBoxRelicat
			// 
			this.checkBoxRelicat.AutoSize = true;
			this.checkBoxRelicat.Enabled = false;
			this.checkBoxRelicat.Location = new System.Drawing.Point(203, 24);
			this.checkBoxRelicat.Name = "checkBoxRelicat";
			this.checkBoxRelicat.TabIndex = 3;
			this.checkBoxRelicat.Text = "Commandes sans reliquat uniquement";
			this.checkBoxRelicat.UseVisualStyleBackColor = true;
			// 
			// checkBoxTableArticle
			// 
			this.checkBoxTableArticle.AutoSize = true;
			this.checkBoxTableArticle.Location = new System.Drawing.Point(185, 45);
			this.checkBoxTableArticle.Name = "checkBoxTableArticle";
			this.checkBoxTableArticle.TabIndex = 4;
			this.checkBoxTableArticle.Text = "Articles sans stock en double (un par modèle et taille reste)";
			this.checkBoxTableArticle.UseVisualStyleBackColor = true;
			// 
			// checkBoxBon
			// 
			this.checkBoxBon.AutoSize = true;
			this.checkBoxBon.Location = new System.Drawing.Point(185, 72);
			this.checkBoxBon.Name = "checkBoxBon";
			this.checkBoxBon.TabIndex = 5;
			this.checkBoxBon.Text = "Bons émis depuis plus de";
			this.checkBoxBon.UseVisualStyleBackColor = true;
			this.checkBoxBon.CheckedChanged += new System.EventHandler(this.checkBoxBon_CheckedChanged);
			// 
			// numericMoisBon
			// 
			this.numericMoisBon.Enabled = false;
			this.numericMoisBon.Location = new System.Drawing.Point(450, 71);
			this.numericMoisBon.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			this.numericMoisBon.Name = "numericMoisBon";
			this.numericMoisBon.Size = new System.Drawing.Size(50, 20);
			this.numericMoisBon.TabIndex = 6;
			// 
			// labelMoisBon
			// 
			this.labelMoisBon.AutoSize = true;
			this.labelMoisBon.Location = new System.Drawing.Point(505, 74);
			this.labelMoisBon.Name = "labelMoisBon";
			this.labelMoisBon.TabIndex = 7;
			this.labelMoisBon.Text = "mois";
			// 
			// checkBoxCarteP
			// 
			this.checkBoxCarteP.AutoSize = true;
			this.checkBoxCarteP.Location = new System.Drawing.Point(185, 96);
			this.checkBoxCarteP.Name = "checkBoxCarteP";
			this.checkBoxCarteP.TabIndex = 8;
			this.checkBoxCarteP.Text = "Cartes prépayées émises depuis plus de";
			this.checkBoxCarteP.UseVisualStyleBackColor = true;
			this.checkBoxCarteP.CheckedChanged += new System.EventHandler(this.checkBoxCarteP_CheckedChanged);
			// 
			// numericMoisCarteP
			// 
			this.numericMoisCarteP.Enabled = false;
			this.numericMoisCarteP.Location = new System.Drawing.Point(450, 95);
			this.numericMoisCarteP.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			this.numericMoisCarteP.Name = "numericMoisCarteP";
			this.numericMoisCarteP.Size = new System.Drawing.Size(50, 20);
			this.numericMoisCarteP.TabIndex = 9;
			// 
			// labelMoisCarteP
			// 
			this.labelMoisCarteP.AutoSize = true;
			this.labelMoisCarteP.Location = new System.Drawing.Point(505, 98);
			this.labelMoisCarteP.Name = "labelMoisCarteP";
			this.labelMoisCarteP.TabIndex = 10;
			this.labelMoisCarteP.Text = "mois";
			// 
			// checkBoxBarres
			// 
			this.checkBoxBarres.AutoSize = true;
			this.checkBoxBarres.Location = new System.Drawing.Point(185, 120);
			this.checkBoxBarres.Name = "checkBoxBarres";
			this.checkBoxBarres.TabIndex = 11;
			this.checkBoxBarres.Text = "Fichiers par codes barres de plus de";
			this.checkBoxBarres.UseVisualStyleBackColor = true;
			this.checkBoxBarres.CheckedChanged += new System.EventHandler(this.checkBoxBarres_CheckedChanged);
			// 
			// numericMoisBarres
			// 
			this.numericMoisBarres.Enabled = false;
			this.numericMoisBarres.Location = new System.Drawing.Point(450, 119);
			this.numericMoisBarres.Maximum = new decimal(new int[] { 999, 0, 0, 0 });
			this.numericMoisBarres.Name = "numericMoisBarres";
			this.numericMoisBarres.Size = new System.Drawing.Size(50, 20);
			this.numericMoisBarres.TabIndex = 12;
			// 
			// labelMoisBarres
			// 
			this.labelMoisBarres.AutoSize = true;
			this.labelMoisBarres.Location = new System.Drawing.Point(505, 122);
			this.labelMoisBarres.Name = "labelMoisBarres";
			this.labelMoisBarres.TabIndex = 13;
			this.labelMoisBarres.Text = "mois";
			// 
			// checkBoxHistorique
			// 
			this.checkBoxHistorique.AutoSize = true;
			this.checkBoxHistorique.Location = new System.Drawing.Point(185, 144);
			this.checkBoxHistorique.Name = "checkBoxHistorique";
			this.checkBoxHistorique.TabIndex = 14;
			this.checkBoxHistorique.Text = "Historique de plus de";
			this.checkBoxHistorique.UseVisualStyleBackColor = true;
			this.checkBoxHistorique.CheckedChanged += new System.EventHandler(this.checkBoxHistorique_CheckedChanged);
			// 
			// numericAnnee
			// 
			this.numericAnnee.Enabled = false;
			this.numericAnnee.Location = new System.Drawing.Point(450, 143);
			this.numericAnnee.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
			this.numericAnnee.Name = "numericAnnee";
			this.numericAnnee.Size = new System.Drawing.Size(50, 20);
			this.numericAnnee.TabIndex = 15;
			this.numericAnnee.Value = new decimal(new int[] { 10, 0, 0, 0 });
			// 
			// labelAnnee
			// 
			this.labelAnnee.AutoSize = true;
			this.labelAnnee.Location = new System.Drawing.Point(505, 146);
			this.labelAnnee.Name = "labelAnnee";
			this.labelAnnee.TabIndex = 16;
			this.labelAnnee.Text = "ans";
			// 
			// checkBoxPhoto
			// 
			this.checkBoxPhoto.AutoSize = true;
			this.checkBoxPhoto.Location = new System.Drawing.Point(185, 170);
			this.checkBoxPhoto.Name = "checkBoxPhoto";
			this.checkBoxPhoto.TabIndex = 17;
			this.checkBoxPhoto.Text = "Photos qui ne servent plus";
			this.checkBoxPhoto.UseVisualStyleBackColor = true;
			// 
			// checkBoxClient
			// 
			this.checkBoxClient.AutoSize = true;
			this.checkBoxClient.Location = new System.Drawing.Point(185, 194);
			this.checkBoxClient.Name = "checkBoxClient";
			this.checkBoxClient.TabIndex = 18;
			this.checkBoxClient.Text = "Clients du filtre (XML) :";
			this.checkBoxClient.UseVisualStyleBackColor = true;
			this.checkBoxClient.CheckedChanged += new System.EventHandler(this.checkBoxClient_CheckedChanged);
			// 
			// textBoxFiltreClient
			// 
			this.textBoxFiltreClient.Enabled = false;
			this.textBoxFiltreClient.Location = new System.Drawing.Point(185, 215);
			this.textBoxFiltreClient.Multiline = true;
			this.textBoxFiltreClient.Name = "textBoxFiltreClient";
			this.textBoxFiltreClient.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxFiltreClient.Size = new System.Drawing.Size(385, 80);
			this.textBoxFiltreClient.TabIndex = 19;
			// 
			// checkBoxResync
			// 
			this.checkBoxResync.AutoSize = true;
			this.checkBoxResync.Location = new System.Drawing.Point(185, 303);
			this.checkBoxResync.Name = "checkBoxResync";
			this.checkBoxResync.TabIndex = 20;
			this.checkBoxResync.Text = "Resynchronisation générale après le traitement";
			this.checkBoxResync.UseVisualStyleBackColor = true;
			// 
			// CleanOptions
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.checkedListCollections);
			this.Controls.Add(this.labelCollections);
			this.Controls.Add(this.labelMoisBon);
			this.Controls.Add(this.labelMoisCarteP);
			this.Controls.Add(this.labelMoisBarres);
			this.Controls.Add(this.labelAnnee);
			this.Controls.Add(this.checkBoxArticle);
			this.Controls.Add(this.checkBoxRelicat);
			this.Controls.Add(this.checkBoxTableArticle);
			this.Controls.Add(this.checkBoxBon);
			this.Controls.Add(this.checkBoxCarteP);
			this.Controls.Add(this.checkBoxBarres);
			this.Controls.Add(this.checkBoxHistorique);
			this.Controls.Add(this.checkBoxPhoto);
			this.Controls.Add(this.checkBoxClient);
			this.Controls.Add(this.checkBoxResync);
			this.Controls.Add(this.numericMoisBon);
			this.Controls.Add(this.numericMoisCarteP);
			this.Controls.Add(this.numericMoisBarres);
			this.Controls.Add(this.numericAnnee);
			this.Controls.Add(this.textBoxFiltreClient);
			this.Name = "CleanOptions";
			this.Size = new System.Drawing.Size(576, 330);
			((System.ComponentModel.ISupportInitialize)(this.numericMoisBon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMoisCarteP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMoisBarres)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericAnnee)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.CheckedListBox checkedListCollections;
		private System.Windows.Forms.Label labelCollections;
		private System.Windows.Forms.Label labelMoisBon;
		private System.Windows.Forms.Label labelMoisCarteP;
		private System.Windows.Forms.Label labelMoisBarres;
		private System.Windows.Forms.Label labelAnnee;
		private System.Windows.Forms.CheckBox checkBoxArticle;
		private System.Windows.Forms.CheckBox checkBoxRelicat;
		private System.Windows.Forms.CheckBox checkBoxTableArticle;
		private System.Windows.Forms.CheckBox checkBoxBon;
		private System.Windows.Forms.CheckBox checkBoxCarteP;
		private System.Windows.Forms.CheckBox checkBoxBarres;
		private System.Windows.Forms.CheckBox checkBoxHistorique;
		private System.Windows.Forms.CheckBox checkBoxPhoto;
		private System.Windows.Forms.CheckBox checkBoxClient;
		private System.Windows.Forms.CheckBox checkBoxResync;
		private System.Windows.Forms.NumericUpDown numericMoisBon;
		private System.Windows.Forms.NumericUpDown numericMoisCarteP;
		private System.Windows.Forms.NumericUpDown numericMoisBarres;
		private System.Windows.Forms.NumericUpDown numericAnnee;
		private System.Windows.Forms.TextBox textBoxFiltreClient;
	}
}
