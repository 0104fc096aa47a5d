namespace Ventes
{
    partial class ImpressionService
    {
        private System.Windows.Forms.TextBox tbMessage;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.NumericUpDown nudCopies;
        private System.Windows.Forms.Button bOK;
        private System.Windows.Forms.Button bAnnuler;

        private void InitializeComponent()
        {
            this.tbMessage = new System.Windows.Forms.TextBox();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.nudCopies = new System.Windows.Forms.NumericUpDown();
            this.bOK = new System.Windows.Forms.Button();
            this.bAnnuler = new System.Windows.Forms.Button();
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
            this.nudCopies.Location = new System.Drawing.Point(222, 80);
            this.nudCopies.Minimum = 1;
            this.nudCopies.Maximum = 10;
            this.nudCopies.Value = 1;
            this.nudCopies.Name = "nudCopies";
            this.nudCopies.Size = new System.Drawing.Size(90, 24);
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Location = new System.Drawing.Point(132, 114);
            this.bOK.Name = "bOK";
            this.bOK.Size = new System.Drawing.Size(86, 28);
            this.bOK.Text = "Imprimer";
            this.bAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bAnnuler.Location = new System.Drawing.Point(226, 114);
            this.bAnnuler.Name = "bAnnuler";
            this.bAnnuler.Size = new System.Drawing.Size(86, 28);
            this.bAnnuler.Text = "Annuler";
            this.AcceptButton = this.bOK;
            this.CancelButton = this.bAnnuler;
            this.ClientSize = new System.Drawing.Size(324, 152);
            this.Controls.Add(this.tbMessage);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.nudCopies);
            this.Controls.Add(this.bOK);
            this.Controls.Add(this.bAnnuler);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ImpressionService";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
