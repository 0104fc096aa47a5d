namespace AvForm
{
	partial class VBoxForm
	{
		private VCtrlLabel vCtrlLabel12;
		private VCtrlLabel lbNbJL;
		private VCtrlLabel lbJLong;
		private VCtrlRValRichTexte vCtrlRValRichTexte1;
		private VCtrlCvs vCtrlCvs1;
		private VCtrlButton bOuiPasserEnVente;
		private VCtrlButton bFermer;

		private void InitializeComponent()
		{
			this.vCtrlLabel12 = new VCtrlLabel();
			this.lbNbJL = new VCtrlLabel();
			this.lbJLong = new VCtrlLabel();
			this.vCtrlRValRichTexte1 = new VCtrlRValRichTexte();
			this.vCtrlCvs1 = new VCtrlCvs();
			this.bOuiPasserEnVente = new VCtrlButton();
			this.bFermer = new VCtrlButton();
			this.SuspendLayout();
			this.vCtrlLabel12.Location = new System.Drawing.Point(12, 12);
			this.vCtrlLabel12.Name = "vCtrlLabel12";
			this.vCtrlLabel12.Size = new System.Drawing.Size(160, 20);
			this.vCtrlLabel12.Text = "Attentes longues :";
			this.vCtrlLabel12.Visible = false;
			this.lbNbJL.Location = new System.Drawing.Point(180, 12);
			this.lbNbJL.Name = "lbNbJL";
			this.lbNbJL.Size = new System.Drawing.Size(60, 20);
			this.lbNbJL.Visible = false;
			this.lbJLong.Location = new System.Drawing.Point(12, 36);
			this.lbJLong.Name = "lbJLong";
			this.lbJLong.Size = new System.Drawing.Size(228, 20);
			this.lbJLong.Text = "Journal :";
			this.lbJLong.Visible = false;
			this.vCtrlRValRichTexte1.Location = new System.Drawing.Point(12, 60);
			this.vCtrlRValRichTexte1.Name = "vCtrlRValRichTexte1";
			this.vCtrlRValRichTexte1.Size = new System.Drawing.Size(360, 120);
			this.vCtrlRValRichTexte1.Visible = false;
			this.bOuiPasserEnVente.Location = new System.Drawing.Point(12, 190);
			this.bOuiPasserEnVente.Name = "bOuiPasserEnVente";
			this.bOuiPasserEnVente.Size = new System.Drawing.Size(170, 28);
			this.bOuiPasserEnVente.Text = "Passer en vente";
			this.bOuiPasserEnVente.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.bOuiPasserEnVente.Visible = false;
			this.bFermer.Location = new System.Drawing.Point(282, 190);
			this.bFermer.Name = "bFermer";
			this.bFermer.Size = new System.Drawing.Size(90, 28);
			this.bFermer.Text = "Fermer";
			this.bFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ClientSize = new System.Drawing.Size(384, 230);
			this.Controls.Add(this.vCtrlLabel12);
			this.Controls.Add(this.lbNbJL);
			this.Controls.Add(this.lbJLong);
			this.Controls.Add(this.vCtrlRValRichTexte1);
			this.Controls.Add(this.bOuiPasserEnVente);
			this.Controls.Add(this.bFermer);
			this.CancelButton = this.bFermer;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "VBoxForm";
			this.Text = "Attente";
			this.ResumeLayout(false);
		}
	}
}
