/*
 * Drives the sale screen. It holds the sale in progress and adds articles, sub-family lines,
 * vouchers, prepaid card loads and payments to it; it also parks or swaps that sale and resends
 * the ticket of the last closed one. Most changes go through _Action, which captures the current
 * sale, runs the change under a lock on it, then redraws and refocuses the search box.
 * AfficheDebit then derives the phase from the sale's content. InitNewDebit installs each new sale
 * and records the outgoing one as the last closed sale when it has a number and is not a clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AvForm;
using GestionVte.Tactile;
using ImpressionDirect;
using ImpressionDirect.Afficheur;
using LienSGBDM;
using LoadResources;
using norteRo;
using Polaris;
using RepGestionBase;
using torbeZo;
using static norteRo.QueVeuxTu;
using static Ventes.GestionVente;

namespace Ventes
{
    // Le contrôleur de l'écran de vente : le débit en cours, ce qu'on y ajoute, sa clôture (FinDeDebit) et ses sorties
    public partial class OVentesNF525
    {
        readonly FenetreVente _FenetreVente;
        readonly MetierJourneeVente _MetierJourneeVente;
        readonly GestionnaireRecherche _GestionnaireRecherche;
        MetierDebit _MetierDebit;
        // Le dernier débit clôturé, dont le ticket peut être renvoyé
        long? _DernierDebit;
        /// <summary>
        /// AfficheDebit recomputes this after every redraw; the setter lets the window force a
        /// phase.
        /// </summary>
        PhaseDeVente _PhaseDeVente = PhaseDeVente.Attente;
        List<ToucheTactilesXML.ToucheTactile> _TactileDeDroite, _TactileDeBas;
        int _TailleTactileDeDroite, _TailleTactileDeBas;
        /// <summary>
        /// Quantity multiplier for the next article, set by ChangeFactorisation. AddArticle and
        /// InitNewDebit reset it to 1.
        /// </summary>
        int _Facteur = 1;
        /// <summary>
        /// Discount taken from the last barcode query. AddArticle applies it once when the action
        /// is AjoutAvecPrix, then clears it.
        /// </summary>
        decimal _P100;

        public OVentesNF525(FenetreVente FenetreVente, MetierJourneeVente MetierJourneeVente)
        {
            _FenetreVente = FenetreVente;
            _MetierJourneeVente = MetierJourneeVente;
            _GestionnaireRecherche = new GestionnaireRecherche
            {
                Trouve = (q, r) =>
                {
                    // The query's P100 is stored before Add so that AddArticle can pick it up.
                    _P100 = ((QueVeuxTuTA)q).P100;
                    Add(r, _P100);
                },
                Inexistant = _CodeBarresInexistant
            };
            // The controller starts with an empty sale numbered within the day, so _MetierDebit is
            // set from construction on.
            InitNewDebit(null, null, false, "", null);
            AfficheDebit();
        }

        public MetierDebit Debit { get { return _MetierDebit; } }
        public PhaseDeVente Phase { get { return _PhaseDeVente; } set { _PhaseDeVente = value; } }
        // Ce qui reste à payer du débit (négatif : la monnaie à rendre)
        decimal RenduMonnaies { get { return _MetierDebit == null ? 0 : _MetierDebit.GetResteAPayer(); } }

        // Un nouveau débit (Debit, ou un débit vide numéroté dans la journée)
        void InitNewDebit(MetierDebit Debit, long? NoVendeur, bool GarderClient, string NomLogiciel, long? NoMembre)
        {
            // The outgoing sale becomes the one whose ticket can be resent only if it has a
            // line-of-sale number and is not a clone. This way, installing a resent clone does not
            // overwrite it.
            if (_MetierDebit != null && _MetierDebit.GetLigVteNoLigVte() != null && !_MetierDebit.IsClone)
                _DernierDebit = _MetierDebit.GetLigVteNoLigVte();
            if (Debit == null)
                using (var connexion = Utilisateur.Courant.Connexion())
                {
                    ContexteMetier c = new ContexteMetier(connexion);
                    // A fresh sale takes the day's next number on its own connection, which is
                    // closed once the sale is built.
                    Debit = new MetierDebit(c, _FenetreVente, ParamVente.OptionVente, _MetierJourneeVente, _MetierJourneeVente.ProchainNoDebit(c), MetierDebit.EnvoiLog.NonEnvoye);
                    Debit.SetNomLogiciel(NomLogiciel);
                }
            _MetierDebit = Debit;
            // A pending quantity multiplier does not carry over into the new sale.
            _Facteur = 1;
        }

        void AfficheDebit()
        {
            _FenetreVente.Affiche(_MetierDebit, _MetierJourneeVente.GetSymboleMonnaire());
            // Any payment gives Reglement; otherwise any line gives Vente; otherwise the phase is
            // Attente. For example, two lines and no payment give Vente.
            _PhaseDeVente = _MetierDebit.GetModRegs(true, null).Any() ? PhaseDeVente.Reglement : _MetierDebit.GetDetVtes().Count > 0 ? PhaseDeVente.Vente : PhaseDeVente.Attente;
            _FenetreVente.ChangementDePhase(_PhaseDeVente);
        }

        bool _IsAfficheur()
        {
            return ParamIDirect.OptionIDirect.PortAfficheur.IsParametrage;
        }

        void _AddAfficheurTotal()
        {
            if (!_IsAfficheur())
                return;
            // Runs only when a customer display is configured: the display is switched to sale
            // mode before the total is queued.
            GestionAfficheur.AfficheurEnCours.ModeVente = true;
            GestionAfficheur.AfficheurEnCours.QueueVente.Enqueue(new DonneeVente { Total = true, Symbole = _MetierJourneeVente.GetSymboleMonnaire(), PrixTotal = _MetierDebit.GetTotal(), Text = LoadPack.Translate("Total") });
        }

        void _AfficheurLigne(MetierDebit.DetVte Det)
        {
            if (_IsAfficheur() && Det != null)
                GestionAfficheur.AfficheurEnCours.QueueVente.Enqueue(new DonneeVente { Symbole = _MetierJourneeVente.GetSymboleMonnaire(), PrixTotal = Det.PVTSaisie, Text = Det.Libelle });
        }

        // Work sur le débit en cours hors du fil de l'interface, puis l'écran à jour
        void _Action(Action<ContexteFrontEnd> Work)
        {
            // The sale is captured now, so the lock holds the sale that was current when the
            // action was asked.
            MetierDebit debit = _MetierDebit;
            SGBDM.Action(_FenetreVente, c =>
            {
                lock (debit)
                    Work(c);
            }, t =>
            {
                AfficheDebit();
                _FenetreVente.ControlRecherche.Focus();
            });
        }

        void AddArticle(long? No_CritMod, long? No_LibTaille, string Code, TAction Action, int Quantite, decimal? Prix, int? Stock, bool Quarantaine)
        {
            // Quantity is multiplied by the pending factor: 1 after a factor of 3 gives 3. The
            // factor and discount are copied to locals and reset before the work runs, so the next
            // entry starts clean.
            int quantite = Quantite * _Facteur;
            decimal p100 = Action == TAction.AjoutAvecPrix ? _P100 : 0;
            _Facteur = 1;
            _P100 = 0;
            MetierDebit.DetVte det = null;
            _Action(c =>
            {
                det = _MetierDebit.AddArticle(c, No_CritMod, No_LibTaille, Code, quantite, Prix, Stock, Quarantaine);
                // The discount goes on the new line only when one was pending.
                if (p100 != 0)
                    _MetierDebit.ChangeSolde(det, p100, TAction.ChangeRemise);
                _AfficheurLigne(det);
            });
        }

        void AddSousFamille(RetourFreepry RetourFreepry)
        {
            _AddSousFamille(RetourFreepry.No_Sous_Famille, RetourFreepry.Prix);
        }

        void AddSousFamille(long No_Sous_Famille)
        {
            _AddSousFamille(No_Sous_Famille, null);
        }

        // Une ligne hors référence, au libellé de sa sous-famille
        void _AddSousFamille(long No_Sous_Famille, decimal? Prix)
        {
            _Action(c =>
            {
                // Adds a line with no article reference, whose quantity is the pending multiplier
                // and whose price is 0 when none is given. The multiplier is not reset here.
                MetierDebit.DetVte det = _MetierDebit.AddArticle(c, null, null, null, _Facteur, Prix ?? 0, null, false);
                // The sub-family label replaces the line's label when the query finds one; a null
                // result keeps the line's own label.
                det.Libelle = c.SqlQueryScalar<string>("SELECT libelle FROM sousfamille WHERE no_sous_famille = " + No_Sous_Famille) ?? det.Libelle;
            });
        }

        // Un bon repris en règlement, pour son montant
        void AddBon(long No_Bon)
        {
            _Action(c =>
            {
                // Only a voucher that is not in quarantine and not yet returned is matched; its
                // amount is added as a BON payment.
                decimal montant = c.SqlQueryScalar<decimal>("SELECT montant FROM bon WHERE quarantaine = 0 AND date_retour IS NULL AND no_bon = " + No_Bon);
                MetierDebit.ModReg modreg = _MetierDebit.AddReglement(c, "code = 'BON'", montant, null);
                // AddReglement may return null; no voucher code is set then.
                if (modreg != null)
                    modreg.VoucherCode = No_Bon.ToString();
            });
        }

        // Le chargement d'une carte prépayée
        void AddCarteInterne(RetourCarteInterne RetourCarteInterne)
        {
            _Action(c =>
            {
                MetierCPCarte carte = MetierCPCarte.Charge(c, RetourCarteInterne.No_CPCarte);
                // An unknown card adds nothing.
                if (carte == null)
                    return;
                MetierDebit.DetVte det = _MetierDebit.AddArticle(c, null, null, carte.Code, 1, RetourCarteInterne.Montant, null, false);
                det.Libelle = LoadPack.StringFormat("Carte prépayée {0}", carte.Code);
                // The line carries a payment naming the loaded card and the loaded amount.
                det.DonneeCartePrePayer = new MetierDebit.DonneeCarteInterne { ModReg = new MetierDebit.ModReg { MetierCPCarte = carte, Rg = RetourCarteInterne.Montant } };
            });
        }

        void ChangeClient(long No_Membre)
        {
            _Action(c => _MetierDebit.ChangeClient(c, No_Membre));
        }

        void ChangeCarte(long No_Carte)
        {
            MetierCarteClient carte = null;
            // The card is applied only if the lookup finds it; a missing card changes nothing.
            SGBDM.Action(_FenetreVente, c => carte = MetierCarteClient.LoadFromCarte(c, No_Carte), t =>
            {
                if (carte != null)
                    _NouvelleCarte(carte);
            });
        }

        void AddReglement(long No_Reglement)
        {
            _Action(c => _MetierDebit.AddReglement(c, "no_reglement = " + No_Reglement, null, null));
        }

        void AddReglement(string CodeReglement, decimal? Montant, decimal? Pourcentage)
        {
            // The code is escaped because it goes inside quotes in the filter text.
            _Action(c => _MetierDebit.AddReglement(c, "code = '" + _EchapperSQL(CodeReglement) + "'", Montant, Pourcentage));
        }

        void ChangeVendeur(long No_Vendeur)
        {
            _Action(c => _MetierDebit.ChangeVendeur(c, No_Vendeur));
        }

        // Sur la ligne choisie (la dernière sinon)
        void ChangeSolde(decimal Facteur, TAction Action)
        {
            // Uses the selected line, or else the last one; with no line nothing changes. This
            // change runs directly, not through _Action.
            MetierDebit.DetVte det = (_FenetreVente.ListDetvte.ChampDeReference as MetierDebit.DetVte) ?? _MetierDebit.GetDetVtes().LastOrDefault();
            if (det == null)
                return;
            _MetierDebit.ChangeSolde(det, Facteur, Action);
            AfficheDebit();
        }

        // La quantité de l'article suivant
        void ChangeFactorisation(decimal Facteur)
        {
            // The cast drops the fraction: 2.9 gives 2.
            _Facteur = (int)Facteur;
        }

        // Montre les claviers tactiles chargés : 0 les deux, 1 celui de droite, 2 celui du bas
        void Tactile(int Clavier)
        {
            // Any value other than 0, 1 or 2 shows both keyboards as well.
            if (Clavier != 2)
                _FenetreVente.AfficheTactile(true, _TactileDeDroite, _TailleTactileDeDroite);
            if (Clavier != 1)
                _FenetreVente.AfficheTactile(false, _TactileDeBas, _TailleTactileDeBas);
        }

        // Le débit rappelé remplace le débit en cours, mis en attente au nom de son vendeur s'il a des lignes
        void DebitEnAttenteVendeur(MetierDebit MetierDebit)
        {
            MetierDebit encours = _MetierDebit;
            // An empty outgoing sale is dropped, not parked.
            if (encours.GetDetVtes().Count > 0)
                SGBDM.Action(_FenetreVente, c => encours.MettreEnAttente(c), null);
            InitNewDebit(MetierDebit, null, false, "", null);
            AfficheDebit();
        }

        public void MettreEnAttente()
        {
            MetierDebit debit = _MetierDebit;
            // A sale with no lines or an empty seller label is refused, with a warning at the
            // search box. Otherwise it is parked, and an empty sale replaces it after the parking.
            if (debit.GetDetVtes().Count == 0 || debit.Vendeur.Libelle == "")
            {
                new VCtrlHotSpot(_FenetreVente.ControlRecherche, LoadPack.Translate("Attente"), LoadPack.Translate("Un débit se met en attente avec ses lignes et son vendeur."), VCtrlHotSpotMode.Warning);
                return;
            }
            SGBDM.Action(_FenetreVente, c => debit.MettreEnAttente(c), t =>
            {
                InitNewDebit(null, null, false, "", null);
                AfficheDebit();
            });
        }

        public void Cloturer()
        {
            FinDeDebit();
        }

        // Renvoie le ticket du dernier débit clôturé (un clone) à l'adresse Email
        public void EnvoyerTicket(string Email)
        {
            // Nothing is sent before a first sale has been closed, or while the current sale has
            // lines; this keeps a sale in progress from being replaced by the clone.
            if (_DernierDebit == null || _MetierDebit.GetDetVtes().Count > 0)
                return;
            MetierDebit clone = null;
            SGBDM.Action(_FenetreVente, c => clone = MetierDebit.Clone(c, _MetierJourneeVente, _DernierDebit.Value), t =>
            {
                string url = "";
                InitNewDebit(clone, null, false, "", null);
                // The clone becomes the current sale and its ticket is printed. An empty Email
                // falls back to the client's mail, or to an empty string.
                FinImpressionTicket(clone, clone, true, ref url, Email == "" ? clone.MailClient ?? "" : Email, 0);
            });
        }
    }
}
