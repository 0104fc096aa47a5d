/*
 * Holds one till sale in memory: article lines with price, quantity and percentage discount,
 * payments, client, card and seller, with totals computed on demand from the lines. AddArticle,
 * ChangeSolde and AddReglement build the sale, and ListCheckData or CheckData list what blocks
 * closing. Sauvegarde writes it through _Ecrit as one ligvte row with its detvte and modreg
 * children and logs it to the NF525 journal; ImpressionTicket, TicketLignes and Rapport render it.
 * MettreEnAttente writes it under the seller's name with debit number 0, and
 * ChargerDebitAttenteVendeur reloads and deletes such a row. Clone reloads a written sale for
 * reprinting, and each constructor call stores the instance in the static unDebit.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CustomReports;
using GestionVteBis.TicketService;
using ImpressionDirect;
using IOLicence;
using LoadResources;
using logger;
using ManagedReports;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;
using torbeZo;
using Ventes;
using static norteRo.QueVeuxTu;

namespace norteRo
{
    // Un débit de la caisse : ses lignes d'articles (prix, quantité, remise), ses règlements, sa carte, son client, son vendeur.
    // Sa clôture l'écrit en une opération du réplicateur (ligvte, ses detvte et ses modreg) avec son entrée au journal NF525 ;
    // mis en attente par un vendeur, il est écrit avec son nom (ligvte.attente) jusqu'à ce qu'on le rappelle.
    public class MetierDebit : IReportSource
    {
        public enum EnvoiLog { NonEnvoye, Envoye }

        /// <summary>
        /// Exception whose message is the description of the EnumMessages value with the same
        /// number; CE keeps that number as a UEG_Error.
        /// </summary>
        public class ErreurDebit : Exception
        {
            public UEG_Error CE { get; }

            public ErreurDebit(int No) : base(EnumDescriptionMessage(No))
            {
                CE = new UEG_Error(No);
            }
        }

        public class CheckParameters
        {
            public object MainError { get; set; }
        }

        /// <summary>
        /// Passed to the CheckData handler once per blocking error.
        /// </summary>
        public class CheckDebitEventArgs : EventArgs
        {
            public ErreurDebit Ex { get; set; }
            public CheckParameters Parameters { get; set; }
        }

        public delegate void CheckDebitEventHandler(object sender, CheckDebitEventArgs e);

        // Le fil qui attend les périphériques de paiement et de fidélité
        public static class ThreadAttente
        {
            public static ULog Log => ULog.AppLog;
        }

        // Le débit ouvert en dernier sur ce poste
        public static MetierDebit unDebit;

        /// <summary>
        /// A number and its display name. Libelle stays empty when no name is known, and the ticket
        /// omits empty names.
        /// </summary>
        public class ValeurRecherche
        {
            public long? Val_RechercheNo { get; set; }
            public string Libelle { get; set; } = "";
        }

        public class DonneeCarteInterne
        {
            public ModReg ModReg { get; set; }
        }

        /// <summary>
        /// One payment line. Rg is the amount and can be negative when it was taken from a negative
        /// remaining amount. VoucherCode is filled by Sauvegarde for deferred payment modes.
        /// </summary>
        public class ModReg
        {
            public long No_Reglement { get; set; }
            public string Code { get; set; }
            public string Libelle { get; set; }
            public int TypeReglement { get; set; }
            public ComportementReglement ComportementReglement { get; set; }
            public decimal Rg { get; set; }
            public string VoucherCode { get; set; }
            public MetierCPCarte MetierCPCarte { get; set; }
        }

        /// <summary>
        /// One article line; No_DetVte is null until the line is written or reloaded.
        /// </summary>
        public class DetVte
        {
            public long? No_DetVte { get; set; }
            public long? No_Article { get; set; }
            public long? No_CritMod { get; set; }
            public long? No_LibTaille { get; set; }
            public string Code { get; set; }
            public string Libelle { get; set; }
            public string SystemeMetrique { get; set; } = "";
            public string TailleEnVente { get; set; } = "";
            public int QT_Vte { get; set; } = 1;
            // Prix unitaire TTC et remise en pourcentage
            public decimal PVT { get; set; }
            public decimal Remise { get; set; }
            public int? Stock { get; set; }
            public bool Quarantaine { get; set; }
            public MetierTicketService TicketService { get; set; }
            public DonneeCarteInterne DonneeCartePrePayer { get; set; }

            // Le montant TTC de la ligne
            public decimal PVTSaisie
            {
                // Example: PVT 19.99, quantity 3 and discount 10 give 59.97 × 90 / 100 = 53.973,
                // rounded to 53.97; halves round away from zero.
                get { return Math.Round(PVT * QT_Vte * (100 - Remise) / 100, 2, MidpointRounding.AwayFromZero); }
            }

            public bool IsDonneeCarteInterne
            {
                get { return DonneeCartePrePayer != null; }
            }

            public bool IsService() { return TicketService != null; }
            public MetierTicketService GetMetierTicketService() { return TicketService; }
            public long? GetNoDetVte() { return No_DetVte; }
        }

        // Insertion qui retient le numéro de la ligne écrite
        class InsertNo : InstructionInsert
        {
            public string No;

            public InsertNo(string Table, Field[] Fields) : base(Table, Fields)
            {
            }

            protected internal override string Applique(DbCommand Command, Field CleParent)
            {
                return No = base.Applique(Command, CleParent);
            }
        }

        readonly ContexteMetier _Contexte;
        readonly MetierJourneeVente _Journee;
        readonly List<DetVte> _DetVtes = new List<DetVte>();
        readonly List<ModReg> _ModRegs = new List<ModReg>();
        /// <summary>
        /// Rights the sale needs before closing, added by discounts, each right only once.
        /// </summary>
        readonly List<QDroit> _Droits = new List<QDroit>();
        /// <summary>
        /// The debit number printed on tickets and written as n_debit.
        /// </summary>
        long _NoDebit;
        /// <summary>
        /// The sales day header (entvte) the debit is written under; 0 when built without a day.
        /// </summary>
        long _NoEntVte;
        /// <summary>
        /// Null until the debit is written or reloaded; ImpressionTicket checks it to decide
        /// whether to write first.
        /// </summary>
        long? _NoLigVte;
        long? _NoMembre;
        bool _Exterieur;
        string _NomLogiciel = "";

        public OptionVente Param { get; }
        public EnvoiLog Envoi { get; }
        public ValeurRecherche Vendeur { get; } = new ValeurRecherche();
        public ValeurRecherche Client { get; } = new ValeurRecherche();
        public string MailClient { get; private set; }
        public MetierCarteClient MetierCarteClient { get; private set; }
        public bool IsClone { get; private set; }
        // Les attentes longues des périphériques pendant ce débit
        public int Flg_AttenteJLong_Nb { get; private set; }

        public MetierDebit(ContexteMetier c, Form Fenetre, OptionVente Param, MetierJourneeVente Journee, long NoDebit, EnvoiLog Envoi)
        {
            _Contexte = c;
            _Journee = Journee;
            _NoEntVte = Journee?.GetEntVteNoEntVte() ?? 0;
            _NoDebit = NoDebit;
            this.Param = Param;
            this.Envoi = Envoi;
            unDebit = this;
        }

        static string EnumDescriptionMessage(int No)
        {
            return TemplateObjet.EnumDescription.ReturnDescription((EnumMessages)No);
        }

        /// <summary>
        /// Formats a decimal with a dot separator whatever the current culture.
        /// </summary>
        static string Sql(decimal Valeur)
        {
            return Valeur.ToString(CultureInfo.InvariantCulture);
        }

        #region Lignes, client, vendeur, règlements
        public List<DetVte> GetDetVtes() { return _DetVtes; }
        public long GetNoDebit() { return _NoDebit; }
        public long? GetLigVteNoLigVte() { return _NoLigVte; }
        public bool GetLigVteExterieur() { return _Exterieur; }
        public void SetNomLogiciel(string Nom) { _NomLogiciel = Nom; }
        public List<QDroit> GetDroit() { return _Droits; }
        public bool IsCarte() { return MetierCarteClient != null; }
        // Un client qui a sa carte
        public bool IsMembre() { return _NoMembre != null && MetierCarteClient != null; }
        public long? GetNoMembre() { return _NoMembre; }
        // L'association du client à ses photos : aucune ici
        public object GetAssoCliPhoto() { return null; }

        // Ajoute la ligne d'un article (No_CritMod null : article non référencé, au prix Prix) ; Prix remplace le prix du magasin
        public DetVte AddArticle(ContexteMetier c, long? No_CritMod, long? No_LibTaille, string Code, int Quantite, decimal? Prix, int? Stock, bool Quarantaine)
        {
            DetVte det = new DetVte { No_CritMod = No_CritMod, No_LibTaille = No_LibTaille, Code = Code, QT_Vte = Quantite, Stock = Stock, Quarantaine = Quarantaine, Libelle = LoadPack.Translate("Article non référencé") };
            if (No_CritMod != null)
            {
                long? noModele = null;
                c.SQLReader(string.Format(@"SELECT a.no_article, a.pva, m.libelle, lt.libelle, cm.no_modele FROM critmod cm LEFT JOIN modele m USING(no_modele)
                    LEFT JOIN article a ON a.no_critmod = cm.no_critmod AND a.no_magasin = {1}{2} LEFT JOIN libtaille lt ON lt.no_libtaille = a.no_libtaille
                    WHERE cm.no_critmod = {0} ORDER BY a.no_article LIMIT 1", No_CritMod, _Journee.GetEntVteNoMagasin(), No_LibTaille == null ? "" : " AND a.no_libtaille = " + No_LibTaille),
                    data =>
                    {
                        det.No_Article = data.DataReader.GetValue(0) as long?;
                        det.PVT = data.DataReader.GetValue(1) as decimal? ?? 0;
                        det.Libelle = data.DataReader.GetString(2) ?? Code;
                        det.TailleEnVente = data.DataReader.GetString(3) ?? "";
                        noModele = data.DataReader.GetValue(4) as long?;
                    });
                // A model may carry a service ticket, loaded from the model number.
                if (noModele != null)
                    det.TicketService = MetierTicketService.Charge(c, noModele.Value);
            }
            if (Prix != null)
                det.PVT = Prix.Value;
            _DetVtes.Add(det);
            return det;
        }

        // Change la quantité, le prix ou la remise d'une ligne ; une remise demande son droit à la clôture
        public void ChangeSolde(DetVte Det, decimal Facteur, TAction Action)
        {
            // Depending on Action, Facteur is a quantity, a unit price, a line total, a price
            // before tax or a discount percentage; any other action changes nothing.
            switch (Action)
            {
                case TAction.ChangeQT:
                    // The cast truncates, so 2.7 becomes 2.
                    Det.QT_Vte = (int)Facteur;
                    break;
                case TAction.ChangePVT:
                    Det.PVT = Facteur;
                    break;
                case TAction.ChangePXQ:
                    // A line total is turned into a unit price: 30 over quantity 4 gives 7.5. With
                    // quantity 0 the total is kept as the unit price, so no division by zero
                    // occurs.
                    Det.PVT = Det.QT_Vte == 0 ? Facteur : Facteur / Det.QT_Vte;
                    break;
                case TAction.ChangePVHT:
                    // Converts a price before tax into one with tax: 10 at rate 20 gives 12.00,
                    // using the default banker's rounding.
                    Det.PVT = Math.Round(Facteur * (1 + TauxTVA / 100), 2);
                    break;
                case TAction.ChangeRemise:
                    Det.Remise = Facteur;
                    // The discount right is added once, whatever the number of discounted lines.
                    if (!_Droits.Any(d => d.Droit == CSTRights.VENTE_REMISE))
                        _Droits.Add(new QDroit(CSTRights.VENTE_REMISE, CSTRights.VALIDER_VENTE_REMISE));
                    break;
            }
        }

        public decimal TauxTVA
        {
            // Read from the user parameters on every access, 20 when absent; it is parsed with the
            // invariant culture, so 5.5 must use a dot.
            get { return decimal.Parse(_Contexte.UserParams.GetParametre("TauxTVA") ?? "20", CultureInfo.InvariantCulture); }
        }

        public decimal GetTotal() { return _DetVtes.Sum(d => d.PVTSaisie); }
        public decimal GetTotalRegle() { return _ModRegs.Sum(m => m.Rg); }
        // Ce qui reste à payer (négatif : la monnaie à rendre)
        public decimal GetResteAPayer() { return GetTotal() - GetTotalRegle(); }

        // Ajoute un règlement : Montant, ou Pourcentage du reste à payer, ou tout le reste
        public ModReg AddReglement(ContexteMetier c, string Where, decimal? Montant, decimal? Pourcentage)
        {
            ModReg modreg = null;
            c.SQLReader("SELECT no_reglement, code, libelle, type, comportement FROM reglement WHERE " + Where + " LIMIT 1", data =>
            {
                modreg = new ModReg
                {
                    No_Reglement = Convert.ToInt64(data.DataReader.GetValue(0)),
                    Code = data.DataReader.GetString(1),
                    Libelle = data.DataReader.GetString(2) ?? data.DataReader.GetString(1),
                    TypeReglement = Convert.ToInt32(data.DataReader.GetValue(3)),
                    ComportementReglement = (ComportementReglement)Convert.ToInt32(data.DataReader.GetValue(4))
                };
            });
            if (modreg == null)
                return null;
            decimal reste = GetResteAPayer();
            modreg.Rg = Montant ?? (Pourcentage != null ? Math.Round(reste * Pourcentage.Value / 100, 2, MidpointRounding.AwayFromZero) : reste);
            _ModRegs.Add(modreg);
            return modreg;
        }

        public IEnumerable<ModReg> GetModRegs(bool AvecRendu, string Code)
        {
            // Without AvecRendu, zero and negative amounts (change given back) are left out; a
            // null Code keeps every mode.
            return _ModRegs.Where(m => (Code == null || m.Code == Code) && (AvecRendu || m.Rg > 0)).ToList();
        }

        public ModReg RechercherReg(ComportementReglement Comportement, string Code)
        {
            // Returns the first payment whose behaviour flags share any bit with Comportement.
            return _ModRegs.FirstOrDefault(m => (m.ComportementReglement & Comportement) != 0 && (Code == null || m.Code == Code));
        }

        public void AddCarte(ContexteMetier c, MetierCarteClient Carte)
        {
            // The client becomes the card's member, and the card itself is kept.
            _ChangeClient(c, Carte.GetCarteClientNoMembre());
            MetierCarteClient = Carte;
        }

        // Le client, avec sa première carte s'il en a une
        public void ChangeClient(ContexteMetier c, long? No_Membre)
        {
            _ChangeClient(c, No_Membre);
            // Picks the lowest-numbered card of the member with quarantaine = 0. A null member, or
            // one without such a card, clears the card.
            long? carte = No_Membre == null ? null : c.SqlQueryScalar<long?>("SELECT no_carte FROM carte WHERE quarantaine = 0 AND no_membre = " + No_Membre + " ORDER BY no_carte LIMIT 1");
            MetierCarteClient = carte == null ? null : MetierCarteClient.LoadFromCarte(c, carte.Value);
        }

        void _ChangeClient(ContexteMetier c, long? No_Membre)
        {
            // Resets the name and mail first, so an unknown member leaves the name empty and the
            // mail null.
            _NoMembre = No_Membre;
            Client.Val_RechercheNo = No_Membre;
            Client.Libelle = "";
            MailClient = null;
            if (No_Membre != null)
                c.SQLReader("SELECT trim(COALESCE(nom, '') || ' ' || COALESCE(prenom, '')), mail FROM membre WHERE no_membre = " + No_Membre, data =>
                {
                    Client.Libelle = data.DataReader.GetString(0);
                    MailClient = data.DataReader.GetString(1);
                });
        }

        public void ChangeVendeur(ContexteMetier c, long? No_Vendeur)
        {
            Vendeur.Val_RechercheNo = No_Vendeur;
            // A null seller or an unknown number gives an empty name.
            Vendeur.Libelle = No_Vendeur == null ? "" : c.SqlQueryScalar<string>("SELECT nom FROM vendeur WHERE no_vendeur = " + No_Vendeur) ?? "";
        }
        #endregion

        #region Contrôle et écriture
        // Les erreurs qui empêchent la clôture du débit
        public List<int> ListCheckData(ContexteMetier c)
        {
            // Checks, in this order: no line, a line with quantity 0, an unpaid remainder, and an
            // overpayment with no payment mode able to give change. Example: a total of 50 with 60
            // paid leaves -10, accepted only if a payment has the RenduMonnaie flag; a remainder
            // of exactly 0 passes.
            List<int> erreurs = new List<int>();
            if (_DetVtes.Count == 0)
                erreurs.Add(CST_ERREUR.DEBIT_VIDE);
            if (_DetVtes.Any(d => d.QT_Vte == 0))
                erreurs.Add(CST_ERREUR.QUANTITE_NULLE);
            decimal reste = GetResteAPayer();
            if (reste > 0)
                erreurs.Add(CST_ERREUR.REGLEMENT_INSUFFISANT);
            else if (reste < 0 && RechercherReg(ComportementReglement.RenduMonnaie, null) == null)
                erreurs.Add(CST_ERREUR.RENDU_IMPOSSIBLE);
            return erreurs;
        }

        // Handler reçoit chaque erreur (son numéro dans Ex.CE, le journal du contexte dans Parameters.MainError)
        public bool CheckData(ContexteMetier c, CheckDebitEventHandler Handler)
        {
            // Calls Handler once per error with the context's logs and returns true only when the
            // list is empty; a null Handler just skips the calls.
            List<int> erreurs = ListCheckData(c);
            foreach (int erreur in erreurs)
                Handler?.Invoke(this, new CheckDebitEventArgs { Ex = new ErreurDebit(erreur), Parameters = new CheckParameters { MainError = new CMetier.ErrorData { Uex = c.ProgressTraitment.Logs } } });
            return erreurs.Count == 0;
        }

        /// <summary>
        /// Runs one root instruction, with its child instructions, as one operation on a pooled
        /// connection. The connection is released even when the operation throws.
        /// </summary>
        static void Ecrit(ContexteMetier c, Instruction Instruction)
        {
            Operation operation = new Operation();
            operation.Instructions.Add(Instruction);
            DbConnection connexion = c.Pool.GetConnection();
            try
            {
                operation.TraitementOperation(c.ProgressTraitment, null, connexion);
            }
            finally
            {
                c.Pool.ReleaseConnection(connexion);
            }
        }

        // Le débit (Attente : le vendeur qui le met en attente, sinon null), ses lignes et ses règlements, en une opération
        long _Ecrit(ContexteMetier c, string Attente)
        {
            // A held debit is written with n_debit 0 and the seller name in attente, while a
            // closed one gets its debit number and a null attente. pvtht sums the per-line rounded
            // values (12.00 at rate 20 gives 10.00). remisettc is gross minus net, e.g. 19.99 × 3
            // − 53.97 = 6.00.
            InsertNo ligvte = new InsertNo("ligvte", new[]
            {
                new Field("no_entvte", _NoEntVte), new Field("n_debit", Attente == null ? _NoDebit : 0), new Field("heure", DateTime.Now),
                new Field("no_carte", MetierCarteClient?.GetCarteClientNoCarte()), new Field("no_client", _NoMembre), new Field("no_vendeur", Vendeur.Val_RechercheNo),
                new Field("pvtttc", GetTotal()), new Field("pvtht", _DetVtes.Sum(d => Math.Round(d.PVTSaisie / (1 + TauxTVA / 100), 2))),
                new Field("remisettc", _DetVtes.Sum(d => d.PVT * d.QT_Vte - d.PVTSaisie)), new Field("attente", Attente)
            });
            // code_ligne numbers the lines from 1 in list order, and _Charge reads them back in
            // that order.
            int n = 0;
            foreach (DetVte d in _DetVtes)
                ligvte.Instructions.Add(new InsertNo("detvte", new[]
                {
                    new Field("no_ligvte", ""), new Field("no_article", d.No_Article),
                    new Field("code", d.Code), new Field("libelle", d.Libelle), new Field("code_ligne", ++n), new Field("qt_vte", d.QT_Vte), new Field("pvt", d.PVT),
                    new Field("remise", d.Remise), new Field("pvtttc", d.PVTSaisie), new Field("pvtht", Math.Round(d.PVTSaisie / (1 + TauxTVA / 100), 2)), new Field("tva", TauxTVA),
                    new Field("remiseartttc", d.PVT * d.QT_Vte - d.PVTSaisie), new Field("date_vte", _Journee.GetEntVteDateVte()), new Field("no_vendeur", Vendeur.Val_RechercheNo)
                }));
            // Payments use a plain InstructionInsert, so only the detvte inserts are InsertNo
            // children; the pairing below depends on this. valeurdevise is written with the same
            // amount as rg.
            foreach (ModReg m in _ModRegs)
                ligvte.Instructions.Add(new InstructionInsert("modreg", new[] { new Field("no_ligvte", ""), new Field("no_reglement", m.No_Reglement), new Field("rg", m.Rg), new Field("valeurdevise", m.Rg) }));
            Ecrit(c, ligvte);
            // Pairs lines and detvte inserts by position to store each written line number.
            foreach (var p in _DetVtes.Zip(ligvte.Instructions.OfType<InsertNo>(), (d, i) => new { d, i }))
                p.d.No_DetVte = Convert.ToInt64(p.i.No);
            return Convert.ToInt64(ligvte.No);
        }

        // La clôture : le débit écrit, son entrée au journal NF525
        public void Sauvegarde(ContexteMetier c)
        {
            // Writes the debit first, because the numbers below are derived from its ligvte
            // number.
            _NoLigVte = _Ecrit(c, null);
            int i = 0;
            // Each deferred payment mode gets a voucher code made of the NF525 document number and
            // a counter from 1, e.g. document-1, document-2.
            foreach (ModReg m in _ModRegs.Where(m => (m.ComportementReglement & ComportementReglement.Differe) != 0))
                m.VoucherCode = Signature.FormatNF525DocumentNoInterne(_NoLigVte.Value) + "-" + ++i;
            // The journal entry summarizes document, debit number, date, store, line count, total
            // and the amount per payment, formatted with the invariant culture.
            c.ProgressTraitment.Logs.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.Vente, string.Format(CultureInfo.InvariantCulture, "Débit {0} n°{1} du {2:yyyy-MM-dd}, magasin {3} : {4} lignes, total TTC {5:0.00}, réglé {6:0.00} ({7})",
                Signature.FormatNF525DocumentNoInterne(_NoLigVte.Value), _NoDebit, _Journee.GetEntVteDateVte(), _Journee.GetEntVteNoMagasin(), _DetVtes.Count, GetTotal(), GetTotalRegle(),
                string.Join(", ", _ModRegs.Select(m => m.Code + " " + m.Rg.ToString("0.00", CultureInfo.InvariantCulture)))));
        }

        // Écrit le débit s'il ne l'est pas (clôture), puis l'imprime sur l'imprimante de tickets (un duplicata pour un clone)
        public void ImpressionTicket(ContexteMetier c)
        {
            // A clone or an already closed debit has _NoLigVte set and is not written again.
            if (_NoLigVte == null)
                Sauvegarde(c);
            string document = Signature.FormatNF525DocumentNoInterne(_NoLigVte.Value);
            // Without a ticket printer the failure is logged in the NF525 journal and nothing
            // prints, but the debit stays written.
            if (!ParamIDirect.OptionIDirect.PortTicket.IsParametrage)
            {
                c.ProgressTraitment.Logs.NF525.Audit150_ImprimanteIndisponible(string.Format("Impression ticket {0} impossible : aucune imprimante de tickets", document));
                return;
            }
            ImprimanteFichier.Imprime(ParamIDirect.OptionIDirect.PortTicket, TicketLignes(false));
            // A clone is journaled as a duplicate, any other debit as a ticket.
            c.ProgressTraitment.Logs.NF525.AuditFonctionEditeur(IsClone ? FonctionEditeurAuditNF525.Duplicata : FonctionEditeurAuditNF525.Ticket, string.Format(CultureInfo.InvariantCulture, "Ticket {0} n°{1}, total TTC {2:0.00}", document, _NoDebit, GetTotal()));
        }

        // Les lignes du ticket
        public List<string> TicketLignes(bool ModeEcole)
        {
            // Lists store name and city, optional school-mode and duplicate notices, the ticket
            // line, then seller and client when named. After them come one line per article, the
            // total, each payment and the change when overpaid. An article reads like "Pull 2 x
            // 19.99 -10% = 35.98 €" in a dot-decimal culture, with the discount part shown only
            // when non-zero. Before the debit is written, the ticket number part is empty.
            CultureInfo culture = LoadPack.CurrentCulture;
            string symbole = _Journee.GetSymboleMonnaire();
            List<string> lignes = new List<string> { _Journee.GetNomMagasin(), _Journee.GetVilleMagasin() };
            if (ModeEcole)
                lignes.Add(LoadPack.Translate("MODE ÉCOLE - ticket sans valeur"));
            if (IsClone)
                lignes.Add(LoadPack.Translate("DUPLICATA"));
            lignes.Add(LoadPack.StringFormat("Ticket {0} - débit n°{1} - {2}", _NoLigVte == null ? "" : Signature.FormatNF525DocumentNoInterne(_NoLigVte.Value), _NoDebit, _Journee.GetEntVteDateVte().ToString("d", culture)));
            if (Vendeur.Libelle != "")
                lignes.Add(LoadPack.StringFormat("Vendeur : {0}", Vendeur.Libelle));
            if (Client.Libelle != "")
                lignes.Add(LoadPack.StringFormat("Client : {0}", Client.Libelle));
            foreach (DetVte d in _DetVtes)
                lignes.Add(string.Format(culture, "{0} {1} x {2:N2}{3} = {4:N2} {5}", d.Libelle, d.QT_Vte, d.PVT, d.Remise != 0 ? string.Format(culture, " -{0:0.##}%", d.Remise) : "", d.PVTSaisie, symbole));
            lignes.Add(string.Format(culture, "{0} : {1:N2} {2}", LoadPack.Translate("Total TTC"), GetTotal(), symbole));
            foreach (ModReg m in _ModRegs)
                lignes.Add(string.Format(culture, "{0} : {1:N2} {2}", m.Libelle, m.Rg, symbole));
            // Change is printed as the positive opposite of the remainder, so -10 prints 10.
            if (GetResteAPayer() < 0)
                lignes.Add(string.Format(culture, "{0} : {1:N2} {2}", LoadPack.Translate("Rendu monnaie"), -GetResteAPayer(), symbole));
            return lignes;
        }

        // Le ticket Zenbevan : les lignes du débit en PDF, sous le nom de son rapport
        public CustomReportFormater Rapport(ContexteMetier c, Objet.ReportParam Param, object[] Parametres)
        {
            CultureInfo culture = LoadPack.CurrentCulture;
            global::VReport.VReport report = new global::VReport.VReport(c) { Options = global::VReport.Constantes.ReportOptions.Title };
            report.SetName(culture, Param.Rapport);
            report.RefTitle = new global::VReport.Configuration.LocalizableString();
            report.RefTitle[culture] = LoadPack.Translate("Article");
            report.LevelsDesc.Add(new global::VReport.Configuration.LevelParameter(culture, 0, "ligne", report.RefTitle[culture], "", "", global::VReport.Constantes.ElementFieldType.eText));
            report.ColumnsDesc.Add(new global::VReport.Configuration.ColumnParameter(culture, 1, "qt", LoadPack.Translate("Quantité"), "", "", global::VReport.Constantes.ElementFieldType.eText, global::VReport.Constantes.VReportAgregatMode.None));
            report.ColumnsDesc.Add(new global::VReport.Configuration.ColumnParameter(culture, 2, "ttc", LoadPack.Translate("Montant TTC"), "", "", global::VReport.Constantes.ElementFieldType.eMonetary, global::VReport.Constantes.VReportAgregatMode.Total));
            global::VReport.ReportDatas.DataSet datas = new global::VReport.ReportDatas.DataSet(c, report, culture);
            foreach (DetVte d in _DetVtes)
                datas.AddData(new object[] { d.Libelle, d.QT_Vte.ToString(culture), d.PVTSaisie });
            CustomReportFormater formater = new CustomReportFormater(false, null);
            new CustomReport(Param.Rapport, datas, TicketLignes(false).Take(3).ToArray(), new string[0]).RenderInto(c, formater);
            return formater;
        }
        #endregion

        #region Attente et rappel
        // Met le débit en attente au nom de son vendeur
        public void MettreEnAttente(ContexteMetier c)
        {
            // Writes the debit and its payments under the seller's display name with debit number
            // 0. _NoLigVte is not set, so the debit stays open in memory.
            _Ecrit(c, Vendeur.Libelle);
        }

        public static bool IsAttente(ContexteMetier c, string Nom)
        {
            // Counts the held debits under a name; quotes are doubled so the name stays a single
            // SQL literal.
            return c.SqlQueryScalar<long>("SELECT count(*) FROM ligvte WHERE attente = '" + Nom.Replace("'", "''") + "'") > 0;
        }

        // La journée où le débit sera écrit : celle de la caisse (JourneeEnCours), sinon la plus récente du magasin
        public void Charge_entvte(int NoCaisse, object Filtre, bool JourneeEnCours)
        {
            // The latest sales day of the store is chosen by date_vte.
            _NoEntVte = JourneeEnCours ? _Journee.GetEntVteNoEntVte() : _Contexte.SqlQueryScalar<long>("SELECT no_entvte FROM entvte WHERE no_magasin = " + _Journee.GetEntVteNoMagasin() + " ORDER BY date_vte DESC LIMIT 1");
        }

        // Reprend le premier débit que le vendeur Nom a mis en attente ; il quitte l'attente
        public void ChargerDebitAttenteVendeur(string Nom)
        {
            long? no = _Contexte.SqlQueryScalar<long?>("SELECT no_ligvte FROM ligvte WHERE attente = '" + Nom.Replace("'", "''") + "' ORDER BY no_ligvte LIMIT 1");
            if (no == null)
                return;
            _Charge(_Contexte, no.Value);
            InstructionDelete ligvte = new InstructionDelete("ligvte", no.ToString());
            foreach (long detvte in _Contexte.SqlQueryListInt64("SELECT no_detvte FROM detvte WHERE no_ligvte = " + no))
                ligvte.Instructions.Add(new InstructionDelete("detvte", detvte.ToString()));
            foreach (long modreg in _Contexte.SqlQueryListInt64("SELECT no_modreg FROM modreg WHERE no_ligvte = " + no))
                ligvte.Instructions.Add(new InstructionDelete("modreg", modreg.ToString()));
            Ecrit(_Contexte, ligvte);
            _NoLigVte = null;
        }

        public void Charge_vendeur()
        {
            // Refreshes the seller name from the stored number.
            ChangeVendeur(_Contexte, Vendeur.Val_RechercheNo);
        }

        // Un débit écrit, relu pour en refaire les sorties (clone)
        public static MetierDebit Clone(ContexteMetier c, MetierJourneeVente Journee, long No_LigVte)
        {
            // Built with debit number 0, which _Charge replaces with the stored n_debit;
            // constructing it also makes it the current unDebit.
            MetierDebit debit = new MetierDebit(c, null, ParamVente.OptionVente, Journee, 0, EnvoiLog.NonEnvoye) { IsClone = true };
            debit._Charge(c, No_LigVte);
            return debit;
        }

        void _Charge(ContexteMetier c, long No_LigVte)
        {
            long? noMembre = null, noCarte = null;
            // The client is the stored one or, when that is missing, the member of the stored
            // card.
            c.SQLReader("SELECT l.n_debit, l.no_vendeur, COALESCE(l.no_client, c.no_membre), l.exterieur, l.no_carte FROM ligvte l LEFT JOIN carte c ON c.no_carte = l.no_carte WHERE l.no_ligvte = " + No_LigVte, data =>
            {
                // Only a clone takes the stored debit number. Held debits are stored with 0, so a
                // recalled one keeps its current number.
                if (IsClone)
                    _NoDebit = Convert.ToInt64(data.DataReader.GetValue(0) ?? 0L);
                Vendeur.Val_RechercheNo = data.DataReader.GetValue(1) as long?;
                noMembre = data.DataReader.GetValue(2) as long?;
                // The cast requires exterieur to be non-null.
                _Exterieur = (bool)data.DataReader.GetValue(3);
                noCarte = data.DataReader.GetValue(4) as long?;
            });
            _NoLigVte = No_LigVte;
            _ChangeClient(c, noMembre);
            MetierCarteClient = noCarte == null ? null : MetierCarteClient.LoadFromCarte(c, noCarte.Value);
            ChangeVendeur(c, Vendeur.Val_RechercheNo);
            // Lines and payments already in memory are replaced by the stored ones.
            _DetVtes.Clear();
            // Model numbers are kept per row, so index i matches _DetVtes[i] in the loop below.
            List<long?> modeles = new List<long?>();
            c.SQLReader("SELECT d.no_detvte, d.no_article, a.no_critmod, a.no_libtaille, d.code, d.libelle, d.qt_vte, d.pvt, d.remise, cm.no_modele FROM detvte d LEFT JOIN article a ON a.no_article = d.no_article LEFT JOIN critmod cm ON cm.no_critmod = a.no_critmod WHERE d.no_ligvte = " + No_LigVte + " ORDER BY d.code_ligne", data =>
            {
                _DetVtes.Add(new DetVte
                {
                    No_DetVte = data.DataReader.GetValue(0) as long?, No_Article = data.DataReader.GetValue(1) as long?, No_CritMod = data.DataReader.GetValue(2) as long?,
                    No_LibTaille = data.DataReader.GetValue(3) as long?, Code = data.DataReader.GetString(4), Libelle = data.DataReader.GetString(5),
                    QT_Vte = Convert.ToInt32(data.DataReader.GetValue(6)), PVT = (decimal)data.DataReader.GetValue(7), Remise = (decimal)data.DataReader.GetValue(8)
                });
                modeles.Add(data.DataReader.GetValue(9) as long?);
            });
            // Un débit repris de l'attente retrouve le service de ses lignes et les droits de ses remises, comme à leur saisie
            for (int i = 0; i < _DetVtes.Count && !IsClone; i++)
            {
                if (modeles[i] != null)
                    _DetVtes[i].TicketService = MetierTicketService.Charge(c, modeles[i].Value);
                if (_DetVtes[i].Remise != 0)
                    ChangeSolde(_DetVtes[i], _DetVtes[i].Remise, TAction.ChangeRemise);
            }
            _ModRegs.Clear();
            // Payments come back in insertion order with their stored amounts.
            c.SQLReader("SELECT r.no_reglement, r.code, r.libelle, r.type, r.comportement, m.rg FROM modreg m JOIN reglement r USING(no_reglement) WHERE m.no_ligvte = " + No_LigVte + " ORDER BY m.no_modreg", data =>
                _ModRegs.Add(new ModReg
                {
                    No_Reglement = Convert.ToInt64(data.DataReader.GetValue(0)), Code = data.DataReader.GetString(1), Libelle = data.DataReader.GetString(2) ?? data.DataReader.GetString(1),
                    TypeReglement = Convert.ToInt32(data.DataReader.GetValue(3)), ComportementReglement = (ComportementReglement)Convert.ToInt32(data.DataReader.GetValue(4)), Rg = (decimal)data.DataReader.GetValue(5)
                }));
        }
        #endregion
    }
}
