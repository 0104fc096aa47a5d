/*
 * Edits one company record in the "societe" table, on top of the RecordMetier base form. The base
 * is expected to call CreationMetier or ModificationMetier to set _MetierSociete. DataLoaded then
 * copies that business object into the controls, PrepareData copies the controls back, and
 * CheckData lets the object validate itself and marks the faulty control. These last three all
 * dereference _MetierSociete, so one of the two factory overrides must run before them.
 */
using System;
using System.Windows.Forms;
using Browse;
using Parametre;
using RepGestionBase;
using RepGestionBase.Interfaces;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using TemplateRecord;
using LoadResources;
using norteRo.Metier.BaseSetup;
using RepClient.Metier;
using IOLicence;
using AvForm;



namespace BaseSetup
{
    /// <summary>
    /// UI Modifiable des sociétés.
    /// </summary>
    public partial class ParamSocietesModif : RecordMetier
    {
        /// <summary>
        /// Le métier de sociétés.
        /// </summary>
        MetierSociete _MetierSociete = null;

        #region Méthodes (publiques)

        public ParamSocietesModif()
        {
            // Builds the controls and binds each schema text box to a column of TableSchema
            // through its Champs name, such as "siret" or "code_naf".
            InitializeComponent();
        }

        #endregion

        #region Méthodes (protégées virtuelles)

        /// <summary>
        /// Nom de la table.
        /// </summary>
        /// <returns>Nom de la table</returns>
        protected override string GetSQLTableName()
        {
            return "societe";
        }

        /// <summary>
        /// Initialisation.
        /// </summary>
        protected override void OnOpeningCreation()
        {
            // Pre-selects the current user's default country for a new company before the base
            // creation handling runs.
            avPays1.Choix = CurrentUser.Params.LocalComportement.PaysDefaut;
            base.OnOpeningCreation();

            // In creation mode the lock guarding schemaTextOrdre is checked with Verification off,
            // then disabled, so the user can neither re-lock it nor trigger its rights question
            // here.
            vbVerrou1.Verification = false;
            vbVerrou1.Checked = true;
            vbVerrou1.Enabled = false;
        }

        /// <summary>
        /// Titre en cas de création.
        /// </summary>
        /// <returns>Le titre</returns>
        protected override string GetTitleOnCreate()
        {
            return LoadPack.Translate("Création d'une société");
        }

        /// <summary>
        /// Titre en cas de modification.
        /// </summary>
        /// <returns>Le titre</returns>
        protected override string GetTitleOnUpdate()
        {
            return LoadPack.Translate("Modification d'une société");
        }

        #endregion

        #region Méthodes (protégées virtuelles, redéfinies dans RecordMetier)

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // Loads the existing company from the record reference, converted to a string, using
            // the loading traitment wrapped in a front-end context.
            _MetierSociete = norteRo.Metier.BaseSetup.MetierSociete.LoadFromSocietes(new LienSGBDM.ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
            // Forwards each cheque-order change log message to the lock button's UMsgLogCSTRights.
            // Only loaded companies get this subscription; created ones do not.
            _MetierSociete.EvLogChangementOrdre += (sender, e) => vbVerrou1.UMsgLogCSTRights = e.UMsgLogOrdre;

            return _MetierSociete;
        }

        protected override CMetier CreationMetier()
        {
            // A new company starts as an empty business object with no event subscription.
            _MetierSociete = new MetierSociete();
            return _MetierSociete;
        }

        protected override void PrepareData()
        {
            // Runs the base preparation first, then pushes every control value into
            // _MetierSociete, mirroring DataLoaded field for field.
            base.PrepareData();

            // The country is stored by its number (ChoixNo), not by its displayed text.
            _MetierSociete.SetSocietesNoPays(avPays1.ChoixNo);
            _MetierSociete.SetSocietesNom(vTextBoxRaisonSociale.Text);
            _MetierSociete.SetSocietesAdresse1(vTextBoxAdr1.Text);
            _MetierSociete.SetSocietesAdresse2(vTextBoxAdr2.Text);
            _MetierSociete.SetSocietesAdresse3(vTextBoxAdr3.Text);
            _MetierSociete.SetSocietesCodePostal(vTextBoxCP.Text);
            _MetierSociete.SetSocietesVille(vTextBoxVille.Text);
            _MetierSociete.SetSocietesTel1(avPhoneTel.Number);
            _MetierSociete.SetSocietesFax(avPhoneFax.Number);
            // Writes back from Date, while DataLoaded fills the same control through NextGenDate.
            _MetierSociete.SetSocietesDateExercice(avDateFinEx.Date);
            _MetierSociete.SetSocietesMail1(schemaTextBoxEmail.Text);
            _MetierSociete.SetSocietesWeb1(schemaTextBoxSiteInternet.Text);
            // The company logo is saved as the diaporama's sequence number; the diaporama holds a
            // single picture.
            _MetierSociete.SetSocietesNoSequencePhoto(diaporama1.NoDiaporama);
            _MetierSociete.SetSocietesSiret(vTextBoxSiret.Text);
            _MetierSociete.SetSocietesOrdreCheque(schemaTextOrdre.Text);
            _MetierSociete.SetSocietesCodeNAF(schemaTextBoxNAF.Text);
            _MetierSociete.SetSocietesCodeTVAIntraCommunautaire(schemaTextBoxTVAIntra.Text);
            _MetierSociete.SetSocieteLibFacturation(schemaTextBoxLibPaiement.Text);
            _MetierSociete.SetSocieteCodeFSoc(schemaTextFacture.Text);
            // The five legal-identity fields are set through properties rather than Set methods.
            _MetierSociete.FormeJuridique = schformejuridique.Text;
            _MetierSociete.CapitalSocial = schcapitalsocial.Text;
            _MetierSociete.RCS = schrcs.Text;
            _MetierSociete.VilleDuGreffe = schvilledugreffe.Text;
            _MetierSociete.RM = schrm.Text;
        }

        protected override void DataLoaded(object LoadedData)
        {
            // Restores the country selection from its stored number.
            avPays1.ChoixNo = _MetierSociete.GetSocietesNoPays();
            vTextBoxRaisonSociale.Text = _MetierSociete.GetSocietesNom();
            vTextBoxAdr1.Text = _MetierSociete.GetSocietesAdresse1();
            vTextBoxAdr2.Text = _MetierSociete.GetSocietesAdresse2();
            vTextBoxAdr3.Text = _MetierSociete.GetSocietesAdresse3();
            vTextBoxCP.Text = _MetierSociete.GetSocietesCodePostal();
            vTextBoxVille.Text = _MetierSociete.GetSocietesVille();
            avPhoneTel.Number = _MetierSociete.GetSocietesTel1();
            avPhoneFax.Number = _MetierSociete.GetSocietesFax();
            avDateFinEx.NextGenDate = _MetierSociete.GetSocietesDateExercice();
            vTextBoxSiret.Text = _MetierSociete.GetSocietesSiret();
            schemaTextOrdre.Text = _MetierSociete.GetSocietesOrdreCheque();
            diaporama1.NoDiaporama =_MetierSociete.GetSocietesNoSequencePhoto();
            schemaTextBoxEmail.Text = _MetierSociete.GetSocietesMail1();
            schemaTextBoxSiteInternet.Text = _MetierSociete.GetSocietesWeb1();
            schemaTextBoxNAF.Text = _MetierSociete.GetSocietesCodeNAF();
            schemaTextBoxTVAIntra.Text = _MetierSociete.GetSocietesCodeTVAIntraCommunautaire();
            // The stored billing label is split on '\n' into the multiline box's lines. For
            // example, "Line1\nLine2" shows as two lines.
            schemaTextBoxLibPaiement.Lines = _MetierSociete.GetSocieteLibFacturation().Split('\n');
            schemaTextFacture.Text = _MetierSociete.GetSocieteCodeFSoc();
            schformejuridique.Text = _MetierSociete.FormeJuridique;
            schcapitalsocial.Text = _MetierSociete.CapitalSocial;
            schrcs.Text = _MetierSociete.RCS;
            schvilledugreffe.Text = _MetierSociete.VilleDuGreffe;
            schrm.Text = _MetierSociete.RM;
        }

        protected override bool CheckData()
        {
            // Validation belongs to the business object, which runs on a fresh front-end context
            // around a ProgressTraitment built from null. Its result is returned unchanged, and
            // the callback only marks the offending control for each reported error.
            return _MetierSociete.CheckData(new LienSGBDM.ContexteFrontEnd(new ProgressTraitment(null)), (sender, e) =>
            {
                switch (e.Erreur)
                {
                    case MetierSociete.SOC_EToCheckData.NomInvalide: new VCtrlHotSpot(vTextBoxRaisonSociale, (long)EnumMessages.DonneeInvalide); break;
                    // An invalid country is flagged by the country picker's own existence check
                    // rather than a hotspot.
                    case MetierSociete.SOC_EToCheckData.NoPaysInvalide: avPays1.CheckMustExist(true); break;
                    // Each length or validity error puts a hotspot with the "invalid data" message
                    // on the matching field. Error codes not listed here produce no marker.
                    case MetierSociete.SOC_EToCheckData.SiretTropLong: new VCtrlHotSpot(vTextBoxSiret, (long)EnumMessages.DonneeInvalide); break;
                    case MetierSociete.SOC_EToCheckData.NAFTropLong: new VCtrlHotSpot(schemaTextBoxNAF, (long)EnumMessages.DonneeInvalide); break;
                    case MetierSociete.SOC_EToCheckData.TVATropLong: new VCtrlHotSpot(schemaTextBoxTVAIntra, (long)EnumMessages.DonneeInvalide); break;
                    case MetierSociete.SOC_EToCheckData.PrefixeTropLong: new VCtrlHotSpot(schemaTextFacture, (long)EnumMessages.DonneeInvalide); break;
                    case MetierSociete.SOC_EToCheckData.DateExerciceInvalide: new VCtrlHotSpot(avDateFinEx, (long)EnumMessages.DonneeInvalide); break;
                    case MetierSociete.SOC_EToCheckData.FormeJuridiqueInvalid: new VCtrlHotSpot(schformejuridique, (long)EnumMessages.DonneeInvalide); break;
                    case MetierSociete.SOC_EToCheckData.CapitalSocialInvalid: new VCtrlHotSpot(schcapitalsocial, (long)EnumMessages.DonneeInvalide); break;
                    case MetierSociete.SOC_EToCheckData.VilleDuGreffeInvalid: new VCtrlHotSpot(schvilledugreffe, (long)EnumMessages.DonneeInvalide); break;
                    case MetierSociete.SOC_EToCheckData.RCSInvalid: new VCtrlHotSpot(schrcs, (long)EnumMessages.DonneeInvalide); break;
                }
            });
        }

        #endregion
    }
}
