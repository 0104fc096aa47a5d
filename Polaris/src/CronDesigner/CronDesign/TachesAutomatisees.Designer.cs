namespace CronDesigner.CronDesign
{
	partial class TachesAutomatisees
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
			this.components = new System.ComponentModel.Container();
			this.vListeTaches = new System.Windows.Forms.ListView();
			this.columnNo = new System.Windows.Forms.ColumnHeader();
			this.columnTache = new System.Windows.Forms.ColumnHeader();
			this.columnCategorie = new System.Windows.Forms.ColumnHeader();
			this.columnPlanification = new System.Windows.Forms.ColumnHeader();
			this.columnDerniereExecution = new System.Windows.Forms.ColumnHeader();
			this.columnMessage = new System.Windows.Forms.ColumnHeader();
			this.vButtonCreer = new System.Windows.Forms.Button();
			this.vButtonModifier = new System.Windows.Forms.Button();
			this.vMenuCreer = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.SuspendLayout();
			// 
			// vListeTaches
			// 
			this.vListeTaches.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.vListeTaches.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnNo, this.columnTache, this.columnCategorie, this.columnPlanification, this.columnDerniereExecution, this.columnMessage });
			this.vListeTaches.FullRowSelect = true;
			this.vListeTaches.HideSelection = false;
			this.vListeTaches.Location = new System.Drawing.Point(12, 12);
			this.vListeTaches.MultiSelect = false;
			this.vListeTaches.Name = "vListeTaches";
			this.vListeTaches.Size = new System.Drawing.Size(776, 390);
			this.vListeTaches.TabIndex = 0;
			this.vListeTaches.View = System.Windows.Forms.View.Details;
			this.vListeTaches.SelectedIndexChanged += new System.EventHandler(this.vListeTaches_SelectedIndexChanged);
			// 
			// columnNo
			// 
			this.columnNo.Text = "N°";
			this.columnNo.Width = 40;
			// 
			// columnTache
			// 
			this.columnTache.Text = "Tâche";
			this.columnTache.Width = 230;
			// 
			// columnCategorie
			// 
			this.columnCategorie.Text = "Catégorie";
			this.columnCategorie.Width = 90;
			// 
			// columnPlanification
			// 
			this.columnPlanification.Text = "Toutes les (min)";
			this.columnPlanification.Width = 100;
			// 
			// columnDerniereExecution
			// 
			this.columnDerniereExecution.Text = "Dernière exécution";
			this.columnDerniereExecution.Width = 120;
			// 
			// columnMessage
			// 
			this.columnMessage.Text = "Résultat";
			this.columnMessage.Width = 190;
			// 
			// vButtonCreer
			// 
			this.vButtonCreer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonCreer.ContextMenuStrip = this.vMenuCreer;
			this.vButtonCreer.Location = new System.Drawing.Point(12, 412);
			this.vButtonCreer.Name = "vButtonCreer";
			this.vButtonCreer.Size = new System.Drawing.Size(100, 26);
			this.vButtonCreer.TabIndex = 1;
			this.vButtonCreer.Text = "Créer";
			this.vButtonCreer.Click += new System.EventHandler(this.vButtonCreer_Click);
			// 
			// vButtonModifier
			// 
			this.vButtonModifier.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonModifier.Enabled = false;
			this.vButtonModifier.Location = new System.Drawing.Point(118, 412);
			this.vButtonModifier.Name = "vButtonModifier";
			this.vButtonModifier.Size = new System.Drawing.Size(100, 26);
			this.vButtonModifier.TabIndex = 2;
			this.vButtonModifier.Text = "Modifier";
			this.vButtonModifier.Click += new System.EventHandler(this.vButtonModifier_Click);
			// 
			// vMenuCreer
			// 
			this.vMenuCreer.Name = "vMenuCreer";
			// 
			// TachesAutomatisees
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.Controls.Add(this.vButtonModifier);
			this.Controls.Add(this.vButtonCreer);
			this.Controls.Add(this.vListeTaches);
			this.Name = "TachesAutomatisees";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Tâches automatisées";
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.ListView vListeTaches;
		private System.Windows.Forms.ColumnHeader columnNo;
		private System.Windows.Forms.ColumnHeader columnTache;
		private System.Windows.Forms.ColumnHeader columnCategorie;
		private System.Windows.Forms.ColumnHeader columnPlanification;
		private System.Windows.Forms.ColumnHeader columnDerniereExecution;
		private System.Windows.Forms.ColumnHeader columnMessage;
		private System.Windows.Forms.Button vButtonCreer;
		private System.Windows.Forms.Button vButtonModifier;
		private System.Windows.Forms.ContextMenuStrip vMenuCreer;
	}
}
