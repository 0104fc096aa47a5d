/*
 * Wraps one row of the societe table as a business object. The single TClass built in NewClass
 * backs every getter, setter and property, LoadFromSocietes fills it by number, ListCheckData
 * validates it and Sauvegarde writes it. Text getters read a NULL column as "", and the identity
 * setters trim their input, so the length checks see trimmed text. Saving an existing company
 * whose cheque order changed raises EvLogChangementOrdre after the base save, with a message
 * holding the old and new values. The CheckData overload converts the integer codes into
 * SOC_EToCheckData for its handler.
 */
using System;
using System.Collections.Generic;

namespace norteRo.Metier.BaseSetup
{
    using LoadResources;
    using RepGestionBase;
    using RepMetier;
    using TClass = RepMetier.TClassTable;
    using TRef = RepMetier.TRefTable;

    /// <summary>
    /// Métier Société
    /// </summary>
    public class MetierSociete : CMetier
    {
        /// <summary>
        /// Erreurs de ListCheckData
        /// </summary>
        public enum SOC_EToCheckData
        {
            /// <summary>
            /// These values are the integers returned by ListCheckData and listed in its
            /// ErreurAttribut. NomInvalide is 1 and each following member takes the next number, so
            /// inserting a member in the middle renumbers every later code and breaks that text.
            /// </summary>
            NomInvalide = 1,
            NoPaysInvalide,
            SiretTropLong,
            NAFTropLong,
            TVATropLong,
            PrefixeTropLong,
            DateExerciceInvalide,
            FormeJuridiqueInvalid,
            CapitalSocialInvalid,
            VilleDuGreffeInvalid,
            RCSInvalid
        }

        /// <summary>
        /// Une erreur de CheckData
        /// </summary>
        public class CheckDataSocieteEventArgs : EventArgs
        {
            public SOC_EToCheckData Erreur { get; }

            public CheckDataSocieteEventArgs(SOC_EToCheckData Erreur)
            {
                this.Erreur = Erreur;
            }
        }

        /// <summary>
        /// Le changement de l'ordre des chèques, à journaliser
        /// </summary>
        public class LogChangementOrdreEventArgs : EventArgs
        {
            public string UMsgLogOrdre { get; }

            public LogChangementOrdreEventArgs(string UMsgLogOrdre)
            {
                this.UMsgLogOrdre = UMsgLogOrdre;
            }
        }

        /// <summary>
        /// Levé par la sauvegarde qui change l'ordre des chèques
        /// </summary>
        public event EventHandler<LogChangementOrdreEventArgs> EvLogChangementOrdre;

        #region Variables
        /// <summary>
        /// The only structure class: every accessor of this type reads or writes a column of this
        /// one row. The field is null until NewClass has run.
        /// </summary>
        TClass _Societe;
        #endregion

        /// <summary>
        /// Création des classes de structure.
        /// </summary>
        protected override TClass[] NewClass(TClass Parent, ContexteCMetier ContexteCMetier)
        {
            // The class is bound to the societe table, which is the same table name that
            // LoadFromSocietes gives to its ChampWhere.
            _Societe = new TClass(Parent, new TRef("societe"), ContexteCMetier);

            return new TClass[] { _Societe };
        }

        /// <summary>
        /// Charge le métier à partir de la table SOCIETE
        /// </summary>
        /// <param name="Contexte">Le Contexte</param>
        /// <param name="No_Societe">Le numéro de la société</param>
        /// <returns>Le métier chargé</returns>
        public static MetierSociete LoadFromSocietes(ContexteMetier Contexte, string No_Societe)
        {
            MetierSociete __MetierSociete = new MetierSociete();

            long __NoSociete;
            // A number that does not parse leaves __NoSociete at 0 instead of throwing. For
            // example "abc" loads with the filter "societe.no_societe = 0".
            long.TryParse(No_Societe, out __NoSociete);

            __MetierSociete.Load(Contexte, new ChampWhere("societe", $"societe.no_societe = {__NoSociete}"));

            return __MetierSociete;
        }

        /// <summary>
        /// Null-safe text read: a missing or NULL column comes back as "". ListCheckData compares
        /// against this value and calls .Length on it without a null check.
        /// </summary>
        string _Texte(string Champ)
        {
            return (string)_Societe[Champ] ?? "";
        }

        /// <summary>
        /// A NULL no_pays reads as 0. ListCheckData then looks for pays 0 and reports
        /// NoPaysInvalide unless such a row exists.
        /// </summary>
        public long GetSocietesNoPays() { return (long?)_Societe["no_pays"] ?? 0; }
        public void SetSocietesNoPays(long NoPays) { _Societe["no_pays"] = NoPays; }
        public string GetSocietesNom() { return _Texte("nom"); }
        /// <summary>
        /// The name is trimmed before it is stored, so a name made only of spaces becomes "" and
        /// fails the NomInvalide check. A null argument throws on Trim.
        /// </summary>
        public void SetSocietesNom(string Nom) { _Societe["nom"] = Nom.Trim(); }
        public string GetSocietesAdresse1() { return _Texte("adresse1"); }
        /// <summary>
        /// The address, postcode, city, phone, fax, mail and web setters store their value as
        /// given, untrimmed. They accept null, which reads back as "".
        /// </summary>
        public void SetSocietesAdresse1(string Adresse) { _Societe["adresse1"] = Adresse; }
        public string GetSocietesAdresse2() { return _Texte("adresse2"); }
        public void SetSocietesAdresse2(string Adresse) { _Societe["adresse2"] = Adresse; }
        public string GetSocietesAdresse3() { return _Texte("adresse3"); }
        public void SetSocietesAdresse3(string Adresse) { _Societe["adresse3"] = Adresse; }
        public string GetSocietesCodePostal() { return _Texte("code_postal"); }
        public void SetSocietesCodePostal(string CodePostal) { _Societe["code_postal"] = CodePostal; }
        public string GetSocietesVille() { return _Texte("ville"); }
        public void SetSocietesVille(string Ville) { _Societe["ville"] = Ville; }
        public string GetSocietesTel1() { return _Texte("tel1"); }
        public void SetSocietesTel1(string Tel) { _Societe["tel1"] = Tel; }
        public string GetSocietesFax() { return _Texte("fax"); }
        public void SetSocietesFax(string Fax) { _Societe["fax"] = Fax; }
        public string GetSocietesMail1() { return _Texte("mail1"); }
        public void SetSocietesMail1(string Mail) { _Societe["mail1"] = Mail; }
        public string GetSocietesWeb1() { return _Texte("web1"); }
        public void SetSocietesWeb1(string Web) { _Societe["web1"] = Web; }
        /// <summary>
        /// Date de fin d'exercice (seuls le jour et le mois comptent)
        /// </summary>
        public DateTime? GetSocietesDateExercice() { return (DateTime?)_Societe["dateexercice"]; }
        /// <summary>
        /// Only the date part is kept, so a value carrying a time of day is stored at midnight.
        /// </summary>
        public void SetSocietesDateExercice(DateTime Date) { _Societe["dateexercice"] = Date.Date; }
        public long? GetSocietesNoSequencePhoto() { return (long?)_Societe["no_sequencephoto"]; }
        public void SetSocietesNoSequencePhoto(long? NoSequencePhoto) { _Societe["no_sequencephoto"] = NoSequencePhoto; }
        public string GetSocietesSiret() { return _Texte("siret"); }
        /// <summary>
        /// The SIRET, NAF, VAT and invoice-prefix setters all trim, so the limits of ListCheckData
        /// apply to trimmed text. Like the name setter, each throws on a null argument.
        /// </summary>
        public void SetSocietesSiret(string Siret) { _Societe["siret"] = Siret.Trim(); }
        public string GetSocietesOrdreCheque() { return _Texte("ordrecheque"); }
        /// <summary>
        /// The value is stored untrimmed. Sauvegarde compares this column with its loaded value to
        /// decide whether to raise the change event.
        /// </summary>
        public void SetSocietesOrdreCheque(string Ordre) { _Societe["ordrecheque"] = Ordre; }
        public string GetSocietesCodeNAF() { return _Texte("code_naf"); }
        public void SetSocietesCodeNAF(string Code) { _Societe["code_naf"] = Code.Trim(); }
        public string GetSocietesCodeTVAIntraCommunautaire() { return _Texte("tva_intra"); }
        public void SetSocietesCodeTVAIntraCommunautaire(string Code) { _Societe["tva_intra"] = Code.Trim(); }
        /// <summary>
        /// Libellé de facturation, ses lignes séparées par \n
        /// </summary>
        public string GetSocieteLibFacturation() { return _Texte("fact_lib"); }
        /// <summary>
        /// Windows line ends become "\n", so the stored text splits into lines on '\n' alone; the
        /// invoice report of MetierFacture splits fact_lib that way. A null argument throws.
        /// </summary>
        public void SetSocieteLibFacturation(string Libelle) { _Societe["fact_lib"] = Libelle.Replace("\r\n", "\n"); }
        /// <summary>
        /// Préfixe des numéros de facture
        /// </summary>
        public string GetSocieteCodeFSoc() { return _Texte("codefsoc"); }
        public void SetSocieteCodeFSoc(string Code) { _Societe["codefsoc"] = Code.Trim(); }

        #region Mentions légales
        /// <summary>
        /// Each legal-mention property trims on set and reads "" for NULL, and each setter throws
        /// on null. ListCheckData treats FormeJuridique, CapitalSocial, RCS and VilleDuGreffe as a
        /// group; RM stays outside that group.
        /// </summary>
        public string FormeJuridique { get { return _Texte("formejuridique"); } set { _Societe["formejuridique"] = value.Trim(); } }
        public string CapitalSocial { get { return _Texte("capitalsocial"); } set { _Societe["capitalsocial"] = value.Trim(); } }
        public string RCS { get { return _Texte("rcs"); } set { _Societe["rcs"] = value.Trim(); } }
        public string VilleDuGreffe { get { return _Texte("villedugreffe"); } set { _Societe["villedugreffe"] = value.Trim(); } }
        public string RM { get { return _Texte("rm"); } set { _Societe["rm"] = value.Trim(); } }
        #endregion

        /// <summary>
        /// Sauvegarde ; le changement de l'ordre des chèques d'une société existante lève EvLogChangementOrdre.
        /// </summary>
        public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
        {
            // The log text is built before base.Sauvegarde, while the row still carries both the
            // loaded and the new cheque order. A null old no_societe means a company not yet
            // saved, which is never logged.
            string __Log = null;
            if (_Societe.GetOldValue("no_societe") != null && _Societe.GetIsModifDonnee("ordrecheque"))
            {
                __Log = LoadPack.StringFormat("Ordre des chèques de la société {0} : «{1}» remplacé par «{2}»", GetSocietesNom(), _Societe.GetOldValue("ordrecheque"), GetSocietesOrdreCheque());
            }

            // The event is raised only after the base save returns. A save that throws therefore
            // raises no event.
            base.Sauvegarde(ContexteMetier, Reload);

            if (__Log != null)
            {
                // With no subscriber, ?.Invoke does nothing and the message is dropped.
                EvLogChangementOrdre?.Invoke(this, new LogChangementOrdreEventArgs(__Log));
            }
        }

        #region Check
        /// <summary>
        /// CheckData dont Handler reçoit chaque erreur en SOC_EToCheckData.
        /// </summary>
        public bool CheckData(ContexteMetier ContexteMetier, EventHandler<CheckDataSocieteEventArgs> Handler)
        {
            // Adapts the caller's handler: each integer error from the base CheckData is cast to
            // SOC_EToCheckData. For example, error 3 reaches Handler as SiretTropLong.
            return CheckData(ContexteMetier, (CheckDataEventHandler)((sender, e) => Handler(sender, new CheckDataSocieteEventArgs((SOC_EToCheckData)e.Erreur))));
        }

        /// <summary>
        /// Cette fonction contrôle les données du métier.
        /// Les mentions légales des sociétés inscrites au RCS (forme juridique, capital social, RCS et ville du greffe) vont ensemble.
        /// </summary>
        [ErreurAttribut("1 : La raison sociale est vide\r\n 2 : Le pays n'existe pas\r\n 3 : Le SIRET dépasse 14 caractères\r\n 4 : Le code NAF dépasse 6 caractères\r\n"
            + " 5 : Le numéro de TVA intracommunautaire dépasse 14 caractères\r\n 6 : Le préfixe des factures dépasse 4 caractères\r\n 7 : La date de fin d'exercice manque\r\n"
            + " 8 : La forme juridique manque\r\n 9 : Le capital social manque\r\n 10 : La ville du greffe manque\r\n 11 : Le RCS manque")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            // Errors are gathered as enum values in the order of the checks below and converted to
            // int only at the end.
            List<SOC_EToCheckData> __ListChecked = new List<SOC_EToCheckData>();

            if (GetSocietesNom() == "")
                __ListChecked.Add(SOC_EToCheckData.NomInvalide);
            bool __Pays = false;
            // The delegate runs for each pays row returned, so any matching row sets __Pays. An
            // unknown number, including 0 from a NULL column, adds NoPaysInvalide.
            ContexteMetier.SQLReader($"SELECT 1 FROM pays WHERE no_pays = {GetSocietesNoPays()}", delegate { __Pays = true; });
            if (!__Pays)
                __ListChecked.Add(SOC_EToCheckData.NoPaysInvalide);
            // The limits are 14 characters for the SIRET, 6 for the NAF code, 14 for the VAT
            // number and 4 for the invoice prefix. An empty value passes, and for example a
            // 15-character SIRET adds code 3.
            if (GetSocietesSiret().Length > 14)
                __ListChecked.Add(SOC_EToCheckData.SiretTropLong);
            if (GetSocietesCodeNAF().Length > 6)
                __ListChecked.Add(SOC_EToCheckData.NAFTropLong);
            if (GetSocietesCodeTVAIntraCommunautaire().Length > 14)
                __ListChecked.Add(SOC_EToCheckData.TVATropLong);
            if (GetSocieteCodeFSoc().Length > 4)
                __ListChecked.Add(SOC_EToCheckData.PrefixeTropLong);
            // Only the presence of the year-end date is checked, not its value.
            if (GetSocietesDateExercice() == null)
                __ListChecked.Add(SOC_EToCheckData.DateExerciceInvalide);
            // The concatenation is "" only when all four mentions are empty. If any one is filled,
            // each missing one is reported: for example RCS alone filled gives codes 8, 9 and 10.
            if (FormeJuridique + CapitalSocial + RCS + VilleDuGreffe != "")
            {
                if (FormeJuridique == "")
                    __ListChecked.Add(SOC_EToCheckData.FormeJuridiqueInvalid);
                if (CapitalSocial == "")
                    __ListChecked.Add(SOC_EToCheckData.CapitalSocialInvalid);
                if (VilleDuGreffe == "")
                    __ListChecked.Add(SOC_EToCheckData.VilleDuGreffeInvalid);
                if (RCS == "")
                    __ListChecked.Add(SOC_EToCheckData.RCSInvalid);
            }

            return __ListChecked.ConvertAll(e => (int)e);
        }
        #endregion
    }
}
