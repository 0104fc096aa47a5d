namespace Ventes
{
    partial class ModifGestionService
    {
        private System.Windows.Forms.TextBox tbMessage;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.Button bEnregistrer;

        private void InitializeComponent()
        {
            this.tbMessage = new System.Windows.Forms.TextBox();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.bEnregistrer = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.tbMessage.Location = new System.Drawing.Point(12, 12);
            this.tbMessage.Multiline = true;
            this.tbMessage.Name = "tbMessage";
            this.tbMessage.Size = new System.Drawing.Size(300, 60);
            this.dtpDate.Location = new System.Drawing.Point(12, 80);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.ShowCheckBox = true;
            this.dtpDate.Checked = false;
            this.dtpDate.Size = new System.Drawing.Size(200, 24);
            this.bEnregistrer.Location = new System.Drawing.Point(202, 114);
            this.bEnregistrer.Name = "bEnregistrer";
            this.bEnregistrer.Size = new System.Drawing.Size(110, 28);
            this.bEnregistrer.Text = "Enregistrer";
            this.bEnregistrer.Click += new System.EventHandler(this.bEnregistrer_Click);
            this.ClientSize = new System.Drawing.Size(324, 152);
            this.Controls.Add(this.tbMessage);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.bEnregistrer);
            this.Name = "ModifGestionService";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
