namespace Ventes
{
    partial class FenetreVente
    {
        private System.Windows.Forms.TextBox tbRecherche;
        private ListeLignesVente lvDetvte;
        private System.Windows.Forms.ListView lvReglements;
        private System.Windows.Forms.Label lbTotal;
        private System.Windows.Forms.Label lbReste;
        private System.Windows.Forms.Label lbClient;
        private System.Windows.Forms.Label lbVendeur;
        private System.Windows.Forms.Label lbDebit;
        private System.Windows.Forms.Label lbPhase;
        private System.Windows.Forms.Label lbRemise;
        private System.Windows.Forms.ComboBox cbTicket;
        private System.Windows.Forms.Button bCloturer;
        private System.Windows.Forms.Button bAttente;
        private System.Windows.Forms.Button bEnvoyerTicket;
        private System.Windows.Forms.TextBox tbMail;
        private System.Windows.Forms.FlowLayoutPanel pTactileDroite;
        private System.Windows.Forms.FlowLayoutPanel pTactileBas;

        private void InitializeComponent()
        {
            this.tbRecherche = new System.Windows.Forms.TextBox();
            this.lvDetvte = new ListeLignesVente();
            this.lvReglements = new System.Windows.Forms.ListView();
            this.lbTotal = new System.Windows.Forms.Label();
            this.lbReste = new System.Windows.Forms.Label();
            this.lbClient = new System.Windows.Forms.Label();
            this.lbVendeur = new System.Windows.Forms.Label();
            this.lbDebit = new System.Windows.Forms.Label();
            this.lbPhase = new System.Windows.Forms.Label();
            this.lbRemise = new System.Windows.Forms.Label();
            this.cbTicket = new System.Windows.Forms.ComboBox();
            this.bCloturer = new System.Windows.Forms.Button();
            this.bAttente = new System.Windows.Forms.Button();
            this.bEnvoyerTicket = new System.Windows.Forms.Button();
            this.tbMail = new System.Windows.Forms.TextBox();
            this.pTactileDroite = new System.Windows.Forms.FlowLayoutPanel();
            this.pTactileBas = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // tbRecherche
            this.tbRecherche.Font = new System.Drawing.Font("DejaVu Sans", 14F);
            this.tbRecherche.Location = new System.Drawing.Point(12, 12);
            this.tbRecherche.Name = "tbRecherche";
            this.tbRecherche.Size = new System.Drawing.Size(420, 30);
            this.tbRecherche.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbRecherche_KeyDown);
            // lbDebit, lbPhase, lbRemise
            this.lbDebit.Location = new System.Drawing.Point(444, 12);
            this.lbDebit.Name = "lbDebit";
            this.lbDebit.Size = new System.Drawing.Size(110, 24);
            this.lbPhase.Location = new System.Drawing.Point(560, 12);
            this.lbPhase.Name = "lbPhase";
            this.lbPhase.Size = new System.Drawing.Size(100, 24);
            this.lbRemise.Location = new System.Drawing.Point(12, 46);
            this.lbRemise.Name = "lbRemise";
            this.lbRemise.Size = new System.Drawing.Size(420, 20);
            // lvDetvte
            this.lvDetvte.Columns.Add("Code", 100);
            this.lvDetvte.Columns.Add("Libellé", 190);
            this.lvDetvte.Columns.Add("Qté", 50);
            this.lvDetvte.Columns.Add("Prix", 80);
            this.lvDetvte.Columns.Add("Remise", 70);
            this.lvDetvte.Columns.Add("Montant", 90);
            this.lvDetvte.Location = new System.Drawing.Point(12, 70);
            this.lvDetvte.Name = "lvDetvte";
            this.lvDetvte.Size = new System.Drawing.Size(600, 260);
            // lvReglements
            this.lvReglements.Columns.Add("Règlement", 150);
            this.lvReglements.Columns.Add("Montant", 90);
            this.lvReglements.View = System.Windows.Forms.View.Details;
            this.lvReglements.Location = new System.Drawing.Point(12, 336);
            this.lvReglements.Name = "lvReglements";
            this.lvReglements.Size = new System.Drawing.Size(260, 110);
            // lbTotal, lbReste, lbClient, lbVendeur
            this.lbTotal.Font = new System.Drawing.Font("DejaVu Sans", 14F, System.Drawing.FontStyle.Bold);
            this.lbTotal.Location = new System.Drawing.Point(284, 336);
            this.lbTotal.Name = "lbTotal";
            this.lbTotal.Size = new System.Drawing.Size(328, 28);
            this.lbReste.Font = new System.Drawing.Font("DejaVu Sans", 12F);
            this.lbReste.Location = new System.Drawing.Point(284, 366);
            this.lbReste.Name = "lbReste";
            this.lbReste.Size = new System.Drawing.Size(328, 24);
            this.lbClient.Location = new System.Drawing.Point(284, 396);
            this.lbClient.Name = "lbClient";
            this.lbClient.Size = new System.Drawing.Size(328, 22);
            this.lbVendeur.Location = new System.Drawing.Point(284, 420);
            this.lbVendeur.Name = "lbVendeur";
            this.lbVendeur.Size = new System.Drawing.Size(328, 22);
            // cbTicket
            this.cbTicket.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTicket.Items.AddRange(new object[] { "Caisse", "Ticket", "Ticket client" });
            this.cbTicket.Location = new System.Drawing.Point(12, 456);
            this.cbTicket.Name = "cbTicket";
            this.cbTicket.Size = new System.Drawing.Size(130, 24);
            // bCloturer, bAttente
            this.bCloturer.Location = new System.Drawing.Point(152, 454);
            this.bCloturer.Name = "bCloturer";
            this.bCloturer.Size = new System.Drawing.Size(110, 28);
            this.bCloturer.Text = "Clôturer";
            this.bCloturer.Click += new System.EventHandler(this.bCloturer_Click);
            this.bAttente.Location = new System.Drawing.Point(268, 454);
            this.bAttente.Name = "bAttente";
            this.bAttente.Size = new System.Drawing.Size(130, 28);
            this.bAttente.Text = "Mettre en attente";
            this.bAttente.Click += new System.EventHandler(this.bAttente_Click);
            // tbMail, bEnvoyerTicket
            this.tbMail.Location = new System.Drawing.Point(404, 456);
            this.tbMail.Name = "tbMail";
            this.tbMail.Size = new System.Drawing.Size(100, 24);
            this.bEnvoyerTicket.Location = new System.Drawing.Point(508, 454);
            this.bEnvoyerTicket.Name = "bEnvoyerTicket";
            this.bEnvoyerTicket.Size = new System.Drawing.Size(104, 28);
            this.bEnvoyerTicket.Text = "Envoyer ticket";
            this.bEnvoyerTicket.Click += new System.EventHandler(this.bEnvoyerTicket_Click);
            // pTactileDroite, pTactileBas
            this.pTactileDroite.Location = new System.Drawing.Point(620, 70);
            this.pTactileDroite.Name = "pTactileDroite";
            this.pTactileDroite.Size = new System.Drawing.Size(140, 376);
            this.pTactileBas.Location = new System.Drawing.Point(12, 490);
            this.pTactileBas.Name = "pTactileBas";
            this.pTactileBas.Size = new System.Drawing.Size(748, 70);
            // FenetreVente
            this.ClientSize = new System.Drawing.Size(772, 570);
            this.Controls.Add(this.tbRecherche);
            this.Controls.Add(this.lbDebit);
            this.Controls.Add(this.lbPhase);
            this.Controls.Add(this.lbRemise);
            this.Controls.Add(this.lvDetvte);
            this.Controls.Add(this.lvReglements);
            this.Controls.Add(this.lbTotal);
            this.Controls.Add(this.lbReste);
            this.Controls.Add(this.lbClient);
            this.Controls.Add(this.lbVendeur);
            this.Controls.Add(this.cbTicket);
            this.Controls.Add(this.bCloturer);
            this.Controls.Add(this.bAttente);
            this.Controls.Add(this.tbMail);
            this.Controls.Add(this.bEnvoyerTicket);
            this.Controls.Add(this.pTactileDroite);
            this.Controls.Add(this.pTactileBas);
            this.Name = "FenetreVente";
            this.Text = "Caisse";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
