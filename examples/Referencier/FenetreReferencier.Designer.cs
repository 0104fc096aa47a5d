namespace ReferencierExemple
{
	partial class FenetreReferencier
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
			this.vTable = new System.Windows.Forms.TableLayoutPanel();
			this.bFiltres = new Referencier.Objects.BFiltres();
			this.bSuppFiltre = new Referencier.Objects.BSuppFiltre();
			this.bInfoParam = new Referencier.Objects.BInfoParam();
			this.bInfoChamp = new Referencier.Objects.BInfoChamp();
			this.vButtonSupprimerFiltre = new ZalvarenControl.VButton();
			this.vButtonSupprimerSupp = new ZalvarenControl.VButton();
			this.vTable.SuspendLayout();
			this.SuspendLayout();
			// 
			// vTable
			// 
			this.vTable.ColumnCount = 2;
			this.vTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
			this.vTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
			this.vTable.RowCount = 3;
			this.vTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
			this.vTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.vTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
			this.vTable.Controls.Add(this.bFiltres, 0, 0);
			this.vTable.Controls.Add(this.bSuppFiltre, 1, 0);
			this.vTable.Controls.Add(this.vButtonSupprimerFiltre, 0, 1);
			this.vTable.Controls.Add(this.vButtonSupprimerSupp, 1, 1);
			this.vTable.Controls.Add(this.bInfoParam, 0, 2);
			this.vTable.Controls.Add(this.bInfoChamp, 1, 2);
			this.vTable.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTable.Name = "vTable";
			// 
			// bFiltres
			// 
			this.bFiltres.Columns.AddRange(new Listes.BColumnHeader[] {
				new Listes.BColumnHeader { Text = "Champ brut", Width = 150 },
				new Listes.BColumnHeader { Text = "Champ filtré", Width = 200 } });
			this.bFiltres.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bFiltres.Name = "bFiltres";
			this.bFiltres.BSupprimer = this.vButtonSupprimerFiltre;
			// 
			// bSuppFiltre
			// 
			this.bSuppFiltre.Columns.AddRange(new Listes.BColumnHeader[] {
				new Listes.BColumnHeader { Text = "Filtre", Width = 200 } });
			this.bSuppFiltre.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bSuppFiltre.Name = "bSuppFiltre";
			this.bSuppFiltre.BSupprimer = this.vButtonSupprimerSupp;
			// 
			// vButtonSupprimerFiltre
			// 
			this.vButtonSupprimerFiltre.AutoSize = true;
			this.vButtonSupprimerFiltre.Name = "vButtonSupprimerFiltre";
			this.vButtonSupprimerFiltre.Text = "Supprimer le filtre";
			// 
			// vButtonSupprimerSupp
			// 
			this.vButtonSupprimerSupp.AutoSize = true;
			this.vButtonSupprimerSupp.Name = "vButtonSupprimerSupp";
			this.vButtonSupprimerSupp.Text = "Supprimer le filtre";
			// 
			// bInfoParam
			// 
			this.bInfoParam.Columns.AddRange(new Listes.BColumnHeader[] {
				new Listes.BColumnHeader { Text = "Paramètre", Width = 230 },
				new Listes.BColumnHeader { Text = "Valeur", Width = 140, procStyle = Valeur } });
			this.bInfoParam.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bInfoParam.Name = "bInfoParam";
			this.bInfoParam.AvantEdit += new Listes.BListView.PEdit(this.bInfoParam_AvantEdit);
			// 
			// bInfoChamp
			// 
			this.bInfoChamp.Columns.AddRange(new Listes.BColumnHeader[] {
				new Listes.BColumnHeader { Text = "Champ", Width = 110 },
				new Listes.BColumnHeader { Text = "Colonne", Width = 60 },
				new Listes.BColumnHeader { Text = "Début", Width = 50 },
				new Listes.BColumnHeader { Text = "Fin", Width = 50 } });
			this.bInfoChamp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bInfoChamp.Name = "bInfoChamp";
			this.bInfoChamp.AvantEdit += new Listes.BListView.PEdit(this.bInfoChamp_AvantEdit);
			// 
			// FenetreReferencier
			// 
			this.ClientSize = new System.Drawing.Size(900, 520);
			this.Controls.Add(this.vTable);
			this.Name = "FenetreReferencier";
			this.Text = "Référencier : paramètres de l'importation";
			this.vTable.ResumeLayout(false);
			this.vTable.PerformLayout();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TableLayoutPanel vTable;
		public Referencier.Objects.BFiltres bFiltres;
		public Referencier.Objects.BSuppFiltre bSuppFiltre;
		public Referencier.Objects.BInfoParam bInfoParam;
		public Referencier.Objects.BInfoChamp bInfoChamp;
		public ZalvarenControl.VButton vButtonSupprimerFiltre;
		public ZalvarenControl.VButton vButtonSupprimerSupp;
	}
}
