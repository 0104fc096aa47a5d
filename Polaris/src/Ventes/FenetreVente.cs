/*
 * Thin view over an OVentesNF525 controller: the constructor opens the sales day on a connection
 * that is released at once and hands the day to the controller. Search entries, touch keys and
 * buttons are then forwarded to it. A typed percentage is held here until the next code. If
 * opening fails, OVentes stays null, Enter and the buttons do nothing, and the window closes once
 * it has loaded.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AvForm;
using LoadResources;
using norteRo;
using RepGestionBase;
using static Ventes.GestionVente;

namespace Ventes
{
    // L'écran de vente de la caisse : la recherche (un code, "20%" puis un code pour une remise, "CODE=montant" pour un règlement),
    // les lignes et les règlements du débit, sa phase, le mode du ticket ; son contrôleur est OVentesNF525
    public partial class FenetreVente : VForm
    {
        /// <summary>
        /// Pending discount from a "20%" entry, where 0 means none. It goes with the next typed
        /// code only and then returns to 0.
        /// </summary>
        decimal _P100;

        public OVentesNF525 OVentes { get; }

        public FenetreVente()
        {
            InitializeComponent();
            cbTicket.SelectedIndex = 1;
            try
            {
                MetierJourneeVente journee;
                using (var connexion = Polaris.Utilisateur.Courant.Connexion())
                    journee = MetierJourneeVente.Ouvre(new ContexteMetier(connexion));
                Text = LoadPack.StringFormat("Caisse - {0} - {1}", journee.GetNomMagasin(), journee.GetEntVteDateVte().ToString("d", LoadPack.CurrentCulture));
                OVentes = new OVentesNF525(this, journee);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, LoadPack.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Closing waits for Load and is then posted with BeginInvoke, so the window shuts
                // after the error box, once it has been shown.
                Load += (s, e) => BeginInvoke(new Action(Close));
            }
        }

        public FenetreVente GetForm() { return this; }
        public TextBox ControlRecherche { get { return tbRecherche; } }
        public ListeLignesVente ListDetvte { get { return lvDetvte; } }
        // 2 : le ticket du client qui a sa carte, aussi par e-mail ou Zenbevan
        public int Ticket { get { return cbTicket.SelectedIndex; } set { cbTicket.SelectedIndex = value; } }

        public Control GetControl(string Nom)
        {
            // Searches every nested child by name, and an unknown name returns the search box
            // instead of null.
            return Controls.Find(Nom, true).FirstOrDefault() ?? tbRecherche;
        }

        public void ChangementDePhase(PhaseDeVente Phase)
        {
            if (OVentes != null)
                OVentes.Phase = Phase;
            lbPhase.Text = LoadPack.Translate(Phase == PhaseDeVente.Attente ? "En attente" : Phase == PhaseDeVente.Vente ? "Vente" : "Règlement");
        }

        // Montre le débit : ses lignes, ses règlements, son total et ce qui reste à payer (ou à rendre)
        public void Affiche(MetierDebit Debit, string Symbole)
        {
            CultureInfo culture = LoadPack.CurrentCulture;
            // The chosen line is reselected after the rebuild by reference, so it stays selected
            // only while the debit returns the same DetVte objects.
            object choisie = lvDetvte.ChampDeReference;
            lvDetvte.BeginUpdate();
            lvDetvte.Items.Clear();
            foreach (MetierDebit.DetVte det in Debit.GetDetVtes())
            {
                // The discount cell is empty when Remise is 0; otherwise 12.5 shows as "12.5 %"
                // and 10 shows as "10 %".
                ListViewItem item = new ListViewItem(new[] { det.Code ?? "", det.Libelle ?? "", det.QT_Vte.ToString(culture), det.PVT.ToString("N2", culture), det.Remise == 0 ? "" : det.Remise.ToString("0.##", culture) + " %", det.PVTSaisie.ToString("N2", culture) }) { Tag = det };
                lvDetvte.Items.Add(item);
                item.Selected = det == choisie;
            }
            lvDetvte.EndUpdate();
            lvReglements.Items.Clear();
            foreach (MetierDebit.ModReg modreg in Debit.GetModRegs(true, null))
                lvReglements.Items.Add(new ListViewItem(new[] { modreg.Libelle ?? "", modreg.Rg.ToString("N2", culture) }) { Tag = modreg });
            decimal reste = Debit.GetResteAPayer();
            lbTotal.Text = LoadPack.StringFormat("Total : {0} {1}", Debit.GetTotal().ToString("N2", culture), Symbole);
            // A negative remainder is change to give back, so -2.00 shows as "Rendu monnaie :
            // 2.00", while zero still reads as remaining to pay.
            lbReste.Text = reste >= 0 ? LoadPack.StringFormat("Reste à payer : {0} {1}", reste.ToString("N2", culture), Symbole) : LoadPack.StringFormat("Rendu monnaie : {0} {1}", (-reste).ToString("N2", culture), Symbole);
            lbClient.Text = LoadPack.StringFormat("Client : {0}", Debit.Client.Libelle);
            lbVendeur.Text = LoadPack.StringFormat("Vendeur : {0}", Debit.Vendeur.Libelle);
            lbDebit.Text = LoadPack.StringFormat("Débit n°{0}", Debit.GetNoDebit());
            // Rebuilt here too, so a redraw keeps showing a discount that was typed but not yet
            // used.
            lbRemise.Text = _P100 == 0 ? "" : LoadPack.StringFormat("Remise de {0} % sur l'article suivant", _P100.ToString("0.##", culture));
        }

        // Les claviers tactiles : Touches à droite (Droite) ou en bas
        public void AfficheTactile(bool Droite, System.Collections.Generic.List<GestionVte.Tactile.ToucheTactilesXML.ToucheTactile> Touches, int Taille)
        {
            FlowLayoutPanel panneau = Droite ? pTactileDroite : pTactileBas;
            panneau.Controls.Clear();
            foreach (var touche in Touches ?? new System.Collections.Generic.List<GestionVte.Tactile.ToucheTactilesXML.ToucheTactile>())
            {
                Button bouton = new Button { Text = touche.Libelle, Width = Taille, Height = Taille, Tag = touche.Recherche };
                // A key sends its stored search text through the two-argument Add, so the pending
                // _P100 is neither applied nor cleared.
                bouton.Click += (s, e) => OVentes.Add((string)((Button)s).Tag, (Control)s);
                panneau.Controls.Add(bouton);
            }
        }

        void tbRecherche_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter with a controller is handled, and the box is cleared before the entry is
            // processed.
            if (e.KeyCode != Keys.Enter || OVentes == null)
                return;
            e.SuppressKeyPress = true;
            string texte = tbRecherche.Text.Trim();
            tbRecherche.Text = "";
            // Matches a whole entry such as "20%" or "12,5%". Digits must come before the
            // separator, so ",5%" fails and goes to Add as plain text.
            Match pourcentage = Regex.Match(texte, @"^(\d+(?:[.,]\d+)?)%$");
            if (pourcentage.Success)
            {
                // The comma becomes a point before an invariant parse, so "12,5%" gives 12.5 in
                // any culture. A new percentage replaces the old one.
                _P100 = decimal.Parse(pourcentage.Groups[1].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
                lbRemise.Text = LoadPack.StringFormat("Remise de {0} % sur l'article suivant", _P100.ToString("0.##", LoadPack.CurrentCulture));
                return;
            }
            if (texte == "")
                return;
            decimal p100 = _P100;
            // Reset before Add, so the discount serves this one entry even if Add throws.
            _P100 = 0;
            OVentes.Add(texte, tbRecherche, p100);
        }

        /// <summary>
        /// Each button forwards to the controller only when it exists.
        /// </summary>
        void bCloturer_Click(object sender, EventArgs e)
        {
            OVentes?.Cloturer();
        }

        void bAttente_Click(object sender, EventArgs e)
        {
            OVentes?.MettreEnAttente();
        }

        void bEnvoyerTicket_Click(object sender, EventArgs e)
        {
            OVentes?.EnvoyerTicket(tbMail.Text.Trim());
        }
    }
}
