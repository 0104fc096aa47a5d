/*
 * Lets the user choose and edit who an invoice is billed to (a member, or a family/club in family
 * mode), with their address and legal identifiers, and copies every edit into the shared
 * MetierFacture. SetMetier must run first, because every handler reads _MetierFacture; it fills
 * the fields from the invoice and treats it as new, as a cancellation (a new invoice pointing to a
 * last invoice) or as existing. Picking a member goes through _ClientValidated, which scopes the
 * address search, loads default data and stores the member number. _EnableLignesAddr then decides
 * which fields are editable, and CheckData is the validation step before continuing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LienSGBDM;
using RepGestionBase;
using VegaControl;
using DesignProgress;
using AvForm;
using AvForm.HotSpot;
using AvTextBox;
using Browse;
using LoadResources;
using Listes;
using RepCommon;
using TemplateObjet;
using TemplateObjet.API;
using logger;
using RepClient;
using norteRo.Metier.Mouvement;
using static norteRo.Metier.Mouvement.MetierFacture;

namespace Factures.Facturation
{
    public partial class PanelInfosMembre : VUserControl
    {
        /// <summary>
        /// The type combo finds this enum by the assembly-qualified name string set in
        /// InitializeComponent, so renaming, moving or nesting it differently must be matched
        /// there.
        /// </summary>
        public enum TypeFacturationMembre
        {
            [System.ComponentModel.Description("Ventes au détail")]
            VteDetail,
            [System.ComponentModel.Description("Ventes en gros")]
            VteEnGros
        }

        /// <summary>
        /// The panel's copy of the sale type. SetMetier sets it from the invoice's lines or type,
        /// and the combo handler updates it. _EnableLignesAddr and CheckData branch on it.
        /// </summary>
        private TypeFacturationMembre _TypeFact;

        /// <summary>
        /// True only for a new invoice whose GetFactureNoLastFacture is not null. It keeps the sale
        /// type tied to the invoice's own type and can disable member search.
        /// </summary>
        private bool _Annulation;

        /// <summary>
        /// When true, the member search uses the familleclient table, and the chosen number is
        /// stored with SetFactureNoFamilleClient instead of SetFactureNoMembre.
        /// </summary>
        private bool _Famille;

        /// <summary>
        /// The invoice being edited, shared with the caller. It stays null until SetMetier, and
        /// every handler below writes through it.
        /// </summary>
        private MetierFacture _MetierFacture;

        /// <summary>
        /// Name text taken from the member search when a member is validated, or empty when none
        /// is. It is written back into the name box after an address is loaded.
        /// </summary>
        private string _NomClient = "";

        // Si connexion Mode Connecté et Déconnecté, permet de savoir si on a cliqué 2 fois
        private string _PreSelectedRecept = "";

        /// <summary>
        /// When this holds the invoice's current member number as text, validating that same member
        /// again still reloads its default address and identifiers. For example, with member 42 on
        /// the invoice and PreSelect "42", choosing 42 again reloads.
        /// </summary>
        public string PreSelect { set { _PreSelectedRecept = value; } }

        /// <summary>
        /// Handlers are wired here, but each one uses _MetierFacture, so SetMetier has to follow
        /// before any of them can run.
        /// </summary>
        public PanelInfosMembre()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the panel in one of two ways. An existing invoice or a cancellation gets a
        /// read-only copy of its stored fields, with the type taken from its lines. A new invoice
        /// gets its recipient type, its selected or stored address, and a type taken from the
        /// invoice type. It ends with _EnableLignesAddr so editability matches the state just
        /// loaded.
        /// </summary>
        public void SetMetier(MetierFacture MetierFacture, bool Famille)
        {

            this._MetierFacture = MetierFacture;

            this._Famille = Famille;

            // ====== En cas d'annulation ====
            if (_MetierFacture.IsCreation())
            {
                // A new invoice that points to a last invoice counts as a cancellation from here
                // on.
                if (_MetierFacture.GetFactureNoLastFacture() != null)
                    _Annulation = true;
            }

            if (this._Famille)
            {
                // The member search switches to the familleclient table before ChoixNo is assigned
                // below, so that number is read as a family/club number.
                vChoixBoutonCli.TitreInfo = "Famille / Club".Translate();

                vLabel1.Text = "Chef".Translate();

                this.avRechFileMembre.TableToUse = AvTextBox.AvRechFile.table.familleclient;
            }

            // ====== Contenus champs ======
            // Membre Nom
            if (_Famille)
            {
                // These numbers are nullable; the cast only runs when a value exists, otherwise
                // the search stays empty.
                if (_MetierFacture.GetFactureNoFamilleClient() != null)
                    this.avRechFileMembre.ChoixNo = (long)_MetierFacture.GetFactureNoFamilleClient();
                this.vTextBoxNomClient.Text = _MetierFacture.GetFactureAcNom();
            }
            else
            {
                if (_MetierFacture.GetFactureNoMembre() != null)
                    this.avRechFileMembre.ChoixNo = (long)_MetierFacture.GetFactureNoMembre();
            }
            // The stored name is copied in every mode, whatever the member branch did above.
            this.vTextBoxNomClient.Text = _MetierFacture.GetFactureAcNom();

            // Raison sociale
            this.vRaisonSociale.Text = _MetierFacture.GetFactureAcRaisonSociale();

            // Check avoir
            List<LigVteFacture> LigVteFactures = _MetierFacture.GetLigVteFactures();
            List<MvtMagasinFacture> MvtMagasinFacture = _MetierFacture.GetMvtMagasinFactures();

            // The type is deduced from the lines rather than the invoice type. Retail sale lines
            // present means VteDetail; none means VteEnGros. For example, 3 LigVteFacture lines
            // gives VteDetail, and 0 gives VteEnGros.
            if (!_MetierFacture.IsCreation() || _Annulation)
            {
                if (LigVteFactures.Count > 0)
                {
                    _TypeFact = TypeFacturationMembre.VteDetail;
                }
                else
                {
                    _TypeFact = TypeFacturationMembre.VteEnGros;
                }
                this.avComboBoxEnumTypeFact.SelectedItem = _TypeFact;

                // Only the name box and the combo are disabled here; the remaining fields are set
                // by _EnableLignesAddr at the end.
                this.vTextBoxNomClient.Enabled = false;
                this.avComboBoxEnumTypeFact.Enabled = false;

                this.vRaisonSociale.Text = _MetierFacture.GetFactureAcRaisonSociale();
                this.vTextBoxAddr1.Text = _MetierFacture.GetFactureAcAddr1();
                this.vTextBoxAddr2.Text = _MetierFacture.GetFactureAcAddr2();
                this.vTextBoxAddr3.Text = _MetierFacture.GetFactureAcAddr3();
                this.vTextBoxNAF.Text = _MetierFacture.GetFactureAcCodeNaf();
                this.vTextBoxSiret.Text = _MetierFacture.GetFactureAcSiret();
                this.vTextBoxTVA.Text = _MetierFacture.GetFactureAcTvaintra();
                this.vTextBoxCodePostal.Text = _MetierFacture.GetFactureAcCodePoste();
                this.vTextBoxVille.Text = _MetierFacture.GetFactureAcVille();
                this.avRechFilePays.FixeValeur("", _MetierFacture.GetFactureAcPays());

                if (_MetierFacture.GetFactureNoMembre() == null)
                {
                    vTextBoxNomClient.Text = _MetierFacture.GetFactureAcNom();
                }
            }
            else
            {
                // Records on the invoice whether the recipient is a member or a family/club. In
                // family mode the type combo is also locked.
                if (_Famille)
                {
                    _MetierFacture.SetTypeRecepteurFacture(TypeRecepteurFacture.Familleclient);
                    avComboBoxEnumTypeFact.Enabled = false;
                }
                else
                    _MetierFacture.SetTypeRecepteurFacture(TypeRecepteurFacture.Membre);

                // A previously chosen address is reselected by its number. Otherwise the address
                // text stored on the invoice is copied into the boxes.
                if (_MetierFacture.SelectedAddr > 0)
                    this.avRechercheAddrCli.ChoixNo = _MetierFacture.SelectedAddr;
                else
                {

                    this.vTextBoxAddr1.Text = _MetierFacture.GetFactureAcAddr1();
                    this.vTextBoxAddr2.Text = _MetierFacture.GetFactureAcAddr2();
                    this.vTextBoxAddr3.Text = _MetierFacture.GetFactureAcAddr3();
                    this.vTextBoxCodePostal.Text = _MetierFacture.GetFactureAcCodePoste();
                    this.vTextBoxVille.Text = _MetierFacture.GetFactureAcVille();
                    // A stored country is set as text and then looked up through
                    // RechercheInformation. Without one, the current user's default country is
                    // used.
                    if (_MetierFacture.GetFactureAcPays() != null)
                    {
                        avRechFilePays.Text = _MetierFacture.GetFactureAcPays();
                        avRechFilePays.RechercheInformation("");
                    }
                    else
                    {
                        avRechFilePays.Choix = Parametre.CurrentUser.Params.LocalComportement.PaysDefaut;
                    }
                }
                
                this.vRaisonSociale.Text = _MetierFacture.GetFactureAcRaisonSociale();
                this.vTextBoxNAF.Text = _MetierFacture.GetFactureAcCodeNaf();
                this.vTextBoxSiret.Text = _MetierFacture.GetFactureAcSiret();
                this.vTextBoxTVA.Text = _MetierFacture.GetFactureAcTvaintra();

                // Only the two sale types map to the combo. Any other invoice type throws
                // NotSupportedException, so this panel cannot open one.
                switch (_MetierFacture.GetFactureType())
                {
                    case TypeFacture.VTE_DETAIL:
                        _TypeFact = TypeFacturationMembre.VteDetail;
                        break;
                    case TypeFacture.VTE_EN_GROS:
                        _TypeFact = TypeFacturationMembre.VteEnGros;
                        break;
                    default:
                        throw new NotSupportedException();
                }
                avComboBoxEnumTypeFact.SelectedItem = _TypeFact;
            }

            //=================== Gestion des lignes d'addresses
            _EnableLignesAddr();
        }

        /// <summary>
        /// Runs only for a new invoice, from both manual validation and selection by button. With a
        /// valid member it scopes the address search, copies the name, reloads the defaults when
        /// needed and stores the number. Without one it clears the name cache and the stored
        /// recipient.
        /// </summary>
        private void _ClientValidated()
        {
            if (this._MetierFacture.IsCreation())
            {

                // ChoixNo 0 is treated like no selection, so it falls to the else branch.
                if (avRechFileMembre.IsSelect() && avRechFileMembre.ChoixNo != 0)
                {

                    long no_membre = avRechFileMembre.ChoixNo;

                    // Joins pays on no_pays so the address list can show country data alongside
                    // the adresses rows.
                    this.avRechercheAddrCli.SqlAddTable = "adresses LEFT JOIN pays USING(no_pays)";
                    // SqlAddWhere and SQLAddCondition hold the same filter, the second with a
                    // leading AND, so both must change together. With no_membre 42 they keep
                    // addresses owned by member 42, plus addresses of the family that member 42
                    // belongs to.
                    this.avRechercheAddrCli.SqlAddWhere = "(adresses.no_membre = " + no_membre + ")"
                                                          + " OR adresses.no_adresses in (SELECT no_adresses FROM familleclient LEFT JOIN membre USING(no_familleclient) WHERE no_membre = " + no_membre + ")";
                    this.avRechercheAddrCli.SQLAddCondition = "AND ((adresses.no_membre = " + no_membre + ")"
                                                          + " OR adresses.no_adresses in (SELECT no_adresses FROM familleclient LEFT JOIN membre USING(no_familleclient) WHERE no_membre = " + no_membre + "))";

                    this.avRechercheAddrCli.Filtre = no_membre;

                    // The name comes from the search box's visible text, not from the database.
                    string nomcli = this.avRechFileMembre.vSaisieText.Text;
                    _NomClient = nomcli;
                    this.vTextBoxNomClient.Text = nomcli;

                    // Si autre membre => recharge état par défaut
                    if (_MetierFacture.GetFactureNoMembre() == null || avRechFileMembre.Choix != _MetierFacture.GetFactureNoMembre().ToString() ||
                        (_MetierFacture.GetFactureNoMembre().ToString() == _PreSelectedRecept))
                    {

                        _PreSelectedRecept = "";
                        long no_adrresse = 0;
                        torbeZo.MetierClient MetierClient = null;
                        // The first lambda reads from the database; the second then applies the
                        // results to the controls. The address number comes from the member's
                        // family and is 0 when the query returns null.
                        SGBDM.Action(FindForm(),
                        // Action
                        c =>
                        {
                            no_adrresse = (long?)c.SQLReader(@"SELECT no_adresses FROM familleclient LEFT JOIN membre USING(no_familleclient) WHERE no_membre = " + no_membre) ?? 0;
                            MetierClient = torbeZo.MetierClient.LoadFromClient(c, no_membre);
                        },
                        // Selon résultat
                        t =>
                        {
                            _PreSelectedRecept = no_membre.ToString();

                            // Nom et Add par defaut client
                            this.avRechercheAddrCli.ResetObject();
                            // The address search is reset before the family address is set. NAF,
                            // SIRET, TVA and raison sociale are then overwritten from the client
                            // record, replacing anything typed.
                            this.avRechercheAddrCli.ChoixNo = no_adrresse;

                            this.vTextBoxNAF.Text = MetierClient.GetMembreNAF();
                            this.vTextBoxSiret.Text = MetierClient.GetMembreSIRET();
                            this.vTextBoxTVA.Text = MetierClient.GetMembreTVAIntra();
                            this.vRaisonSociale.Text = MetierClient.GetMembreRaisonSocial();
                        });
                    }

                    // The family number is read from NextGenChoix, while the member number is read
                    // from ChoixNo.
                    if (this._Famille)
                        this._MetierFacture.SetFactureNoFamilleClient(this.avRechFileMembre.NextGenChoix);
                    else
                        this._MetierFacture.SetFactureNoMembre(this.avRechFileMembre.ChoixNo);
                }
                else
                {
                    _NomClient = "";
                    if (this._Famille)
                        this._MetierFacture.SetFactureNoFamilleClient(null);
                    else
                        this._MetierFacture.SetFactureNoMembre(null);
                }
                // Editability is refreshed whichever branch ran, since selecting or clearing a
                // member changes which fields are open.
                _EnableLignesAddr();
            }
        }

        private void avRechFileMembre_DataValidated(Object sender, EventArgs e)
        {
            _ClientValidated();
        }

        public bool CheckData()
        {
            if (this.avComboBoxEnumTypeFact.SelectedItem == null)
            {
                new VCtrlHotSpot(avComboBoxEnumTypeFact, (long)EnumMessages.DonneeInvalide);
                return false;
            }

            if (_TypeFact == TypeFacturationMembre.VteEnGros && !this.avRechFileMembre.IsSelect())
            {
                new VCtrlHotSpot(avRechFileMembre, (long)EnumMessages.DonneeInvalide);
                return false;
            }

            // Si la facture comporte un raison sociale on teste les champs.
            if (this.vRaisonSociale.Text.Trim() != "" || this._TypeFact == TypeFacturationMembre.VteEnGros)
            {

                if (this.vTextBoxTVA.Text == "")
                {
                    // Accents are removed and the text is lowercased before the lookup, so "Grèce"
                    // becomes "grece", which is found in the list and makes TVA required.
                    string p = FormatString.RemoveDiacritics(this.avRechFilePays.Text).ToLower();

                    if (p != "" && "allemagne, autriche, belgique, bulgarie, chypre, croatie, danemark, espagne, estonie, finlande, france, grece, hongrie, irlande, italie, lettonie, lituanie, luxembourg, malte, pays-bas, pologne, portugal, republique tcheque, roumanie, slovaquie, slovenie, suede".Contains(p))
                    {
                        new VCtrlHotSpot(vTextBoxTVA, (long)EnumMessages.InformationManquante);
                        return false;
                    }
                }

                if (this.vTextBoxAddr1.Text == "")
                {
                    new VCtrlHotSpot(vTextBoxAddr1, (long)EnumMessages.InformationManquante);
                    return false;
                }


                if (vRaisonSociale.Text == "")
                {
                    new VCtrlHotSpot(vRaisonSociale, (long)EnumMessages.InformationManquante);
                    return false;
                }
            }

            // A non-empty Choix means a member is selected. Postal code, city, a country number
            // above 0 and the name are then all required, reported as one warning on the member
            // field.
            if (avRechFileMembre.Choix != null && avRechFileMembre.Choix != "")
            {
                if ((this.vTextBoxCodePostal.Text != ""
                    && this.vTextBoxVille.Text != "" && this.avRechFilePays.ChoixNo > 0
                    && vTextBoxNomClient.Text != ""))
                    return true;
                else
                {
                    new VCtrlHotSpot(avRechFileMembre, "Informations manquantes".Translate(), "Adresse du client incomplète, veuillez compléter l'adresse du client avant de continuer !".Translate(), VCtrlHotSpotMode.Warning);
                    return false;
                }

            }
            else
            {
                // Si l'avoir ne doit pas etre valide et que le client soit pas défini alors il faut les informations d'addresse.
                if (this.vTextBoxCodePostal.Text != ""
                    && this.vTextBoxVille.Text != "" && this.avRechFilePays.ChoixNo > 0
                    && (vTextBoxNomClient.Text != "" || vRaisonSociale.Text != ""))
                    return true;

                // On a pas sélectionner une adresse client existante, on doit renseigner manuellement toute les informations d'addresse.
                if (this.vTextBoxNomClient.Text == "")
                {
                    // Reached only when the loose test above failed. The fields are checked in the
                    // order name, postal code, city, country, and the first empty one gets the
                    // hotspot.
                    new VCtrlHotSpot(vTextBoxNomClient, (long)EnumMessages.DonneeInvalide);
                    return false;
                }

                if (this.vTextBoxCodePostal.Text == "")
                {
                    new VCtrlHotSpot(vTextBoxCodePostal, (long)EnumMessages.DonneeInvalide);
                    return false;
                }

                if (this.vTextBoxVille.Text == "")
                {
                    new VCtrlHotSpot(vTextBoxVille, (long)EnumMessages.DonneeInvalide);
                    return false;
                }

                if (this.avRechFilePays.ChoixNo <= 0)
                {
                    new VCtrlHotSpot(avRechFilePays, (long)EnumMessages.DonneeInvalide);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Three states. An invoice that is not new has everything disabled. A new wholesale
        /// invoice has every manual field locked, and address search only once a member is
        /// selected. A new retail invoice opens either the address search, when a member is
        /// selected, or all manual fields, when none is.
        /// </summary>
        private void _EnableLignesAddr()
        {
            if (this._MetierFacture.IsCreation())
            {
                // Edition Manuelle => Nouvelle addresse à la volée

                if (_TypeFact == TypeFacturationMembre.VteEnGros)
                {
                    this.vTextBoxNomClient.Enabled = false;
                    this.vTextBoxAddr1.Enabled = false;
                    this.vTextBoxAddr2.Enabled = false;
                    this.vTextBoxAddr3.Enabled = false;
                    this.vTextBoxCodePostal.Enabled = false;
                    this.vTextBoxVille.Enabled = false;
                    this.avRechFilePays.Enabled = false;
                    this.vRaisonSociale.Enabled = false;
                    this.vTextBoxNAF.Enabled = false;
                    this.vTextBoxSiret.Enabled = false;
                    this.vTextBoxTVA.Enabled = false;

                    // During a cancellation the member search is not re-enabled here and keeps its
                    // current state.
                    if (!_Annulation)
                        this.avRechFileMembre.Enabled = true;
                    if (avRechFileMembre.IsSelect())
                    {
                        this.avRechercheAddrCli.Enabled = true;
                    }
                    else
                    {
                        this.avRechercheAddrCli.Enabled = false;
                    }
                }
                else
                {
                    if (avRechFileMembre.IsSelect())
                    {
                        this.avRechercheAddrCli.Enabled = true;
                        this.vTextBoxNomClient.Enabled = false;
                        this.vTextBoxAddr1.Enabled = false;
                        this.vTextBoxAddr2.Enabled = false;
                        this.vTextBoxAddr3.Enabled = false;
                        this.vTextBoxCodePostal.Enabled = false;
                        this.vTextBoxVille.Enabled = false;
                        this.avRechFilePays.Enabled = false;
                        this.vRaisonSociale.Enabled = false;
                        this.vTextBoxNAF.Enabled = false;
                        this.vTextBoxSiret.Enabled = false;
                        this.vTextBoxTVA.Enabled = false;
                    }
                    else
                    {
                        this.avRechercheAddrCli.Enabled = false;
                        this.vTextBoxNomClient.Enabled = true;
                        this.vTextBoxAddr1.Enabled = true;
                        this.vTextBoxAddr2.Enabled = true;
                        this.vTextBoxAddr3.Enabled = true;
                        this.vTextBoxCodePostal.Enabled = true;
                        this.vTextBoxVille.Enabled = true;
                        this.avRechFilePays.Enabled = true;
                        this.vRaisonSociale.Enabled = true;
                        this.vTextBoxNAF.Enabled = true;
                        this.vTextBoxSiret.Enabled = true;
                        this.vTextBoxTVA.Enabled = true;
                    }
                }
            }
            else
            {
                //Tout désactivé en cas de FA
                this.avRechFileMembre.Enabled = false;
                this.avRechercheAddrCli.Enabled = false;
                this.vTextBoxNomClient.Enabled = false;
                this.vTextBoxAddr1.Enabled = false;
                this.vTextBoxAddr2.Enabled = false;
                this.vTextBoxAddr3.Enabled = false;
                this.vTextBoxCodePostal.Enabled = false;
                this.vTextBoxVille.Enabled = false;
                this.avRechFilePays.Enabled = false;
                this.vRaisonSociale.Enabled = false;
                this.vTextBoxNAF.Enabled = false;
                this.vTextBoxSiret.Enabled = false;
                this.vTextBoxTVA.Enabled = false;
            }
        }

        /// <summary>
        /// Acts only for a new invoice with a selected item. Outside a cancellation it writes the
        /// chosen type to the invoice; during one it resets _TypeFact to the invoice's type,
        /// whatever the combo shows. Every type change then drops all sale lines and stock
        /// movements.
        /// </summary>
        private void avComboBoxEnumTypeFact_DataChanged(Object sender, EventArgs e)
        {
            if (this.avComboBoxEnumTypeFact.SelectedItem != null && this._MetierFacture.IsCreation())
            {
                if (!_Annulation)
                {
                    _TypeFact = (TypeFacturationMembre)this.avComboBoxEnumTypeFact.SelectedItem;

                    switch (_TypeFact)
                    {
                        case TypeFacturationMembre.VteDetail:
                            _MetierFacture._SetTypeFacture(TypeFacture.VTE_DETAIL);
                            break;
                        case TypeFacturationMembre.VteEnGros:
                            _MetierFacture._SetTypeFacture(TypeFacture.VTE_EN_GROS);
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                }
                else
                {
                    switch (_MetierFacture.GetFactureType())
                    {
                        case TypeFacture.VTE_DETAIL:
                            _TypeFact = TypeFacturationMembre.VteDetail;
                            break;
                        case TypeFacture.VTE_EN_GROS:
                            _TypeFact = TypeFacturationMembre.VteEnGros;
                            break;
                        default:
                            throw new NotSupportedException();
                    }
                }

                //Vente en gros => clear des infos
                if (_TypeFact != TypeFacturationMembre.VteDetail)
                {
                    if (!_Annulation)
                    {
                        if (!this.avRechFileMembre.IsSelect())
                        {
                            // ClearAc empties the stored recipient fields. Each box is then
                            // cleared too, and its TextChanged handler writes the empty value into
                            // the invoice again.
                            this._MetierFacture.ClearAc();
                            this.vTextBoxNomClient.Text = "";
                            this.vTextBoxAddr1.Text = "";
                            this.vTextBoxAddr2.Text = "";
                            this.vTextBoxAddr3.Text = "";
                            this.vTextBoxCodePostal.Text = "";
                            this.vTextBoxVille.Text = "";
                            this.avRechFilePays.Text = "";
                            this.vRaisonSociale.Text = "";
                            this.vTextBoxNAF.Text = "";
                            this.vTextBoxSiret.Text = "";
                            this.vTextBoxTVA.Text = "";
                        }
                    }
                    else
                    {
                        // In a cancellation the member cannot be changed once the type is
                        // wholesale.
                        this.avRechFileMembre.Enabled = false;
                    }
                }

                this._MetierFacture.ClearLigVte();
                this._MetierFacture.ClearMvtMagasin();
                _EnableLignesAddr();
            }
        }

        /// <summary>
        /// Loads the chosen address by its number and records it as SelectedAddr. The boxes are
        /// filled only when loading ended without error. The name is restored from _NomClient, and
        /// a missing country becomes number 0, which CheckData rejects.
        /// </summary>
        private void avRechercheAddrCli_DataValidated(object sender, EventArgs e)
        {
            if (avRechercheAddrCli.ChoixNo != 0)
            {
                string noAddr = this.avRechercheAddrCli.Choix;
                torbeZo.MetierAdresses metier = null;

                new DesignProgress.Traitment()
                    .OnDo((source, stats) =>
                    {
                        ContexteFrontEnd sgbdm = new ContexteFrontEnd(source);
                        metier = torbeZo.MetierAdresses.LoadFromAdresses(sgbdm, Convert.ToInt64(noAddr));
                        _MetierFacture.SelectedAddr = long.Parse(noAddr);
                    })
                    .OnEnd((Traitment source, Exception Error, ref bool Handled) =>
                    {
                        if (Error == null)
                        {
                            this.vTextBoxNomClient.Text = _NomClient;
                            this.vTextBoxAddr1.Text = metier.GetAdressesAdresse1();
                            this.vTextBoxAddr2.Text = metier.GetAdressesAdresse2();
                            this.vTextBoxAddr3.Text = metier.GetAdressesAdresse3();
                            this.vTextBoxCodePostal.Text = metier.GetAdressesCodePostal();
                            this.vTextBoxVille.Text = metier.GetAdressesVille();
                            this.avRechFilePays.ChoixNo = metier.GetAdressesNoPays() ?? 0;
                        }
                    }).BeginExecute(FindForm());
            }
        }

        /// <summary>
        /// Every change, including text set by code in SetMetier or after a load, is copied into
        /// the matching invoice field, so the invoice always holds what the box shows.
        /// </summary>
        private void vTextBoxNomClient_TextChanged(object sender, EventArgs e)
        {
            _MetierFacture.SetFactureAcNom(this.vTextBoxNomClient.Text);
        }

        private void vTextBoxAddr1_TextChanged(object sender, EventArgs e)
        {
            _MetierFacture.SetFactureAcAddr1(this.vTextBoxAddr1.Text);
        }

        private void vTextBoxAddr2_TextChanged(object sender, EventArgs e)
        {
            _MetierFacture.SetFactureAcAddr2(this.vTextBoxAddr2.Text);
        }

        private void vTextBoxAddr3_TextChanged(object sender, EventArgs e)
        {
            _MetierFacture.SetFactureAcAddr3(this.vTextBoxAddr3.Text);
        }

        private void vTextBoxCodePostal_TextChanged(object sender, EventArgs e)
        {
            _MetierFacture.SetFactureAcCodePoste(this.vTextBoxCodePostal.Text);
        }

        private void vTextBoxVille_TextChanged(object sender, EventArgs e)
        {
            _MetierFacture.SetFactureAcVille(vTextBoxVille.Text);
        }

        /// <summary>
        /// Unlike the text boxes, the country is stored as its display text, and only when the
        /// search is validated.
        /// </summary>
        private void avRechFilePays_DataValidated(Object sender, EventArgs e)
        {
            _MetierFacture.SetFactureAcPays(this.avRechFilePays.Text);
        }

        /// <summary>
        /// Runs on every change, before validation, so the address controls follow whether a member
        /// is currently selected.
        /// </summary>
        private void avRechFileMembre_DataChanged(Object sender, EventArgs e)
        {
            _EnableLignesAddr();
        }

        /// <summary>
        /// Selecting a member through the browse button takes the same path as typing and
        /// validating it.
        /// </summary>
        private void avRechFileMembre_ApresSelectionParBouton(object source, BrowseEventDataArgs e)
        {
            _ClientValidated();
        }

        private void vRaisonSociale_TextChanged(object sender, EventArgs e)
        {
            _MetierFacture.SetFactureAcRaisonSociale(this.vRaisonSociale.Text);
        }

        private void vTextBoxNAF_TextChanged(object sender, EventArgs e)
        {
            _MetierFacture.SetFactureAcCodeNaf(this.vTextBoxNAF.Text);
        }

        private void vTextBoxSiret_TextChanged(object sender, EventArgs e)
        {
            _MetierFacture.SetFactureAcSiret(this.vTextBoxSiret.Text);
        }

        private void vTextBoxTVA_TextChanged(object sender, EventArgs e)
        {
            _MetierFacture.SetFactureAcTvaintra(this.vTextBoxTVA.Text);
        }
    }
}
