namespace Ventes
{
    partial class ListArticle
    {
        private System.Windows.Forms.ListView lvLignes;

        private void InitializeComponent()
        {
            this.lvLignes = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            this.lvLignes.Columns.Add("Code", 100);
            this.lvLignes.Columns.Add("Libellé", 180);
            this.lvLignes.Columns.Add("Qté", 50);
            this.lvLignes.Columns.Add("Montant", 90);
            this.lvLignes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLignes.FullRowSelect = true;
            this.lvLignes.MultiSelect = false;
            this.lvLignes.Name = "lvLignes";
            this.lvLignes.View = System.Windows.Forms.View.Details;
            this.lvLignes.DoubleClick += new System.EventHandler(this.lvLignes_DoubleClick);
            this.ClientSize = new System.Drawing.Size(440, 300);
            this.Controls.Add(this.lvLignes);
            this.Name = "ListArticle";
            this.Text = "Lignes du débit";
            this.ResumeLayout(false);
        }
    }
}
