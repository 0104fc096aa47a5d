/*
 * Drives the end of a point-of-sale sale. Search results are routed by their TypeInformation to
 * the matching add or change routine, touch keyboards are reloaded from the database, and a held
 * sale can be reopened by name. FinDeDebit validates the current debit through CheckData, enforces
 * the client and invoicing requirements and the debit's rights, saves the debit and hands it to
 * FinImpressionTicket. FinImpressionTicket prints the service, cheque, deferred-payment, receipt,
 * prepaid-card and member documents and then starts a new debit. Database work runs inside
 * SGBDM.Action, with a first lambda using the connection c and a second lambda doing the screen
 * updates that follow. _MetierDebit, the current debit, is the shared state that most methods
 * check for null before acting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using AvForm;
using AvControl;
using DesignProgress;
using logger;
using CustomReports;
using Filters;
using IOLicence;
using ImpressionDirect;
using ImpressionDirect.Afficheur;
using LectureCodeBarres;
using LienSGBDM;
using LienSGBDM.Impressions;
using LoadResources;
using NetworkLayer;
using Port;
using RepGestionBase;
using RepGestionSQL;
using RepClient;
using RepCommon;
using RepMetier;
using TemplateObjet;
using TemplateObjet.API;
using Templates;
using Listes;
using GestionVte.Tactile;
using GestionVteBis.TicketService;
using ManagedReports;
using Parametre;
using FicheStock;
using Clients;
using piu_Systeme;
using piu_ClientApi;
using piu_Ventes;
using torbeZo;
using norteRo;
using piu_ChangePrices;
using static norteRo.QueVeuxTu;
using static Ventes.GestionVente;

namespace Ventes
{
    public partial class OVentesNF525 : AvSaisie.Lieur.IOVentesNF525
    {
        /// <summary>
        /// Payment type code compared with each ModReg.TypeReglement in FinImpressionTicket to
        /// decide whether that payment may be printed as a cheque.
        /// </summary>
        private const int TYPE_REGLEMENT_CHEQUE = 2621440;

        /// <summary>
        /// Attaches a customer card to the current debit and does nothing when no debit is open.
        /// AddCarte runs with the database connection. The second lambda then redraws the debit,
        /// puts the sale window back in the Vente phase and refreshes the total display.
        /// </summary>
        void _NouvelleCarte(MetierCarteClient MetierCarteClient)
        {
            if (_MetierDebit == null)
                return;

            // The lock on this instance is held for the whole SGBDM.Action call, so card
            // attachment does not interleave with other code that locks the same instance.
            lock (this)
            {
                SGBDM.Action(_FenetreVente.GetForm(),
                    c =>
                    {
                        _MetierDebit.AddCarte(c, MetierCarteClient);
                    },
                    t =>
                    {
                        AfficheDebit();
                        _FenetreVente.ChangementDePhase(PhaseDeVente.Vente);
                        _AddAfficheurTotal();
                    });
            }




        }
        /// <summary>
        /// Starts a lookup from typed text. It builds a QueVeuxTuTA request scoped to the current
        /// store and copies the metric system and size from the selected sale line when one is
        /// validly selected. It then adds the plug-in parameters and the p100 value and runs
        /// Rechercher through the shared search manager on the given control.
        /// </summary>
        public void Add(string Recherche, System.Windows.Forms.Control control, decimal p100 = 0)
        {
            // The search text "eb", in any letter case, is replaced by "eh" before the request is
            // built.
            if (Recherche.ToLower() == "eb")
                Recherche = "eh";

            QueVeuxTuTA c = new QueVeuxTuTA();
            c.No_Magasin = _MetierJourneeVente.GetEntVteNoMagasin();
            // Size and metric context come only from a valid selection; otherwise the request
            // keeps its own defaults.
            if (_FenetreVente.ListDetvte.SelectValide())
            {
                MetierDebit.DetVte det = ((MetierDebit.DetVte)_FenetreVente.ListDetvte.ChampDeReference);
                c.SystemeMetrique = det.SystemeMetrique;
                c.Taille = det.TailleEnVente;
            }
            c.ParamsPlug.AddRange(_MetierJourneeVente.ReturnParamPlug());

            // Processes the Windows messages already queued, so pending keystrokes reach their
            // controls before the search runs.
            SendKeys.Flush();
            c.P100 = p100;
            c.Rechercher(control, _GestionnaireRecherche, Recherche);

        }

        /// <summary>
        /// Handles a scanned code that matches no article. When the sale options refuse unknown
        /// articles, an ArticleInexistant message is anchored on the search control and nothing is
        /// added. Otherwise the raw code is wrapped in a RetourArticle with no criterion and no
        /// size label, keeping the requested action, and goes through Add(RetourRecherche) like any
        /// article found by search.
        /// </summary>
        void _CodeBarresInexistant(QueVeuxTu queVeuxTu)
        {
            if (ParamVente.OptionVente.RefuserLesArticleInexistant)
            {
                VCtrlHotSpot hotspot = new VCtrlHotSpot(_FenetreVente.ControlRecherche, (long)EnumMessages.ArticleInexistant);
                return;
            }

            RetourArticle target = new RetourArticle();
            target.TypeInformation = TypeInformation.Article;
            target.Action = queVeuxTu.Action;
            target.No_CritMod = null;
            target.No_LibTaille = null;
            target.Code = queVeuxTu.ChampRecherche;
            Add(target);
        }

        /// <summary>
        /// Doubles every single quote so the value can be placed inside a quoted SQL literal; for
        /// example l'été becomes l''été. A null value is returned as null.
        /// </summary>
        static string _EchapperSQL(string valeur)
        {
            return valeur?.Replace("'", "''");
        }

        /// <summary>
        /// Routes a search result by its TypeInformation and casts Params to the concrete Retour
        /// type that the case expects, so a result whose runtime type does not match its
        /// TypeInformation throws InvalidCastException. A TypeInformation with no case here is
        /// ignored.
        /// </summary>
        void Add(RetourRecherche Params, decimal p100 = 0)
        {
            switch (Params.TypeInformation)
            {
                case TypeInformation.Vente:
                    // Opening the list of sale lines needs a current debit; without one the result
                    // is dropped.
                    if (_MetierDebit == null)
                        return;
                    RetourVente RetourVente = (RetourVente)Params;
                    // The article list is opened on the current debit at the chosen sale line and
                    // owned by the sale form. Its ApresParentReactive handler redraws the debit,
                    // so changes made in the list appear on screen.
                    ListArticle ListArticle = new ListArticle(_MetierDebit, RetourVente.No_LigVte);
                    ListArticle.ApresParentReactive += (sender, e) => { AfficheDebit(); };
                    ListArticle.ShowOwned(_FenetreVente.GetForm());
                    break;
                case TypeInformation.Article:

                    RetourArticle RetourArticle = (RetourArticle)Params;
                    // A non-zero p100 forces TAction.AjoutAvecPrix instead of the action carried
                    // by the result. Quantity is always 1, and stock and quarantine come from the
                    // result.
                    if (p100 != 0)
                        AddArticle(RetourArticle.No_CritMod, RetourArticle.No_LibTaille, RetourArticle.Code, TAction.AjoutAvecPrix, 1, null, RetourArticle.Stock, RetourArticle.Quarantaine);
                    else
                        AddArticle(RetourArticle.No_CritMod, RetourArticle.No_LibTaille, RetourArticle.Code, RetourArticle.Action, 1, null, RetourArticle.Stock, RetourArticle.Quarantaine);
                    break;
                case TypeInformation.SousFamille:
                    RetourFreepry RetourFreepry = (RetourFreepry)Params;
                    AddSousFamille(RetourFreepry);
                    break;
                case TypeInformation.Bon:

                    RetourBon RetourBon = (RetourBon)Params;
                    // Convert.ToInt64 turns a null No_Bon into 0 rather than throwing.
                    AddBon(Convert.ToInt64(RetourBon.No_Bon));
                    break;
                case TypeInformation.CarteInterne:

                    RetourCarteInterne RetourCarteInterne = (RetourCarteInterne)Params;
                    AddCarteInterne(RetourCarteInterne);
                    break;
                case TypeInformation.Client:

                    RetourClient RetourClient = (RetourClient)Params;
                    // A member number takes precedence: the card number is used only when
                    // No_Membre is null.
                    if (RetourClient.No_Membre != null)
                        ChangeClient(Convert.ToInt64(RetourClient.No_Membre));
                    else
                        ChangeCarte(Convert.ToInt64(RetourClient.No_Carte));
                    break;

                case TypeInformation.Reglement:

                    RetourReglement RetourReglement = (RetourReglement)Params;
                    AddReglement(Convert.ToInt64(RetourReglement.No_Reglement));
                    break;
                case TypeInformation.SousFamilleEnSaisie:
                    RetourSousFamille RetourSousFamille = (RetourSousFamille)Params;
                    AddSousFamille(RetourSousFamille.No_Sous_Famille);
                    break;
                case TypeInformation.Vendeur:

                    RetourVendeur RetourVendeur = (RetourVendeur)Params;
                    ChangeVendeur(Convert.ToInt64(RetourVendeur.No_Vendeur));
                    break;
                case TypeInformation.Action:
                    RetourAction RetourAction = (RetourAction)Params;
                    // Action results carry a sub-action. The five Change actions listed first
                    // share ChangeSolde, which receives both the factor and the action so it knows
                    // which value the factor applies to.
                    switch (RetourAction.Action)
                    {
                        case TAction.ChangeQT:
                        case TAction.ChangePVT:
                        case TAction.ChangePXQ:

                        case TAction.ChangeRemise:
                        case TAction.ChangePVHT:
                            // Params itself is cast to RetourMultiplicateur, so results with these
                            // actions must be created as that type.
                            RetourMultiplicateur RetourMultiplicateur = (RetourMultiplicateur)Params;
                            ChangeSolde(RetourMultiplicateur.Facteur, RetourAction.Action);
                            break;
                        case TAction.ChangeFacteur:
                            RetourMultiplicateur RetourMultiplicateur2 = (RetourMultiplicateur)Params;
                            ChangeFactorisation(RetourMultiplicateur2.Facteur);
                            break;
                        case TAction.ReglementAutomatique:
                        case TAction.ReglementAutomatique2:
                            RetourRegAuto RetourRegAuto = (RetourRegAuto)Params;
                            string CodeReglement = RetourRegAuto.CodeReglement;
                            // A zero amount or percentage is passed as null, meaning "not given".
                            // For example, Montant 0 and Pourcentage 10 call AddReglement(code,
                            // null, 10).
                            decimal? Montant = RetourRegAuto.Montant == 0 ? null : new decimal?(RetourRegAuto.Montant);
                            decimal? Pourcentage = RetourRegAuto.Pourcentage == 0 ? null : new decimal?(RetourRegAuto.Pourcentage);
                            AddReglement(CodeReglement, Montant, Pourcentage);
                            break;
                        // CommandeInterieure reconfigures the touch keyboards or reopens a held
                        // sale. "v" and "h" load one layout by name, and "vh" loads up to two
                        // layouts from a comma-separated name. "c" reopens the held sale named
                        // Retour.Nom. The first lambda reads the layouts and the second applies
                        // them with Tactile.
                        case TAction.CommandeInterieure:
                            RetourCommandeCaisse Retour = (RetourCommandeCaisse)Params;
                            {

                                SGBDM.Action(this._FenetreVente.GetForm(),
                                     c =>
                                     {
                                         if (Retour.Commande == "v" || Retour.Commande == "h")

                                         {
                                             // The label is quote-escaped before it is placed in
                                             // the literal, and the first column of the row holds
                                             // the layout XML that ToucheTactilesXML parses.
                                             c.SQLReader(string.Format("SELECT donnees FROM clavierstactile WHERE libelle = '{0}'", _EchapperSQL(Retour.Nom)),
                                             data =>
                                             {
                                                 ToucheTactilesXML ToucheTactilesXML = ToucheTactilesXML.LoadFromXML(data.DataReader.GetString(0));
                                                 // "v" fills the _TactileDeDroite fields and "h", the
                                                 // only other value reaching here, fills the
                                                 // _TactileDeBas fields.
                                                 if (Retour.Commande == "v")
                                                 {
                                                     _TactileDeDroite = ToucheTactilesXML.GetToucheTactiles();
                                                     _TailleTactileDeDroite = ToucheTactilesXML.Taille;

                                                 }
                                                 else
                                                 {
                                                     _TactileDeBas = ToucheTactilesXML.GetToucheTactiles();
                                                     _TailleTactileDeBas = ToucheTactilesXML.Taille;

                                                 }
                                             });
                                         }
                                         else if (Retour.Commande == "vh")
                                         {
                                             // Nom holds two labels separated by a comma: the
                                             // first is for _TactileDeDroite and the second for
                                             // _TactileDeBas. An empty part skips that keyboard;
                                             // for example "Caisse," splits into "Caisse" and ""
                                             // and updates only _TactileDeDroite.
                                             var clavier = Retour.Nom.Split(',');
                                             if (clavier[0]!="")
                                             {
                                                 c.SQLReader(string.Format("SELECT donnees FROM clavierstactile WHERE libelle = '{0}'", _EchapperSQL(clavier[0])),
                                                 data =>
                                                 {
                                                     ToucheTactilesXML ToucheTactilesXML = ToucheTactilesXML.LoadFromXML(data.DataReader.GetString(0));
                                                     _TactileDeDroite = ToucheTactilesXML.GetToucheTactiles();
                                                     _TailleTactileDeDroite = ToucheTactilesXML.Taille;                                                 
                                                 });
                                             }

                                             // The length check covers a Nom with no comma, where
                                             // Split returns a single label and only the first
                                             // keyboard can be loaded.
                                             if (clavier.Length > 1 && clavier[1]!="")
                                             {
                                                 c.SQLReader(string.Format("SELECT donnees FROM clavierstactile WHERE libelle = '{0}'", _EchapperSQL(clavier[1])),
                                                 data =>
                                                 {
                                                     ToucheTactilesXML ToucheTactilesXML = ToucheTactilesXML.LoadFromXML(data.DataReader.GetString(0));

                                                     _TactileDeBas = ToucheTactilesXML.GetToucheTactiles();
                                                     _TailleTactileDeBas = ToucheTactilesXML.Taille;

                                                 });
                                             }
                                            
                                         }



                                     },
                                     t =>
                                     {
                                         // Tactile is called with 1 after a "v" load, 2 after an
                                         // "h" load and 0 after a "vh" load.
                                         if (Retour.Commande == "v" || Retour.Commande == "h")
                                             Tactile(Retour.Commande == "v" ? 1 : 2);
                                         else if (Retour.Commande == "vh")
                                         {
                                             Tactile(0);
                                         }
                                         else if (Retour.Commande == "c")
                                         {
                                             // During the Vente phase, reopening a held sale first
                                             // goes through VBVerrouNext.Autorisation with the
                                             // MODIFIER and VALIDER mode-for-seller rights, and it
                                             // runs only from that callback. In any other phase it
                                             // runs directly.
                                             if (_PhaseDeVente == PhaseDeVente.Vente)
                                             {
                                                 VBVerrouNext.Autorisation(new ContexteFrontEnd(new Traitment()), CSTRights.MODIFIER_MODE_POUR_VENDEUR, CSTRights.VALIDER_MODE_POUR_VENDEUR, _FenetreVente.GetForm(), _MetierJourneeVente.GetUMsgLogEntVte(), () =>
                                                 {
                                                     _DebitEnAttenteVendeur(Retour.Nom);
                                                 });
                                             }
                                             else
                                             {
                                                 _DebitEnAttenteVendeur(Retour.Nom);
                                             }
                                         }
                                     });
                            }
                            break;
                    }

                    break;

            }
        }
        /// <summary>
        /// Reopens the held sale stored under nom. In the database lambda, it checks that the hold
        /// exists with IsAttente, then builds a new MetierDebit from the current debit's parameters
        /// and debit number and loads it. The second lambda passes the loaded debit to
        /// DebitEnAttenteVendeur only when one was built, so a name with no hold changes nothing.
        /// </summary>
        void _DebitEnAttenteVendeur(string nom)
        {
            // A current debit is required because its Param and debit number seed the reloaded
            // debit.
            if (this._MetierDebit != null)
            {
                int cpt = 0;
                long? no_vendeur = null;
                MetierDebit metierdebit = null;
                SGBDM.Action(_FenetreVente.GetForm(),
                c =>
                {
                    // Locking the sale window keeps the check and load from interleaving with
                    // other code that locks the same window.
                    lock (_FenetreVente)
                    {
                        if (!MetierDebit.IsAttente(c, nom))
                        {
                            return;
                        }
                        metierdebit = new MetierDebit(c, _FenetreVente.GetForm(), _MetierDebit.Param, _MetierJourneeVente, _MetierDebit.GetNoDebit(), MetierDebit.EnvoiLog.NonEnvoye);
                        {
                            // The header, the held lines and then the seller are loaded in that
                            // order, and no_vendeur is read from the seller once it is loaded.
                            metierdebit.Charge_entvte(0, null, true);
                            metierdebit.ChargerDebitAttenteVendeur(nom);
                            metierdebit.Charge_vendeur();
                            no_vendeur = metierdebit.Vendeur.Val_RechercheNo;
                        }
                    }

                },
                t =>
                {
                    if (metierdebit != null)
                    {

                        this.DebitEnAttenteVendeur(metierdebit);
                        cpt = 10;
                    }
                });


            }
        }
        /// <summary>
        /// Closes the current sale. It clears the software name and the search text and validates
        /// the debit with CheckData. It then refuses to finish when a required client is missing,
        /// or when Ticket 2 is asked for a member card that is not set for invoicing. After the
        /// debit's rights are granted, it saves an unsaved debit, runs FinImpressionTicket and
        /// restores the search shortcut.
        /// </summary>
        void FinDeDebit()
        {
            if (_MetierDebit == null)
                return; // Pour être bien sur!

            _MetierDebit.SetNomLogiciel("");
            _FenetreVente.ControlRecherche.Text = "";
            SendKeys.Flush();

            // CheckData reports failures through this callback. For each error code listed,
            // VBVerrouNext.Autorisation is asked with a button right and a silent-mode right
            // before a message box is shown. Other error codes show nothing here, and a false
            // result stops the close.
            bool VerifOK = _MetierDebit.CheckData(
                        new ContexteFrontEnd(new ProgressTraitment(null)),
                        (s, e) =>
                        {
                            if (e.Ex != null)
                            {
                                VBoxForm VBox;
                                // ulog is the ULog behind the main error, or null when that error
                                // is of another type. It is used to find the matching long-wait
                                // log entry.
                                ULog ulog = ((CMetier.ErrorData)e.Parameters.MainError).Uex as ULog;

                                switch (e.Ex.CE.No)
                                {
                                    // The card-activation wait looks up its entry in
                                    // ProgressTraitment's log, while the other wait cases below
                                    // use MetierDebit.ThreadAttente's log.
                                    case CST_ERREUR.ATTENDRE_NOUVELLE_CARTE:
                                        var LButton = CSTRights.VENTE_ATTENDRE_EL_FID_ACTIV_CARTE;
                                        var BoxNext = CSTRights.VENTE_ATTENDRE_SILENT_MODE_FID_ACTIV_CARTE;
                                        VBVerrouNext.Autorisation(new ContexteFrontEnd(new Traitment()), LButton, BoxNext, _FenetreVente.GetForm(), _MetierJourneeVente.GetUMsgLogEntVte(), () =>
                                        {
                                            VBox = new VBoxForm(new VCtrlHotSpot(_FenetreVente.ControlRecherche, e.Ex.CE));

                                            int NbJL = ProgressTraitment.Log.AccesLog.FindLog(ulog);
                                            // A found entry (index 0 or more) reveals the
                                            // long-wait count, the entry's message and a
                                            // translated "Info #n" title; for example NbJL 3 gives
                                            // "Info #3:". When no entry is found, the plain
                                            // message box is shown.
                                            if (NbJL >= 0)
                                            {
                                                VBox.VForm.FindControlByName<VCtrlLabel>("vCtrlLabel12").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlRValRichTexte>("vCtrlRValRichTexte1").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbNbJL").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbNbJL").Text = MetierDebit.unDebit.Flg_AttenteJLong_Nb.ToString();
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbJLong").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlRValRichTexte>("vCtrlRValRichTexte1").Text = ULog.GetMsg(NbJL);
                                                VBox.VForm.Text = String.Format(VBox.VForm.FindControlByName<VCtrlCvs>("vCtrlCvs1").SearchTranslate("Info #{0}"), NbJL) + ":";
                                            }
                                            VBox.ShowDialog();
                                        });
                                        break;
                                    case CST_ERREUR.ATTENDRE_CARTE_EL_FID:
                                        LButton = CSTRights.VENTE_ATTENDRE_EL_FID_CARTE;
                                        BoxNext = CSTRights.VENTE_ATTENDRE_SILENT_MODE_FID_CARTE;
                                        VBVerrouNext.Autorisation(new ContexteFrontEnd(new Traitment()), LButton, BoxNext, _FenetreVente.GetForm(), _MetierJourneeVente.GetUMsgLogEntVte(), () =>
                                        {
                                            VBox = new VBoxForm(new VCtrlHotSpot(_FenetreVente.ControlRecherche, e.Ex.CE));
                                            int NbJL = MetierDebit.ThreadAttente.Log.AccesLog.FindLog(ulog);
                                            if (NbJL >= 0)
                                            {
                                                VBox.VForm.FindControlByName<VCtrlLabel>("vCtrlLabel12").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlRValRichTexte>("vCtrlRValRichTexte1").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbNbJL").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbNbJL").Text = MetierDebit.unDebit.Flg_AttenteJLong_Nb.ToString();
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbJLong").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlRValRichTexte>("vCtrlRValRichTexte1").Text = ULog.GetMsg(NbJL);
                                                VBox.VForm.Text = String.Format(VBox.VForm.FindControlByName<VCtrlCvs>("vCtrlCvs1").SearchTranslate("Info #{0}"), NbJL) + ":";
                                            }
                                            VBox.ShowDialog();
                                        });
                                        break;
                                    case CST_ERREUR.ATTENDRE_CB_AUTHO:
                                        LButton = CSTRights.VENTE_ATTENDRE_CB_AUTHO;
                                        BoxNext = CSTRights.VENTE_ATTENDRE_SILENT_MODE_CB_AUTHO;
                                        VBVerrouNext.Autorisation(new ContexteFrontEnd(new Traitment()), LButton, BoxNext, _FenetreVente.GetForm(), _MetierJourneeVente.GetUMsgLogEntVte(), () =>
                                        {
                                            VBox = new VBoxForm(new VCtrlHotSpot(_FenetreVente.ControlRecherche, e.Ex.CE));
                                            int NbJL = MetierDebit.ThreadAttente.Log.AccesLog.FindLog(ulog);
                                            if (NbJL >= 0)
                                            {
                                                VBox.VForm.FindControlByName<VCtrlLabel>("vCtrlLabel12").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlRValRichTexte>("vCtrlRValRichTexte1").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbNbJL").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbNbJL").Text = MetierDebit.unDebit.Flg_AttenteJLong_Nb.ToString();
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbJLong").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlRValRichTexte>("vCtrlRValRichTexte1").Text = ULog.GetMsg(NbJL);
                                                VBox.VForm.Text = String.Format(VBox.VForm.FindControlByName<VCtrlCvs>("vCtrlCvs1").SearchTranslate("Info #{0}"), NbJL) + ":";
                                            }
                                            VBox.ShowDialog();
                                        });
                                        break;
                                    case CST_ERREUR.ATTENDRE_CB_FIDELITE_PLUS_RECHARGE:
                                        LButton = CSTRights.VENTE_ATTENDRE_RECHARGE_POINT;
                                        BoxNext = CSTRights.VENTE_ATTENDRE_SILENT_MODE_RECHARGE_POINT;
                                        VBVerrouNext.Autorisation(new ContexteFrontEnd(new Traitment()), LButton, BoxNext, _FenetreVente.GetForm(), _MetierJourneeVente.GetUMsgLogEntVte(), () =>
                                        {
                                            // This case anchors the message on the tsSynCharge
                                            // control instead of the search field.
                                            VBox = new VBoxForm(new VCtrlHotSpot(_FenetreVente.GetForm().GetControl("tsSynCharge"), e.Ex.CE));
                                            int NbJL = MetierDebit.ThreadAttente.Log.AccesLog.FindLog(ulog);
                                            if (NbJL >= 0)
                                            {
                                                VBox.VForm.FindControlByName<VCtrlLabel>("vCtrlLabel12").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlRValRichTexte>("vCtrlRValRichTexte1").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbNbJL").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbNbJL").Text = MetierDebit.unDebit.Flg_AttenteJLong_Nb.ToString();
                                                VBox.VForm.FindControlByName<VCtrlLabel>("lbJLong").Visible = true;
                                                VBox.VForm.FindControlByName<VCtrlRValRichTexte>("vCtrlRValRichTexte1").Text = ULog.GetMsg(NbJL);
                                                VBox.VForm.Text = String.Format(VBox.VForm.FindControlByName<VCtrlCvs>("vCtrlCvs1").SearchTranslate("Info #{0}"), NbJL) + ":";
                                            }
                                            VBox.ShowDialog();
                                        });
                                        break;
                                    case CST_ERREUR.VALIDER_CONNECTION:
                                        LButton = CSTRights.VENTE_VALIDER_CONNECTION;
                                        BoxNext = CSTRights.VENTE_VALIDER_SILENT_MODE_CONNECTION;
                                        VBVerrouNext.Autorisation(new ContexteFrontEnd(new Traitment()), LButton, BoxNext, _FenetreVente.GetForm(), _MetierJourneeVente.GetUMsgLogEntVte(), () =>
                                        {
                                            VBoxForm vBoxForm = new VBoxForm(new VCtrlHotSpot(_FenetreVente.ControlRecherche, e.Ex.CE));
                                            // The bOuiPasserEnVente button is shown only when the
                                            // seller is connected.
                                            vBoxForm.VForm.FindControlByName<VCtrlButton>("bOuiPasserEnVente").Visible = _MetierJourneeVente.GetVendeurEstConnecte();
                                            vBoxForm.ShowDialog();
                                        });
                                        break;

                                }
                            }

                        });
            if (!VerifOK)
                return;

            // A sale with at least one service line whose service is followed (InfoService.Suivi)
            // needs a client, just as when the ForceLaSaisieDUnClient option is set.
            bool serviceSuivi = false;
            foreach (MetierDebit.DetVte detvte in _MetierDebit.GetDetVtes())
            {
                if (detvte.IsService() && detvte.GetMetierTicketService().InfoService.Suivi)
                {
                    serviceSuivi = true;
                    break;
                }
            }

            MetierDebit.ModReg regCompte = _MetierDebit.RechercherReg(ComportementReglement.CompteClient, null);
            // The client requirement is met by a card on the debit or by a payment to the client
            // account. For example, a followed service paid in cash with no card is refused with
            // VenteSansClient.
            if ((ParamVente.OptionVente.ForceLaSaisieDUnClient || serviceSuivi) && !_MetierDebit.IsCarte() && regCompte == null)
            {
                new VCtrlHotSpot(_FenetreVente.ControlRecherche, new UEG_Error((int)EnumMessages.VenteSansClient));
                return;
            }

            // Ticket 2 with a member whose card is not set for invoicing is refused with
            // CarteNonFacturable before any rights check or save.
            if (_FenetreVente.Ticket == 2 && _MetierDebit.IsMembre() && !_MetierDebit.MetierCarteClient.IsFacture())
            {
                new VCtrlHotSpot(_FenetreVente.ControlRecherche, new UEG_Error((int)EnumMessages.CarteNonFacturable));
                return;
            }

            // The debit, its rights and its clone flag are captured here so the callback works on
            // this debit even though FinImpressionTicket replaces _MetierDebit through
            // InitNewDebit. The same debit is passed as both metierdebit and metierdebitold.
            MetierDebit metierdebit = _MetierDebit;
            MetierDebit metierdebitold = _MetierDebit;
            List<QDroit> listdroit = _MetierDebit.GetDroit();
            bool isclone = _MetierDebit.IsClone;
            string url = "";
            VBVerrouNext.Autorisation(new ContexteFrontEnd(new Traitment()), listdroit, _FenetreVente.GetForm(), _MetierJourneeVente.GetUMsgLogEntVte(), () =>
            {
                // A debit without a sale line number has not been saved yet, so it is saved before
                // any document is printed.
                if (metierdebit.GetLigVteNoLigVte() == null)
                    metierdebit.Sauvegarde(new ContexteFrontEnd(new Traitment()));
                FinImpressionTicket(metierdebit, metierdebitold, isclone, ref url, "", 0);
                Raccourci.SetLink(_FenetreVente.ControlRecherche);
            }, null);
        }





        /// <summary>
        /// Produces the documents for a finished sale and then starts a new debit. Service lines
        /// are handled first. Unless the sale is external, cheques, deferred-payment vouchers, the
        /// receipt, prepaid-card tickets and the Ticket 2 member document follow, and the change
        /// due is sent to the customer display. A non-empty valid email with typedeImpressionTicket
        /// other than 1 sends the member document by mail; FinDeDebit passes "" and 0, which
        /// selects the report instead.
        /// </summary>
        void FinImpressionTicket(MetierDebit metierdebit, MetierDebit metierdebitold, bool isclone, ref string url, string email, int typedeImpressionTicket)
        {
            try
            {
                // ticket is a local copy of the window's Ticket value and is set to 0 for external
                // sales.
                int ticket = _FenetreVente.Ticket;
                List<long> listCpCarte = new List<long>();
                // _MutexEdition is a local object that guards listCpCarte and CponStockDeControlOk
                // while prepaid-card lines are collected.
                object _MutexEdition = new object();
                bool CponStockDeControlOk = false;

                foreach (MetierDebit.DetVte detvte in metierdebit.GetDetVtes())
                {
                    if (detvte.IsService())
                    {
                        MetierTicketService MetierTicketService = detvte.GetMetierTicketService();
                        // Each unit of quantity gets its own pass; for example QT_Vte 3 runs the
                        // service print or the follow-up window three times, and QT_Vte 0 runs
                        // nothing.
                        for (int i = 0; i < detvte.QT_Vte; i++)
                        {
                            if (!MetierTicketService.InfoService.Suivi)
                            {
                                // Unfollowed services are printed through the ImpressionService
                                // dialog only for a sale that is neither a clone nor external.
                                // Cancelling the dialog skips that unit.
                                if (!isclone && !metierdebit.GetLigVteExterieur())
                                {
                                    ImpressionService ImpressionService = new ImpressionService();
                                    ImpressionService.Init(MetierTicketService);
                                    ImpressionService.ShowDialog(_FenetreVente.GetForm());
                                    if (ImpressionService.DialogResult == System.Windows.Forms.DialogResult.OK)
                                    {
                                        string message = ImpressionService.Message;
                                        DateTime? dateprevisionnel = ImpressionService.DatePrevisionnel;
                                        int nombredecopy = ImpressionService.NombreDeCopy;
                                        // The edition runs inside SGBDM.Action and sets the event
                                        // when it is done. WaitAll blocks for up to 60000 ms so
                                        // the next step waits for the edition, and after that time
                                        // it continues anyway.
                                        AutoResetEvent[] autoEvents = new AutoResetEvent[1];
                                        autoEvents[0] = new AutoResetEvent(false);
                                        SGBDM.Action(_FenetreVente.GetForm(),
                                          c =>
                                          {
                                              MetierTicketService.Edition(c, message, dateprevisionnel, nombredecopy);
                                              autoEvents[0].Set();
                                          });
                                        // Wait for all threads to complete
                                        WaitHandle.WaitAll(autoEvents, 60000, true);
                                    }
                                }

                            }
                            else
                            {
                                // Followed services open a ModifGestionService record window owned
                                // by the sale form, with no reprint flag set.
                                var ModifGestionService = new ModifGestionService();
                                var Window = ModifGestionService.CreateRecordWindow(_FenetreVente.GetForm());
                                Window.Owner = _FenetreVente.GetForm();
                                long? NoMembre = null;
                                if (metierdebit.IsMembre())
                                    NoMembre = metierdebit.MetierCarteClient.GetCarteClientNoMembre();
                                // The browse context holds the service parameter number, the
                                // store, the member number (null for a non-member), the unit price
                                // in thousandths, truncated, and the sale line id. For example
                                // PVTSaisie 25.5 over 2 units gives 12.75, stored as 12750.
                                ModifGestionService.SetBrowseContext(new long?[] { MetierTicketService.GetTicketServiceNoTSParams(), _MetierJourneeVente.GetEntVteNoMagasin(), NoMembre, Convert.ToInt64(Math.Truncate(detvte.PVTSaisie / detvte.QT_Vte * 1000)), detvte.GetNoDetVte() });
                                ModifGestionService.Init(MetierTicketService);
                                ModifGestionService.SetAgainFlag(false);
                                Window.ApresParentReactive += (sender, e) =>
                                {
                                };
                                ModifGestionService.LoadData("");
                            }

                        }
                    }
                }

                // External sales skip every printing step below and log an NF525 audit entry with
                // the formatted internal document number. FinDeDebit saves the debit beforehand,
                // so the sale line number is set here.
                if (metierdebit.GetLigVteExterieur())
                {
                    ticket = 0;
                    ULog.ThreadLog.NF525.Audit150_ImprimanteIndisponible(String.Format("Impression ticket {0} désactivée, car la vente est extérieure", Signature.FormatNF525DocumentNoInterne(metierdebit.GetLigVteNoLigVte().Value)));
                }
                else
                {
                    // Each payment may trigger a cheque print and a deferred-payment voucher, each
                    // with its own confirmation and its own wait for completion.
                    foreach (MetierDebit.ModReg modreg in metierdebit.GetModRegs(true, null))
                    {
                        if (modreg.TypeReglement == TYPE_REGLEMENT_CHEQUE)
                        {
                            // Cheque printing needs a configured cheque port and an OK from the
                            // user. The cheque takes the sale date, the payment amount, the payee
                            // and the store's town.
                            if (ParamIDirect.OptionIDirect.PortCheque.IsParametrage)
                            {
                                // Demande d'impression d'un chèque
                                if (MessageBox.Show(_FenetreVente.GetForm(), LoadPack.StringFormat(_MetierJourneeVente.GetNumberFormatInfo(null), "Le chèque d'un montant de {0:c} va être imprimé.\nCliquer sur Ok pour continuer.", modreg.Rg), LoadPack.Translate("Demande d'impression"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                                {
                                    AutoResetEvent[] autoEvents = new AutoResetEvent[1];
                                    autoEvents[0] = new AutoResetEvent(false);
                                    OptionCheque optionCheque = new OptionCheque();
                                    optionCheque.Date = _MetierJourneeVente.GetEntVteDateVte();
                                    optionCheque.Montant = modreg.Rg;
                                    optionCheque.OrdreCheque = _MetierJourneeVente.GetOrdreCheque();
                                    optionCheque.Ville = _MetierJourneeVente.GetVilleMagasin();
                                    SGBDM.Action(_FenetreVente.GetForm(),
                                          c =>
                                          {
                                              LabelChequeManager.ImprimerCheque(c, optionCheque);
                                              autoEvents[0].Set();
                                          });
                                    // Wait for all threads to complete
                                    WaitHandle.WaitAll(autoEvents, 60000, true);
                                }
                            }
                        }

                        // The Differe flag is tested bitwise, so a payment that combines it with
                        // other behaviours still matches. A configured ticket port and a Yes
                        // answer are both required.
                        if ((modreg.ComportementReglement & ComportementReglement.Differe) == ComportementReglement.Differe)
                        {   //Imprime Ticket reglement différé
                            if (ParamIDirect.OptionIDirect.PortTicket.IsParametrage)
                            {
                                // Demande impression ticket différé (avoir)
                                if (MessageBox.Show(_FenetreVente.GetForm(),
                                    LoadPack.StringFormat(_MetierJourneeVente.GetNumberFormatInfo(null), "Voulez-vous imprimer un bon pour le règlement différé de {0:c}?", modreg.Rg), LoadPack.Translate("Demande d'impression"),
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question,
                                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                                {
                                    AutoResetEvent[] autoEvents2 = new AutoResetEvent[1];
                                    autoEvents2[0] = new AutoResetEvent(false);
                                    SGBDM.Action(_FenetreVente.GetForm(),
                                           c =>
                                           {
                                               // The voucher is printed from the payment's
                                               // VoucherCode.
                                               ImpressionReglementDiffere.ImprimerRglDiff(c, modreg.VoucherCode);
                                               autoEvents2[0].Set();
                                           });
                                    // Wait for all threads to complete
                                    WaitHandle.WaitAll(autoEvents2, 60000, true);
                                }
                            }
                        }
                    }

                    // Prepaid-card lines are read from metierdebitold, and their card numbers are
                    // kept for the charge tickets printed after the receipt.
                    foreach (MetierDebit.DetVte detvte in metierdebitold.GetDetVtes())
                    {
                        // Sauvegarde les cartes pof pour les référencer sur le ticket
                        if (detvte.IsDonneeCarteInterne)
                        {
                            lock (_MutexEdition)
                            {
                                listCpCarte.Add(detvte.DonneeCartePrePayer.ModReg.MetierCPCarte.GetCPCarteNoCPCarte().Value);
                                // CponStockDeControlOk becomes true once any card's options have
                                // neither ForceBarre nor CodePre set, and stays true for the rest
                                // of the loop.
                                CponStockDeControlOk |= !detvte.DonneeCartePrePayer.ModReg.MetierCPCarte.MetierCPParam.OptionCP.ForceBarre &&
                                                        !detvte.DonneeCartePrePayer.ModReg.MetierCPCarte.MetierCPParam.OptionCP.CodePre;
                            }
                        }
                    }

                    // The receipt is printed before the prepaid-card tickets and the member
                    // document, waiting up to 60 seconds for completion as above.
                    AutoResetEvent[] autoEvents3 = new AutoResetEvent[1];
                    autoEvents3[0] = new AutoResetEvent(false);
                    SGBDM.Action(_FenetreVente.GetForm(),
                          c =>
                          {
                              metierdebit.ImpressionTicket(c);
                              autoEvents3[0].Set();
                          });
                    // Wait for all threads to complete
                    WaitHandle.WaitAll(autoEvents3, 60000, true);

                    // Edite les tickets cp cartes
                    if (listCpCarte.Count > 0 && ParamIDirect.OptionIDirect.EditeTicketCP_Carte && CponStockDeControlOk)
                    {
                        // Asked only when cards were collected, the EditeTicketCP_Carte option is
                        // on and at least one card passed the option test above. All collected
                        // cards are printed in one call.
                        if (MessageBox.Show(_FenetreVente.GetForm(),
                                            LoadPack.StringFormat(_MetierJourneeVente.GetNumberFormatInfo(null), "Voulez-vous imprimer le ticket de carte-prépayée?"), LoadPack.Translate("Demande d'impression"),
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question,
                                            MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            AutoResetEvent[] autoEvents2 = new AutoResetEvent[1];
                            autoEvents2[0] = new AutoResetEvent(false);
                            SGBDM.Action(_FenetreVente.GetForm(),
                                   c =>
                                   {
                                       MetierCPCarte.ImpressionTicketChargements(c, listCpCarte.ToArray());
                                       autoEvents2[0].Set();
                                   });
                            // Wait for all threads to complete
                            WaitHandle.WaitAll(autoEvents2, 60000, true);
                        }
                    }

                    // Only Ticket 2 on a member sale produces this document: it is sent by mail,
                    // or the ticket report is loaded with the debit, the debit number and the
                    // client photo association.
                    if (_FenetreVente.Ticket == 2 && metierdebit.IsMembre())
                    {
                        if (email != "" && FormatString.IsMail(email) && typedeImpressionTicket != 1)
                        {
                            bool modeecole = false;
                            AutoResetEvent[] autoEvents2 = new AutoResetEvent[1];
                            autoEvents2[0] = new AutoResetEvent(false);
                            SGBDM.Action(_FenetreVente.GetForm(),
                                   c =>
                                   {
                                       // Reads one PARAMCLIENT value that contains MODE_ECOLE. The
                                       // value is comma-separated, and a second part equal to
                                       // "true" sets modeecole; for example "MODE_ECOLE,true"
                                       // turns it on and "MODE_ECOLE,false" leaves it off.
                                       c.SQLReader($@"SELECT
                            VALEUR
                        FROM
                            PARAMCLIENT
                        WHERE
                            VALEUR LIKE '%MODE_ECOLE%'
                        LIMIT 1",
                                             data =>
                                             {
                                                 string champs = data.DataReader.GetValue(0).ToString();
                                                 string[] val = champs.Split(',');
                                                 modeecole = val[1] == "true";
                                             });
                                       // The mail is generated in the same database lambda after
                                       // the lookup, so it uses the modeecole value just read.
                                       Envoyer.GenererTicketPostMail(new object[] { email, metierdebit, _MetierDebit.GetNoDebit(), metierdebit.GetAssoCliPhoto(), modeecole });
                                       autoEvents2[0].Set();
                                   });
                            // Wait for all threads to complete
                            WaitHandle.WaitAll(autoEvents2, 60000, true);
                        }
                        else
                        {
                            VReporter.LoadPrintEnvAndLaunch(_FenetreVente.GetForm(),
                                client => new { T = Objet.ReportParam.AddParam(Objet.ReportParam.EditionObjetDefToReportParam(Objet.TitreObjetDef.TITRE_TICKET_ZENBEVAN), "..\\requetes\\TicketZenbevan\\TicketZenbevan.rpt", null, new string[0]), parms = new object[] { metierdebit, _MetierDebit.GetNoDebit(), metierdebit.GetAssoCliPhoto() } },
                                null,
                                (ex, loadPrintEnv) => new { T = loadPrintEnv.Value.T, Print = false });
                        }
                    }

                    // When change is due and a customer display exists, a total line carrying the
                    // negated RenduMonnaies is queued in sale mode; for example RenduMonnaies 5 is
                    // shown as -5 labelled with the translated "Rendu monnaie".
                    if (RenduMonnaies != 0 && _IsAfficheur())
                    {
                        GestionAfficheur.AfficheurEnCours.ModeVente = true;
                        DonneeVente d = new DonneeVente();
                        d.Total = true;
                        d.Symbole = _MetierJourneeVente.GetSymboleMonnaire();
                        d.PrixTotal = -RenduMonnaies;
                        d.Text = LoadPack.Translate("Rendu monnaie");
                        GestionAfficheur.AfficheurEnCours.QueueVente.Enqueue(d);
                    }
                }

                // Starts the next sale and redraws the screen; external sales reach this too.
                InitNewDebit(null, null, false, "", null);
                AfficheDebit();
            }
            finally
            {
                // If an exception escapes before the new debit is started, the old debit is still
                // in place with its sale line number, so a new debit is started here. After the
                // normal path, this repeats InitNewDebit only if the new debit already reports a
                // sale line number.
                if (_MetierDebit != null)
                {
                    if (_MetierDebit.GetLigVteNoLigVte() != null)
                    {
                        InitNewDebit(null, null, false, "", null);
                        AfficheDebit();
                    }

                }
            }

        }
    }
}
