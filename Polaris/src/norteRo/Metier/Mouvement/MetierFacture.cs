/*
 * Manages one row of the facture table with its sales lines (ligvtefacture) or transfers
 * (mvtmagasinfacture), kept in two in-memory lists whose sums give the header totals. Loading
 * reads the row, then each line's amounts and currency, one query per line. ModifyFromNoFacture
 * copies an invoice into a new one linked by no_last_facture, which AnnulationFacture can turn
 * into a negated cancelling invoice. ListCheckData validates only new invoices. Sauvegarde builds
 * one operation that inserts the row, numbers it within its year and mode under a table lock,
 * inserts its links and then reloads. AutoCreateAllFactures bills unbilled lines per recipient and
 * issuer, and GetFacturesReports renders invoices and stamps their first printing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using CustomReports;
using LoadResources;
using RepCommon;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace norteRo.Metier.Mouvement
{
    /// <summary>
    /// Métier Facture : une facture d'un destinataire (membre, famille, société ou magasin) par un émetteur (magasin ou société),
    /// ses lignes de vente (ligvtefacture) ou ses transferts (mvtmagasinfacture)
    /// </summary>
    public class MetierFacture : CMetier
    {
        /// <summary>
        /// Destinataire de la facture (les parties l'écrivent de plusieurs façons : même valeur)
        /// </summary>
        public enum TypeRecepteurFacture
        {
            /// <summary>
            /// Aliases share a value, so comparisons and switch cases treat Membre, membre and
            /// Client alike; typerecepteur stores the int, for example 4 for a store. The alias
            /// Société equals Familleclient (2), not Societe (3).
            /// </summary>
            [Description("Aucun")]
            Aucun = 0,
            [Description("Membres")]
            Membre = 1,
            membre = 1,
            Client = 1,
            [Description("Familles")]
            Familleclient = 2,
            famille = 2,
            Société = 2,
            [Description("Sociétés")]
            Societe = 3,
            societe = 3,
            [Description("Magasins")]
            Magasin = 4,
            magasin = 4,
            Non_Tiers = 4,
            Personne = 4,
            [Description("Fournisseurs")]
            Fournisseur = 5,
            [Description("Automatique")]
            Auto = 6
        }

        /// <summary>
        /// Type de facture (colonne type)
        /// </summary>
        public enum TypeFacture
        {
            /// <summary>
            /// Stored in the type column. Aliases share values: for example Membre here is 2
            /// (wholesale), while VTE_DETAIL and Client are 1.
            /// </summary>
            [Description("Non défini")]
            Aucun = 0,
            [Description("Vente au détail")]
            VTE_DETAIL = 1,
            Vente = 1,
            DIRECTE = 1,
            VO = 1,
            Client = 1,
            [Description("Vente en gros")]
            VTE_EN_GROS = 2,
            Gros = 2,
            GROS = 2,
            Membre = 2,
            [Description("Transfert de stock")]
            TransfertStock = 3,
            Tra = 3,
            Normale = 3
        }

        /// <summary>
        /// Facturation des ventes aux membres (paramètre FactTraMembreMode) : 0 pas de facturation automatique (émetteur : la société)
        /// </summary>
        public enum ModeFacturationMembre
        {
            /// <summary>
            /// In _AutoCree, mode 1 makes the issuer a store and mode 2 a company.
            /// AutoCreateAllFactures skips a kind whose mode is 0.
            /// </summary>
            Aucune = 0,
            GereParMagasin = 1,
            MagasinEmetteur = 1,
            SurMagasin = 1,
            GereParSociete = 2
        }

        /// <summary>
        /// Facturation des ventes (FactCliMode) et des transferts (FactTraMode)
        /// </summary>
        public enum ModeFacturationTra
        {
            Aucune = 0,
            GereParMagasin = 1,
            MagasinEmetteur = 1,
            SurMagasin = 1,
            GereParSociete = 2
        }

        /// <summary>
        /// Erreurs de ListCheckData (numéros que les panneaux traduisent en bulles)
        /// </summary>
        public enum FAC_EToCheckData
        {
            /// <summary>
            /// The codes are not consecutive, since they are numbers shared with the panels.
            /// ListCheckData adds each code at most once.
            /// </summary>
            RecepteurInvalide = 1,
            DateExigibiliteInvalide = 2,
            AucuneLigne = 3,
            EmetteurInvalide = 8,
            LigneDejaFacturee = 18,
            MonnaiesDifferentes = 19,
            LigneAnnulee = 20,
            LigneAutreEmetteur = 21
        }

        /// <summary>
        /// Facture des débits choisis ailleurs
        /// </summary>
        public class SaisieFactureArgsDet
        {
            public TypeRecepteurFacture Type;
            public ModeFacturationMembre ModeMembre;
            public long NoEmet;
            public IEnumerable<string> Nos;
            public long NoRecept;
        }

        /// <summary>
        /// Facture des transferts choisis ailleurs
        /// </summary>
        public class SaisieFactureArgsTra
        {
            public TypeRecepteurFacture Type;
            public ModeFacturationTra ModeTra;
            public long NoEmet;
            public IEnumerable<string> Nos;
            public long NoRecept;
        }

        /// <summary>
        /// Une ligne de vente de la facture
        /// </summary>
        public class LigVteFacture
        {
            /// <summary>
            /// The amounts are read by _LitLigVte. No_Monnaies is the currency of the sale's store,
            /// which ListCheckData compares across lines and the first save uses to pick the
            /// symbol.
            /// </summary>
            public long No_LigVte;
            public decimal PVHT;
            public decimal PVTTC;
            public long? No_Monnaies;
        }

        /// <summary>
        /// Un transfert de la facture
        /// </summary>
        public class MvtMagasinFacture
        {
            /// <summary>
            /// PVHT and PVTTC come already signed from _LitMvtMagasin. No_Monnaies is the currency
            /// of the movement's store.
            /// </summary>
            public long No_MvtMagasin;
            public decimal PVHT;
            public decimal PVTTC;
            public long? No_Monnaies;
        }

        /// <summary>
        /// La case « action » des factures de la liste
        /// </summary>
        public class MetierActionFacture
        {
            /// <summary>
            /// _Lues holds the action flags as read, and _Actions starts as a copy that takes the
            /// edits. Sauvegarde writes only the entries that differ between the two.
            /// </summary>
            Dictionary<string, bool> _Lues = new Dictionary<string, bool>();
            Dictionary<string, bool> _Actions = new Dictionary<string, bool>();

            public void Load(ContexteMetier Contexte, List<string> Nos)
            {
                _Lues.Clear();
                _Actions.Clear();
                if (Nos.Count == 0)
                    return;
                // Each number is parsed with long.Parse, so a non-numeric entry throws. Keys are
                // the numbers written in invariant culture, such as "42", to match the strings
                // passed to SetAction.
                Contexte.SQLReader(string.Format("SELECT no_facture, action FROM facture WHERE no_facture IN ({0})", StringSQL.GenerationIN(Nos.Select(long.Parse))),
                    r => _Lues[Convert.ToString(r.DataReader.GetValue(0), CultureInfo.InvariantCulture)] = r.DataReader.GetBoolean(1));
                foreach (KeyValuePair<string, bool> lue in _Lues)
                    _Actions[lue.Key] = lue.Value;
            }

            /// <summary>
            /// Any key can be set, including one that was not loaded. Sauvegarde then always writes
            /// it.
            /// </summary>
            public void SetAction(string No, bool Action)
            {
                _Actions[No] = Action;
            }

            public void Sauvegarde(ContexteMetier Contexte, bool Reload)
            {
                Operation operation = new Operation();
                foreach (KeyValuePair<string, bool> action in _Actions)
                {
                    bool lue;
                    // An entry is written when it was not read or has changed. For example, read
                    // false and set true gives one UPDATE, while set back to false gives none.
                    if (!_Lues.TryGetValue(action.Key, out lue) || lue != action.Value)
                        operation.Instructions.Add(new InstructionUpdate("facture", new Field[] { new Field("action", action.Value) }, action.Key));
                }
                // _Applique does nothing for an empty operation. Afterwards the read state equals
                // the saved state, so a second save writes nothing.
                _Applique(Contexte, operation);
                foreach (KeyValuePair<string, bool> action in _Actions)
                    _Lues[action.Key] = action.Value;
            }
        }

        #region Variables
        TRefTable _RefFacture;
        TClassTable _Facture;
        /// <summary>
        /// The invoice's lines in memory. ListCheckData, _Totalise, the save and the report read
        /// these lists, not the link tables.
        /// </summary>
        List<LigVteFacture> _LigVtes = new List<LigVteFacture>();
        List<MvtMagasinFacture> _MvtMagasins = new List<MvtMagasinFacture>();
        bool _Annulation;
        #endregion

        // Colonnes reprises par une facture faite d'une autre (annulation, copie)
        static readonly string[] _ColonnesReprises = { "type", "typerecepteur", "dateexigibilite", "no_membre", "no_familleclient", "no_societe", "no_magasin",
            "no_magasine", "no_societee", "no_adresses", "modeecole", "frais", "pvtht", "pvtttc", "t_symbole", "note", "ac_nom", "ac_raisonsociale",
            "ac_addr1", "ac_addr2", "ac_addr3", "ac_codepostal", "ac_ville", "ac_pays", "ac_codenaf", "ac_siret", "ac_tvaintra" };

        /// <summary>
        /// Création des classes de structure.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            // The table reference is kept in a field beside the class that wraps the facture row.
            _RefFacture = new TRefTable("facture");
            _Facture = new TClassTable(Parent, _RefFacture, ContexteCMetier);
            return new TClassTable[] { _Facture };
        }

        #region Chargement
        /// <summary>
        /// Charge la facture et ses lignes
        /// </summary>
        public static MetierFacture LoadFromNoFacture(ContexteMetier Contexte, string No_Facture)
        {
            MetierFacture facture = new MetierFacture();
            // long.Parse throws on a non-numeric number, and _Charge throws when no row matches.
            facture._Charge(Contexte, long.Parse(No_Facture));
            return facture;
        }

        /// <summary>
        /// Une nouvelle facture reprenant celle-ci (destinataire, émetteur, adresse, lignes), liée à elle par no_last_facture
        /// </summary>
        public static MetierFacture ModifyFromNoFacture(ContexteMetier Contexte, string No_Facture)
        {
            // Only the columns in _ColonnesReprises are copied, so the new invoice has no number,
            // year, code, creation date or flags until it is saved. The line objects are the same
            // instances as the old invoice's, with the amounts read when it was loaded.
            MetierFacture ancienne = LoadFromNoFacture(Contexte, No_Facture);
            MetierFacture facture = new MetierFacture();
            foreach (string colonne in _ColonnesReprises)
                facture._Facture[colonne] = ancienne._Facture[colonne];
            facture._Facture["no_last_facture"] = ancienne.GetFactureNoFacture();
            facture._LigVtes.AddRange(ancienne._LigVtes);
            facture._MvtMagasins.AddRange(ancienne._MvtMagasins);
            return facture;
        }

        void _Charge(ContexteMetier Contexte, long No)
        {
            // The filter is built from the numeric No, so only a parsed long reaches the query
            // text.
            Load(Contexte, new ChampWhere("facture", "facture.no_facture = " + No));
            // A null key after Load means no row matched, and an exception is thrown instead of
            // returning an empty invoice.
            if (_Facture["no_facture"] == null)
                throw new Exception(LoadPack.StringFormat("La facture {0} n'existe pas.", No));
            List<long> ligVtes = new List<long>();
            List<long> mvtMagasins = new List<long>();
            // Line numbers are read first, in link-key order. Each line is then re-read for its
            // amounts by its own query, which gives one query per line.
            Contexte.SQLReader("SELECT no_ligvte FROM ligvtefacture WHERE no_facture = " + No + " ORDER BY no_ligvtefacture", r => ligVtes.Add(Convert.ToInt64(r.DataReader.GetValue(0))));
            Contexte.SQLReader("SELECT no_mvtmagasin FROM mvtmagasinfacture WHERE no_facture = " + No + " ORDER BY no_mvtmagasinfacture", r => mvtMagasins.Add(Convert.ToInt64(r.DataReader.GetValue(0))));
            _LigVtes = ligVtes.Select(l => _LitLigVte(Contexte, l)).ToList();
            _MvtMagasins = mvtMagasins.Select(m => _LitMvtMagasin(Contexte, m)).ToList();
        }

        static LigVteFacture _LitLigVte(ContexteMetier Contexte, long No)
        {
            LigVteFacture ligne = new LigVteFacture { No_LigVte = No };
            // TTC sums pvt minus discount over the sale line's details, and HT divides each term
            // by taxe1; both are rounded to 2 decimals. For example 120 with taxe1 1.2 gives 100
            // HT. COALESCE turns a line without details into 0, and MAX keeps one store currency.
            Contexte.SQLReader("SELECT COALESCE(SUM(d.pvt - d.remise), 0), COALESCE(SUM((d.pvt - d.remise) / d.taxe1), 0), MAX(mag.no_monnaies)"
                + " FROM ligvte l LEFT JOIN detvte d USING(no_ligvte) LEFT JOIN entvte e USING(no_entvte) LEFT JOIN magasin mag ON mag.no_magasin = e.no_magasin"
                + " WHERE l.no_ligvte = " + No, r =>
                {
                    ligne.PVTTC = Math.Round(Convert.ToDecimal(r.DataReader.GetValue(0)), 2);
                    ligne.PVHT = Math.Round(Convert.ToDecimal(r.DataReader.GetValue(1)), 2);
                    ligne.No_Monnaies = r.DataReader.IsDBNull(2) ? (long?)null : Convert.ToInt64(r.DataReader.GetValue(2));
                });
            return ligne;
        }

        static MvtMagasinFacture _LitMvtMagasin(ContexteMetier Contexte, long No)
        {
            MvtMagasinFacture ligne = new MvtMagasinFacture { No_MvtMagasin = No };
            // The amounts are multiplied by -sens, so with sens -1 a t_pvht_mvt of 50 gives 50,
            // and with sens 1 it gives -50. No rounding is applied here.
            Contexte.SQLReader("SELECT -m.sens * m.t_pvht_mvt, -m.sens * m.t_pvttc_mvt, mag.no_monnaies FROM mvtmagasin m LEFT JOIN magasin mag ON mag.no_magasin = m.no_magasin"
                + " WHERE m.no_mvtmagasin = " + No, r =>
                {
                    ligne.PVHT = Convert.ToDecimal(r.DataReader.GetValue(0));
                    ligne.PVTTC = Convert.ToDecimal(r.DataReader.GetValue(1));
                    ligne.No_Monnaies = r.DataReader.IsDBNull(2) ? (long?)null : Convert.ToInt64(r.DataReader.GetValue(2));
                });
            return ligne;
        }
        #endregion

        #region Accesseurs
        /// <summary>
        /// _Texte reads NULL as "" while _SetTexte writes "" or null as NULL, so an emptied field
        /// is stored as NULL.
        /// </summary>
        string _Texte(string Champ)
        {
            return (string)_Facture[Champ] ?? "";
        }

        void _SetTexte(string Champ, string Valeur)
        {
            _Facture[Champ] = string.IsNullOrEmpty(Valeur) ? null : Valeur;
        }

        public long? RetourRef() { return GetFactureNoFacture(); }

        /// <summary>
        /// A NULL typerecepteur reads as Aucun, which fails the recipient check.
        /// </summary>
        public TypeRecepteurFacture GetFactureTypeRecepteur() { return (TypeRecepteurFacture)((int?)_Facture["typerecepteur"] ?? 0); }
        /// <summary>
        /// Le destinataire ; la facture d'un magasin ou d'une société est par défaut celle de transferts, celle d'un membre ou d'une famille de ventes au détail
        /// </summary>
        public void SetTypeRecepteurFacture(TypeRecepteurFacture Type)
        {
            // The invoice type is set only while it is still Aucun. Calling with Magasin and then
            // Membre therefore keeps TransfertStock.
            _Facture["typerecepteur"] = (int)Type;
            if (GetFactureType() == TypeFacture.Aucun)
                _SetTypeFacture(Type == TypeRecepteurFacture.Magasin || Type == TypeRecepteurFacture.Societe ? TypeFacture.TransfertStock : TypeFacture.VTE_DETAIL);
        }
        public TypeFacture GetFactureType() { return (TypeFacture)((int?)_Facture["type"] ?? 0); }
        public void _SetTypeFacture(TypeFacture Type) { _Facture["type"] = (int)Type; }

        public long? GetFactureNoFacture() { return (long?)_Facture["no_facture"]; }
        public long? GetFactureNoLastFacture() { return (long?)_Facture["no_last_facture"]; }
        public long? GetFactureNoNewFacture() { return (long?)_Facture["t_no_new_facture"]; }
        public bool GetFactureAnnulee() { return (bool?)_Facture["t_annulation"] ?? false; }
        public int? GetFactureAnnee() { return (int?)_Facture["annee"]; }
        public int? GetFactureCode() { return (int?)_Facture["codefacture"]; }
        public bool GetFactureModeEcole() { return (bool?)_Facture["modeecole"] ?? false; }
        public DateTime? GetFactureDateImpression() { return (DateTime?)_Facture["dateimpression"]; }

        public long? GetFactureNoMagasinE() { return (long?)_Facture["no_magasine"]; }
        public void SetFactureNoMagasinE(long? No) { _Facture["no_magasine"] = No; }
        public long? GetFactureNoSocieteE() { return (long?)_Facture["no_societee"]; }
        public void SetFactureNoSocieteE(long? No) { _Facture["no_societee"] = No; }
        public long? GetFactureNoMagasin() { return (long?)_Facture["no_magasin"]; }
        public void SetFactureNoMagasin(long? No) { _Facture["no_magasin"] = No; }
        public long? GetFactureNoSociete() { return (long?)_Facture["no_societe"]; }
        public void SetFactureNoSociete(long? No) { _Facture["no_societe"] = No; }
        public long? GetFactureNoMembre() { return (long?)_Facture["no_membre"]; }
        public void SetFactureNoMembre(long? No) { _Facture["no_membre"] = No; }
        public long? GetFactureNoFamilleClient() { return (long?)_Facture["no_familleclient"]; }
        public void SetFactureNoFamilleClient(long? No) { _Facture["no_familleclient"] = No; }

        /// <summary>
        /// A missing due date reads as today, which is why ListCheckData tests the raw column for
        /// null before comparing dates.
        /// </summary>
        public DateTime GetFactureDateExigibilite() { return (DateTime?)_Facture["dateexigibilite"] ?? DateTime.Today; }
        public void SetFactureDateExigibilite(DateTime Date) { _Facture["dateexigibilite"] = Date.Date; }
        public DateTime GetFactureDateCreation() { return (DateTime?)_Facture["datecreation"] ?? DateTime.Today; }
        /// <summary>
        /// Splitting always gives at least one element; an empty note gives one "".
        /// </summary>
        public string[] GetFactureNote() { return _Texte("note").Split('\n'); }
        /// <summary>
        /// Null-safe: null or "" clears the column, and CRLF line ends become LF.
        /// </summary>
        public void SetFactureNote(string Note) { _SetTexte("note", Note?.Replace("\r\n", "\n")); }
        public decimal GetFacturePVHT() { return (decimal?)_Facture["pvtht"] ?? 0; }
        public decimal GetFacturePVTTC() { return (decimal?)_Facture["pvtttc"] ?? 0; }
        public decimal GetFactureFrais() { return (decimal?)_Facture["frais"] ?? 0; }
        public string GetFactureSymbole() { return _Texte("t_symbole"); }

        /// <summary>
        /// L'adresse choisie (adresses), 0 si aucune
        /// </summary>
        public long SelectedAddr
        {
            get { return (long?)_Facture["no_adresses"] ?? 0; }
            // Zero or a negative value clears the column. _CopieAdresse uses a positive value in
            // place of the family's address.
            set { _Facture["no_adresses"] = value > 0 ? (long?)value : null; }
        }

        public string GetFactureAcNom() { return _Texte("ac_nom"); }
        public void SetFactureAcNom(string Valeur) { _SetTexte("ac_nom", Valeur); }
        public string GetFactureAcRaisonSociale() { return _Texte("ac_raisonsociale"); }
        public void SetFactureAcRaisonSociale(string Valeur) { _SetTexte("ac_raisonsociale", Valeur); }
        public string GetFactureAcAddr1() { return _Texte("ac_addr1"); }
        public void SetFactureAcAddr1(string Valeur) { _SetTexte("ac_addr1", Valeur); }
        public string GetFactureAcAddr2() { return _Texte("ac_addr2"); }
        public void SetFactureAcAddr2(string Valeur) { _SetTexte("ac_addr2", Valeur); }
        public string GetFactureAcAddr3() { return _Texte("ac_addr3"); }
        public void SetFactureAcAddr3(string Valeur) { _SetTexte("ac_addr3", Valeur); }
        public string GetFactureAcCodePoste() { return _Texte("ac_codepostal"); }
        public void SetFactureAcCodePoste(string Valeur) { _SetTexte("ac_codepostal", Valeur); }
        public string GetFactureAcVille() { return _Texte("ac_ville"); }
        public void SetFactureAcVille(string Valeur) { _SetTexte("ac_ville", Valeur); }
        /// <summary>
        /// Unlike the other address getters, this one returns null for a NULL column. The report
        /// maps null to "".
        /// </summary>
        public string GetFactureAcPays() { return (string)_Facture["ac_pays"]; }
        public void SetFactureAcPays(string Valeur) { _SetTexte("ac_pays", Valeur); }
        public string GetFactureAcCodeNaf() { return _Texte("ac_codenaf"); }
        public void SetFactureAcCodeNaf(string Valeur) { _SetTexte("ac_codenaf", Valeur); }
        public string GetFactureAcSiret() { return _Texte("ac_siret"); }
        public void SetFactureAcSiret(string Valeur) { _SetTexte("ac_siret", Valeur); }
        public string GetFactureAcTvaintra() { return _Texte("ac_tvaintra"); }
        public void SetFactureAcTvaintra(string Valeur) { _SetTexte("ac_tvaintra", Valeur); }

        /// <summary>
        /// Clears every copied address column and the chosen address. A new invoice then recopies
        /// the address from its recipient on save, since its name is empty.
        /// </summary>
        public void ClearAc()
        {
            foreach (string colonne in new[] { "ac_nom", "ac_raisonsociale", "ac_addr1", "ac_addr2", "ac_addr3", "ac_codepostal", "ac_ville", "ac_pays", "ac_codenaf", "ac_siret", "ac_tvaintra", "no_adresses" })
                _Facture[colonne] = null;
        }
        #endregion

        #region Lignes
        /// <summary>
        /// These return the live lists. Changes made through them do not recompute the totals the
        /// way the Add, Delete and Clear methods do.
        /// </summary>
        public List<LigVteFacture> GetLigVteFactures() { return _LigVtes; }
        public List<MvtMagasinFacture> GetMvtMagasinFactures() { return _MvtMagasins; }

        public void AddLigVte(ContexteMetier Contexte, long No_LigVte)
        {
            // A line already present is not added twice, but the totals are recomputed in every
            // case.
            if (_LigVtes.All(l => l.No_LigVte != No_LigVte))
                _LigVtes.Add(_LitLigVte(Contexte, No_LigVte));
            _Totalise();
        }

        public void DeleteLigVte(long No_LigVte)
        {
            _LigVtes.RemoveAll(l => l.No_LigVte == No_LigVte);
            _Totalise();
        }

        public void ClearLigVte()
        {
            _LigVtes.Clear();
            _Totalise();
        }

        public void AddMvtMagasin(ContexteMetier Contexte, long No_MvtMagasin)
        {
            if (_MvtMagasins.All(m => m.No_MvtMagasin != No_MvtMagasin))
                _MvtMagasins.Add(_LitMvtMagasin(Contexte, No_MvtMagasin));
            _Totalise();
        }

        public void DeleteMvtMagasin(long No_MvtMagasin)
        {
            _MvtMagasins.RemoveAll(m => m.No_MvtMagasin == No_MvtMagasin);
            _Totalise();
        }

        public void ClearMvtMagasin()
        {
            _MvtMagasins.Clear();
            _Totalise();
        }

        // Les montants de la facture : la somme de ses lignes
        void _Totalise()
        {
            // The totals are rebuilt from scratch over both lists, and frais is not added in. For
            // example, lines at 10 and 15 HT give a pvtht of 25.
            _Facture["pvtht"] = _LigVtes.Sum(l => l.PVHT) + _MvtMagasins.Sum(m => m.PVHT);
            _Facture["pvtttc"] = _LigVtes.Sum(l => l.PVTTC) + _MvtMagasins.Sum(m => m.PVTTC);
        }
        #endregion

        #region Contrôles
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            List<int> erreurs = new List<int>();
            // A saved invoice passes every check; only new invoices are validated.
            if (!IsCreation())
                return erreurs;

            bool recepteur;
            switch (GetFactureTypeRecepteur())
            {
                case TypeRecepteurFacture.Membre:
                    // A member invoice passes without a member number when its type is retail sale
                    // (VTE_DETAIL).
                    recepteur = GetFactureNoMembre() != null || GetFactureType() == TypeFacture.VTE_DETAIL;
                    break;
                case TypeRecepteurFacture.Familleclient:
                    recepteur = GetFactureNoFamilleClient() != null;
                    break;
                case TypeRecepteurFacture.Societe:
                    recepteur = GetFactureNoSociete() != null;
                    break;
                case TypeRecepteurFacture.Magasin:
                    recepteur = GetFactureNoMagasin() != null;
                    break;
                // Aucun, Fournisseur and Auto have no recipient column and always fail.
                default:
                    recepteur = false;
                    break;
            }
            if (!recepteur)
                erreurs.Add((int)FAC_EToCheckData.RecepteurInvalide);
            // The due date must be set and must not fall before the creation date, which reads as
            // today while unset.
            if (_Facture["dateexigibilite"] == null || GetFactureDateExigibilite() < GetFactureDateCreation())
                erreurs.Add((int)FAC_EToCheckData.DateExigibiliteInvalide);
            // An invoice with neither sales lines nor transfers is refused.
            if (_LigVtes.Count + _MvtMagasins.Count == 0)
                erreurs.Add((int)FAC_EToCheckData.AucuneLigne);
            if (GetFactureNoMagasinE() == null && GetFactureNoSocieteE() == null)
                erreurs.Add((int)FAC_EToCheckData.EmetteurInvalide);
            // Distinct counts null as a value of its own, so a line with no currency next to one
            // with a currency reports MonnaiesDifferentes.
            if (_LigVtes.Select(l => l.No_Monnaies).Concat(_MvtMagasins.Select(m => m.No_Monnaies)).Distinct().Count() > 1)
                erreurs.Add((int)FAC_EToCheckData.MonnaiesDifferentes);

            // Les lignes : déjà sur une facture en cours (hors celles de la facture remplacée), annulées, d'un autre émetteur
            string remplacee = GetFactureNoLastFacture() == null ? "" : " AND f.no_facture <> " + GetFactureNoLastFacture();
            // The issuer matches the line's store, or else the company of that store. With no
            // issuer at all, company 0 is used, and EmetteurInvalide has already been added.
            string emetteur = GetFactureNoMagasinE() != null ? "mag.no_magasin = " + GetFactureNoMagasinE() : "mag.no_societe = " + (GetFactureNoSocieteE() ?? 0);
            List<string> requetes = new List<string>();
            // One aggregate query per line kind returns three flags, each true if any line
            // matches. The flags are: the line is on a live original invoice other than the one
            // replaced, the line is cancelled, or the line comes from another issuer. COALESCE
            // makes a line with no store row count as another issuer.
            if (_LigVtes.Count > 0)
                requetes.Add(string.Format("SELECT bool_or(EXISTS (SELECT 1 FROM ligvtefacture vf JOIN facture f USING(no_facture) WHERE vf.no_ligvte = l.no_ligvte"
                    + " AND NOT f.t_annulation AND f.no_last_facture IS NULL{1})), bool_or(l.annulation OR l.no_ligvteann IS NOT NULL), bool_or(NOT COALESCE({2}, false))"
                    + " FROM ligvte l LEFT JOIN entvte e USING(no_entvte) LEFT JOIN magasin mag ON mag.no_magasin = e.no_magasin WHERE l.no_ligvte IN ({0})",
                    StringSQL.GenerationIN(_LigVtes.Select(l => l.No_LigVte)), remplacee, emetteur));
            if (_MvtMagasins.Count > 0)
                requetes.Add(string.Format("SELECT bool_or(EXISTS (SELECT 1 FROM mvtmagasinfacture mf JOIN facture f USING(no_facture) WHERE mf.no_mvtmagasin = m.no_mvtmagasin"
                    + " AND NOT f.t_annulation AND f.no_last_facture IS NULL{1})), bool_or(m.annulation), bool_or(NOT COALESCE({2}, false))"
                    + " FROM mvtmagasin m LEFT JOIN magasin mag ON mag.no_magasin = m.no_magasin WHERE m.no_mvtmagasin IN ({0})",
                    StringSQL.GenerationIN(_MvtMagasins.Select(m => m.No_MvtMagasin)), remplacee, emetteur));
            foreach (string requete in requetes)
            {
                ContexteMetier.SQLReader(requete, r =>
                {
                    // The columns map in order to the three codes. A NULL flag, which comes from
                    // no matching line, adds nothing, and a code already present is not repeated.
                    FAC_EToCheckData[] codes = { FAC_EToCheckData.LigneDejaFacturee, FAC_EToCheckData.LigneAnnulee, FAC_EToCheckData.LigneAutreEmetteur };
                    for (int i = 0; i < codes.Length; i++)
                        if (!r.DataReader.IsDBNull(i) && r.DataReader.GetBoolean(i) && !erreurs.Contains((int)codes[i]))
                            erreurs.Add((int)codes[i]);
                });
            }
            return erreurs;
        }
        #endregion

        #region Sauvegarde
        /// <summary>
        /// Écrit la facture nouvelle, numérotée dans l'année (annee, codefacture), avec l'adresse du destinataire et ses lignes, en une transaction
        /// </summary>
        public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
        {
            // All writes go into one operation, so the row, its number and its links are applied
            // together. For a saved invoice, _Instruction yields only the row's own instruction.
            Operation operation = new Operation { Priority = RepPriorities };
            Instruction facture = _Instruction(ContexteMetier);
            if (facture != null)
                operation.Instructions.Add(facture);
            _Enregistre(ContexteMetier, operation);
        }

        Instruction _Instruction(ContexteMetier Contexte)
        {
            // On creation the missing values are filled before the row instruction is built: the
            // creation date (today by default), the year taken from it, the school mode from the
            // context, the recipient's address when no name is set, and the currency symbol.
            bool creation = IsCreation();
            if (creation)
            {
                if (_Facture["datecreation"] == null)
                    _Facture["datecreation"] = DateTime.Today;
                _Facture["annee"] = GetFactureDateCreation().Year;
                _Facture["modeecole"] = Contexte.ModeEcoleCaisse;
                if (GetFactureAcNom() == "")
                    _CopieAdresse(Contexte);
                if (_Facture["t_symbole"] == null)
                {
                    // Takes the first non-null currency, with sales lines looked at before
                    // transfers.
                    long? monnaie = _LigVtes.Select(l => l.No_Monnaies).Concat(_MvtMagasins.Select(m => m.No_Monnaies)).FirstOrDefault(n => n != null);
                    if (monnaie != null)
                        Contexte.SQLReader("SELECT symbole FROM monnaies WHERE no_monnaies = " + monnaie, r => _Facture["t_symbole"] = r.DataReader.GetString(0));
                }
            }
            Instruction instruction = _Facture.Instruction();
            // The numbering takes MAX(codefacture) + 1 within the same year and mode, so codes 1
            // to 41 already used give 42. The lock keeps concurrent creations apart until the
            // transaction ends.
            if (creation)
            {
                // Le numéro suit le dernier de l'année et du mode (école ou normal), la table verrouillée jusqu'à la fin de la transaction
                instruction.Instructions.Add(new InstructionFille("LOCK TABLE facture IN SHARE ROW EXCLUSIVE MODE; UPDATE facture SET codefacture = (SELECT COALESCE(MAX(codefacture), 0) + 1"
                    + string.Format(" FROM facture WHERE annee = {0} AND modeecole = {1})", GetFactureAnnee(), GetFactureModeEcole() ? "true" : "false") + " WHERE no_facture = {0}"));
                // The link rows are nested under the invoice instruction with no_facture given as
                // "".
                foreach (LigVteFacture ligne in _LigVtes)
                    instruction.Instructions.Add(new InstructionInsert("ligvtefacture", new Field[] { new Field("no_facture", ""), new Field("no_ligvte", ligne.No_LigVte) }));
                foreach (MvtMagasinFacture ligne in _MvtMagasins)
                    instruction.Instructions.Add(new InstructionInsert("mvtmagasinfacture", new Field[] { new Field("no_facture", ""), new Field("no_mvtmagasin", ligne.No_MvtMagasin) }));
            }
            return instruction;
        }

        void _Enregistre(ContexteMetier Contexte, Operation Operation)
        {
            // Applies the operation, marks the row saved, then reloads by its number. The reload
            // brings back codefacture and the links as stored.
            _Applique(Contexte, Operation);
            _Facture.Sauvee();
            // .Value throws if the row has no key after the save.
            _Charge(Contexte, GetFactureNoFacture().Value);
        }

        static void _Applique(ContexteMetier Contexte, Operation Operation)
        {
            // An empty operation returns at once, without taking a connection.
            if (Operation.Instructions.Count == 0)
                return;
            // The connection is returned to the pool even when the operation throws.
            DbConnection connexion = Contexte.Pool.GetConnection();
            try
            {
                Operation.TraitementOperation(Contexte.ProgressTraitment, null, connexion);
            }
            finally
            {
                Contexte.Pool.ReleaseConnection(connexion);
            }
        }

        /// <summary>
        /// Seule la note d'une facture enregistrée change
        /// </summary>
        public void SauvegardeNote(ContexteMetier ContexteMetier)
        {
            // Only a saved, non-cancelled invoice can have its note changed.
            if (IsCreation())
                throw new InvalidOperationException(LoadPack.Translate("La facture n'est pas enregistrée."));
            if (GetFactureAnnulee())
                throw new InvalidOperationException(LoadPack.Translate("Une facture annulée ne peut plus être modifiée."));
            Operation operation = new Operation { Priority = RepPriorities };
            // The note is written only if it was modified, but the reload in _Enregistre runs in
            // either case.
            if (_Facture.GetIsModifDonnee("note"))
                operation.Instructions.Add(new InstructionUpdate("facture", new Field[] { new Field("note", _Facture["note"]) }, GetFactureNoFacture().ToString()));
            _Enregistre(ContexteMetier, operation);
        }

        /// <summary>
        /// Fait de cette facture (ModifyFromNoFacture) la facture d'annulation de celle qu'elle reprend : montants opposés, mêmes lignes ;
        /// l'annulée est marquée (t_annulation, t_no_new_facture). Faux si l'une est du mode école et l'autre non.
        /// </summary>
        public bool AnnulationFacture(ContexteMetier ContexteMetier, bool Reload)
        {
            // Only a new invoice built by ModifyFromNoFacture is accepted.
            if (GetFactureNoLastFacture() == null || !IsCreation())
                throw new InvalidOperationException(LoadPack.Translate("Seule la reprise d'une facture peut l'annuler."));
            MetierFacture annulee = LoadFromNoFacture(ContexteMetier, GetFactureNoLastFacture().ToString());
            // Refuses an invoice already cancelled or one that itself replaces another, so
            // cancellations are not chained.
            if (annulee.GetFactureAnnulee() || annulee.GetFactureNoLastFacture() != null)
                throw new InvalidOperationException(LoadPack.StringFormat("La facture {0} est déjà annulée ou est une annulation.", annulee.GetFactureNumero()));
            // A school-mode mismatch returns false without writing anything.
            if (annulee.GetFactureModeEcole() != ContexteMetier.ModeEcoleCaisse)
                return false;

            _Facture["datecreation"] = DateTime.Today;
            _Facture["dateexigibilite"] = DateTime.Today;
            // The amounts are the negated stored totals of the original, so 100 HT becomes -100.
            // The copied lines keep their positive amounts, and the report applies the sign to
            // them.
            _Facture["pvtht"] = -annulee.GetFacturePVHT();
            _Facture["pvtttc"] = -annulee.GetFacturePVTTC();
            _Facture["frais"] = -annulee.GetFactureFrais();
            Operation operation = new Operation { Priority = RepPriorities };
            Instruction facture = _Instruction(ContexteMetier);
            // The original is flagged in the same transaction, with {0} becoming the cancelling
            // invoice's number.
            facture.Instructions.Add(new InstructionFille("UPDATE facture SET t_annulation = true, t_no_new_facture = {0} WHERE no_facture = " + annulee.GetFactureNoFacture()));
            operation.Instructions.Add(facture);
            _Enregistre(ContexteMetier, operation);
            return true;
        }

        /// <summary>
        /// Le numéro de la facture : année-code
        /// </summary>
        public string GetFactureNumero()
        {
            // The code is padded to six digits: a year Y with code 42 gives "Y-000042". The number
            // is "" until a save has assigned the code.
            return GetFactureCode() == null ? "" : string.Format("{0}-{1:D6}", GetFactureAnnee(), GetFactureCode());
        }

        // Copie sur la facture l'adresse de son destinataire
        void _CopieAdresse(ContexteMetier Contexte)
        {
            string requete = null;
            switch (GetFactureTypeRecepteur())
            {
                case TypeRecepteurFacture.Membre:
                case TypeRecepteurFacture.Familleclient:
                    // Le membre, ou le chef de la famille (no_familleclient est son numéro de membre) ; l'adresse choisie, sinon celle de la famille
                    long? membre = GetFactureNoMembre() ?? GetFactureNoFamilleClient();
                    if (membre == null)
                        return;
                    // The address is the chosen one when SelectedAddr is positive, otherwise the
                    // family's. The name is nom and prenom trimmed, so a member with no first name
                    // gets no trailing space.
                    requete = "SELECT trim(COALESCE(m.nom, '') || ' ' || COALESCE(m.prenom, '')), NULL, a.adresse1, a.adresse2, a.adresse3, a.code_postal, a.ville, p.pays, a.no_adresses, NULL, NULL, NULL"
                        + " FROM membre m LEFT JOIN familleclient fc USING(no_familleclient) LEFT JOIN adresses a ON a.no_adresses = "
                        + (SelectedAddr > 0 ? SelectedAddr.ToString() : "fc.no_adresses") + " LEFT JOIN pays p ON p.no_pays = a.no_pays WHERE m.no_membre = " + membre;
                    break;
                case TypeRecepteurFacture.Societe:
                    // For a company, nom fills both the name and the legal name, and no address
                    // key is kept.
                    requete = "SELECT s.nom, s.nom, s.adresse1, s.adresse2, s.adresse3, s.code_postal, s.ville, p.pays, NULL, s.code_naf, s.siret, s.tva_intra"
                        + " FROM societe s LEFT JOIN pays p USING(no_pays) WHERE s.no_societe = " + (GetFactureNoSociete() ?? 0);
                    break;
                case TypeRecepteurFacture.Magasin:
                    // A store's address, postcode and city each fall back to its company's when
                    // NULL. The legal name, NAF, SIRET and VAT come from the company.
                    requete = "SELECT mag.nom, s.nom, COALESCE(mag.adresse1, s.adresse1), NULL, NULL, COALESCE(mag.code_postal, s.code_postal), COALESCE(mag.ville, s.ville), p.pays, NULL, s.code_naf, s.siret, s.tva_intra"
                        + " FROM magasin mag LEFT JOIN societe s USING(no_societe) LEFT JOIN pays p ON p.no_pays = s.no_pays WHERE mag.no_magasin = " + (GetFactureNoMagasin() ?? 0);
                    break;
                default:
                    return;
            }
            // This order must match the 12 selected columns of each query above. no_adresses is
            // read as a number and the others as strings.
            string[] colonnes = { "ac_nom", "ac_raisonsociale", "ac_addr1", "ac_addr2", "ac_addr3", "ac_codepostal", "ac_ville", "ac_pays", "no_adresses", "ac_codenaf", "ac_siret", "ac_tvaintra" };
            Contexte.SQLReader(requete, r =>
            {
                // Every column is overwritten, NULLs included, so a value absent from the source
                // clears the old one. When no row is found, nothing changes.
                for (int i = 0; i < colonnes.Length; i++)
                    _Facture[colonnes[i]] = r.DataReader.IsDBNull(i) ? null : colonnes[i] == "no_adresses" ? (object)Convert.ToInt64(r.DataReader.GetValue(i)) : r.DataReader.GetString(i);
            });
        }

        #region Facturation automatique
        /// <summary>
        /// Crée les factures que demandent les paramètres FactCliMode (ventes au détail des membres), FactTraMembreMode (transferts aux membres)
        /// et FactTraMode (transferts entre magasins) : une par destinataire et émetteur (magasin si le mode vaut 1, société s'il vaut 2),
        /// de ce qui n'est pas encore sur une facture en cours. Rend le nombre de factures créées.
        /// </summary>
        public static int AutoCreateAllFactures(ContexteMetier Contexte)
        {
            // A line counts as billed only on an invoice that is neither cancelled nor a
            // replacement, so after a cancellation its lines become billable again. {0} is the
            // link-table prefix and {1} the line key; "ligvte" gives ligvtefacture and no_ligvte.
            const string libre = " AND NOT EXISTS (SELECT 1 FROM {0}facture lf JOIN facture f USING(no_facture) WHERE lf.no_{0} = {1} AND NOT f.t_annulation AND f.no_last_facture IS NULL)";
            int creees = 0;
            // Each mode is read as an int, and 0 or an unparsable value skips that kind.
            int mode = _Parametre(Contexte, "FactCliMode");
            // Retail: non-cancelled sales lines that have details, on cards of a member, grouped
            // by member and by issuing store (mode 1) or company (mode 2). The due delay comes
            // from FactTraMembreDelay.
            if (mode != 0)
                creees += _AutoCree(Contexte, TypeFacture.VTE_DETAIL, TypeRecepteurFacture.Membre, mode, _Parametre(Contexte, "FactTraMembreDelay"),
                    "SELECT c.no_membre, " + (mode == 1 ? "mag.no_magasin" : "mag.no_societe") + ", l.no_ligvte FROM ligvte l JOIN carte c ON c.no_carte = l.no_carte"
                    + " JOIN entvte e USING(no_entvte) JOIN magasin mag ON mag.no_magasin = e.no_magasin"
                    + " WHERE c.no_membre IS NOT NULL AND NOT l.annulation AND l.no_ligvteann IS NULL AND EXISTS (SELECT 1 FROM detvte d WHERE d.no_ligvte = l.no_ligvte)"
                    + string.Format(libre, "ligvte", "l.no_ligvte") + " ORDER BY 1, 2, 3");
            mode = _Parametre(Contexte, "FactTraMembreMode");
            // Member transfers: outgoing (sens -1), non-cancelled movements with maj 2 whose entry
            // names a member. They are billed as wholesale to that member.
            if (mode != 0)
                creees += _AutoCree(Contexte, TypeFacture.VTE_EN_GROS, TypeRecepteurFacture.Membre, mode, _Parametre(Contexte, "FactTraMembreDelay"),
                    "SELECT e.no_membre, " + (mode == 1 ? "mag.no_magasin" : "mag.no_societe") + ", m.no_mvtmagasin FROM mvtmagasin m JOIN mvtent e ON e.no_mvtent = m.no_mvtent"
                    + " JOIN magasin mag ON mag.no_magasin = m.no_magasin WHERE e.no_membre IS NOT NULL AND m.maj = 2 AND NOT m.annulation AND m.sens = -1" + string.Format(libre, "mvtmagasin", "m.no_mvtmagasin") + " ORDER BY 1, 2, 3");
            mode = _Parametre(Contexte, "FactTraMode");
            // Between stores: mode 1 bills the receiving store from the sending store, and mode 2
            // the receiving company from the sending company. Movements within one store or one
            // company are excluded.
            if (mode != 0)
                creees += _AutoCree(Contexte, TypeFacture.TransfertStock, mode == 1 ? TypeRecepteurFacture.Magasin : TypeRecepteurFacture.Societe, mode, _Parametre(Contexte, "FactTraDelay"),
                    "SELECT " + (mode == 1 ? "magr.no_magasin, mag.no_magasin" : "magr.no_societe, mag.no_societe") + ", m.no_mvtmagasin FROM mvtmagasin m"
                    + " JOIN magasin mag ON mag.no_magasin = m.no_magasin JOIN magasin magr ON magr.no_magasin = m.no_magasinlien LEFT JOIN mvtent e ON e.no_mvtent = m.no_mvtent"
                    + " WHERE e.no_membre IS NULL AND m.typeent = 64 AND m.maj = 2 AND NOT m.annulation AND m.sens = -1"
                    + (mode == 1 ? " AND magr.no_magasin <> mag.no_magasin" : " AND magr.no_societe IS DISTINCT FROM mag.no_societe")
                    + string.Format(libre, "mvtmagasin", "m.no_mvtmagasin") + " ORDER BY 1, 2, 3");
            return creees;
        }

        static int _Parametre(ContexteMetier Contexte, string Nom)
        {
            int valeur;
            // A missing or non-numeric parameter counts as 0.
            return int.TryParse(Contexte.UserParams.GetParametre(Nom), out valeur) ? valeur : 0;
        }

        // Une facture par destinataire et émetteur des lignes (destinataire, émetteur, ligne) que lit Requete ; celles que refusent les contrôles ne sont pas écrites
        static int _AutoCree(ContexteMetier Contexte, TypeFacture Type, TypeRecepteurFacture Recepteur, int Mode, int Delai, string Requete)
        {
            List<long[]> lignes = new List<long[]>();
            Contexte.SQLReader(Requete, r =>
            {
                // Rows with a null recipient or issuer are dropped, such as a store without a
                // company in mode 2.
                if (!r.DataReader.IsDBNull(0) && !r.DataReader.IsDBNull(1))
                    lignes.Add(new long[] { Convert.ToInt64(r.DataReader.GetValue(0)), Convert.ToInt64(r.DataReader.GetValue(1)), Convert.ToInt64(r.DataReader.GetValue(2)) });
            });
            int creees = 0;
            // One invoice per (recipient, issuer) pair, its lines taken in the order of the
            // query's ORDER BY.
            foreach (var groupe in lignes.GroupBy(l => new { Recepteur = l[0], Emetteur = l[1] }))
            {
                MetierFacture facture = new MetierFacture();
                facture.SetTypeRecepteurFacture(Recepteur);
                facture._SetTypeFacture(Type);
                if (Recepteur == TypeRecepteurFacture.Membre)
                    facture.SetFactureNoMembre(groupe.Key.Recepteur);
                else if (Recepteur == TypeRecepteurFacture.Magasin)
                    facture.SetFactureNoMagasin(groupe.Key.Recepteur);
                else
                    facture.SetFactureNoSociete(groupe.Key.Recepteur);
                if (Mode == 1)
                    facture.SetFactureNoMagasinE(groupe.Key.Emetteur);
                else
                    facture.SetFactureNoSocieteE(groupe.Key.Emetteur);
                // The due date is today plus the delay in days, so a delay of 30 gives a date
                // thirty days out and 0 gives today.
                facture.SetFactureDateExigibilite(DateTime.Today.AddDays(Delai));
                foreach (long[] ligne in groupe)
                {
                    // Retail invoices take sales lines; the two other kinds take transfers.
                    if (Type == TypeFacture.VTE_DETAIL)
                        facture.AddLigVte(Contexte, ligne[2]);
                    else
                        facture.AddMvtMagasin(Contexte, ligne[2]);
                }
                List<int> erreurs;
                // An invoice that fails the checks is logged with its codes and skipped. The
                // others are saved one at a time, each in its own operation.
                if (facture.CheckData(Contexte, out erreurs))
                {
                    facture.Sauvegarde(Contexte);
                    creees++;
                }
                else
                    Contexte.ProgressTraitment.Logs?.Info(LoadPack.StringFormat("Facturation automatique : facture non créée (erreurs {0}).", string.Join(", ", erreurs)));
            }
            return creees;
        }
        #endregion

        #region Impression
        /// <summary>
        /// Un document par facture (émetteur, destinataire et adresse, lignes, totaux, échéance, note ; le motif d'un duplicata), qui la marque imprimée.
        /// Specimen : vrai si l'une est du mode école.
        /// </summary>
        public static CustomReport[] GetFacturesReports(ContexteMetier Contexte, string[] NoFactures, ref bool Specimen, string Motif)
        {
            // Dates and amounts are formatted in the fr-FR culture whatever the user's culture is.
            CultureInfo culture = CultureInfo.GetCultureInfo("fr-FR");
            List<CustomReport> reports = new List<CustomReport>();
            Operation imprimees = new Operation();
            foreach (string no in NoFactures)
            {
                MetierFacture facture = LoadFromNoFacture(Contexte, no);
                // Specimen is OR-ed, so once true, whether from the caller or from any invoice, it
                // stays true.
                Specimen |= facture.GetFactureModeEcole();
                reports.Add(facture._Report(Contexte, culture, Motif));
                // Only invoices never printed are stamped. All stamps go in one operation applied
                // after every report is built.
                if (facture.GetFactureDateImpression() == null)
                    imprimees.Instructions.Add(new InstructionUpdate("facture", new Field[] { new Field("dateimpression", DateTime.Today) }, no));
            }
            _Applique(Contexte, imprimees);
            return reports.ToArray();
        }

        CustomReport _Report(ContexteMetier Contexte, CultureInfo Culture, string Motif)
        {
            string annulee = null;
            // An invoice that cancels another is found through that other's t_no_new_facture. Its
            // line amounts are then printed negated, with signe set to -1.
            Contexte.SQLReader("SELECT annee || '-' || lpad(codefacture::text, 6, '0') FROM facture WHERE t_no_new_facture = " + GetFactureNoFacture(), r => annulee = r.DataReader.GetString(0));
            int signe = annulee == null ? 1 : -1;

            global::VReport.VReport report = new global::VReport.VReport(Contexte) { Options = global::VReport.Constantes.ReportOptions.Title };
            string titre = annulee == null ? LoadPack.StringFormat("Facture n° {0}", GetFactureNumero()) : LoadPack.StringFormat("Facture n° {0}, annulation de la facture n° {1}", GetFactureNumero(), annulee);
            report.SetName(Culture, titre);
            report.RefTitle = new global::VReport.Configuration.LocalizableString();
            // The level caption reads Débit when the invoice has sales lines, and Transfert
            // otherwise.
            report.RefTitle[Culture] = _LigVtes.Count > 0 ? LoadPack.Translate("Débit") : LoadPack.Translate("Transfert");
            report.LevelsDesc.Add(new global::VReport.Configuration.LevelParameter(Culture, 0, "ligne", report.RefTitle[Culture], "", "", global::VReport.Constantes.ElementFieldType.eText));
            report.ColumnsDesc.Add(new global::VReport.Configuration.ColumnParameter(Culture, 1, "date", LoadPack.Translate("Date"), "", "", global::VReport.Constantes.ElementFieldType.eDate, global::VReport.Constantes.VReportAgregatMode.None));
            report.ColumnsDesc.Add(new global::VReport.Configuration.ColumnParameter(Culture, 2, "ht", LoadPack.Translate("Montant HT"), "", "", global::VReport.Constantes.ElementFieldType.eMonetary, global::VReport.Constantes.VReportAgregatMode.Total));
            report.ColumnsDesc.Add(new global::VReport.Configuration.ColumnParameter(Culture, 3, "ttc", LoadPack.Translate("Montant TTC"), "", "", global::VReport.Constantes.ElementFieldType.eMonetary, global::VReport.Constantes.VReportAgregatMode.Total));
            global::VReport.ReportDatas.DataSet datas = new global::VReport.ReportDatas.DataSet(Contexte, report, Culture);
            // One data row per line, holding its label, date and signed HT and TTC amounts.
            foreach (LigVteFacture ligne in _LigVtes)
                Contexte.SQLReader("SELECT l.n_debit, e.date_vte, e.caisse FROM ligvte l LEFT JOIN entvte e USING(no_entvte) WHERE l.no_ligvte = " + ligne.No_LigVte, r =>
                    datas.AddData(new object[] { LoadPack.StringFormat("Débit n°{0}, caisse {1}", r.DataReader.GetString(0), r.DataReader.GetString(2)), r.DataReader.GetValue(1) as DateTime?, signe * ligne.PVHT, signe * ligne.PVTTC }));
            foreach (MvtMagasinFacture ligne in _MvtMagasins)
                Contexte.SQLReader("SELECT m.code_ent, m.datevaleur, e.libelle FROM mvtmagasin m LEFT JOIN mvtent e ON e.no_mvtent = m.no_mvtent WHERE m.no_mvtmagasin = " + ligne.No_MvtMagasin, r =>
                    datas.AddData(new object[] { LoadPack.StringFormat("Transfert {0} {1}", r.DataReader.GetString(0), r.DataReader.GetString(2)).Trim(), r.DataReader.GetValue(1) as DateTime?, signe * ligne.PVHT, signe * ligne.PVTTC }));

            List<string> entete = new List<string>();
            // The issuer is a store, whose fields each fall back to its company's, or else a
            // company, with company 0 when none is set.
            string emetteur = GetFactureNoMagasinE() != null
                ? "SELECT mag.nom, s.nom, COALESCE(mag.adresse1, s.adresse1), COALESCE(mag.code_postal, s.code_postal) || ' ' || COALESCE(mag.ville, s.ville), s.siret, s.tva_intra, s.fact_lib FROM magasin mag LEFT JOIN societe s USING(no_societe) WHERE mag.no_magasin = " + GetFactureNoMagasinE()
                : "SELECT s.nom, NULL, s.adresse1, s.code_postal || ' ' || s.ville, s.siret, s.tva_intra, s.fact_lib FROM societe s WHERE s.no_societe = " + (GetFactureNoSocieteE() ?? 0);
            Contexte.SQLReader(emetteur, r =>
            {
                // Empty name parts and blank address lines are dropped. The SIRET and VAT line
                // appears when either one is set.
                entete.Add(LoadPack.StringFormat("Émetteur : {0}", string.Join(", ", new[] { r.DataReader.GetString(0), r.DataReader.GetString(1) }.Where(t => !string.IsNullOrEmpty(t)))));
                entete.AddRange(new[] { r.DataReader.GetString(2), r.DataReader.GetString(3) }.Where(t => !string.IsNullOrWhiteSpace(t)));
                if (!string.IsNullOrEmpty(r.DataReader.GetString(4)) || !string.IsNullOrEmpty(r.DataReader.GetString(5)))
                    entete.Add(LoadPack.StringFormat("SIRET : {0}   TVA intracommunautaire : {1}", r.DataReader.GetString(4), r.DataReader.GetString(5)));
                // The company's billing text is printed line by line, split on '\n'.
                if (!string.IsNullOrEmpty(r.DataReader.GetString(6)))
                    entete.AddRange(r.DataReader.GetString(6).Split('\n'));
            });
            entete.Add("");
            // Distinct drops the legal name when it equals the name, as for a company recipient.
            entete.Add(LoadPack.StringFormat("Destinataire : {0}", string.Join(", ", new[] { GetFactureAcNom(), GetFactureAcRaisonSociale() }.Where(t => t != "").Distinct())));
            // Blank address parts are dropped, and a missing country counts as "".
            entete.AddRange(new[] { GetFactureAcAddr1(), GetFactureAcAddr2(), GetFactureAcAddr3(), (GetFactureAcCodePoste() + " " + GetFactureAcVille()).Trim(), GetFactureAcPays() ?? "" }.Where(t => t != ""));
            if (GetFactureAcSiret() != "" || GetFactureAcTvaintra() != "")
                entete.Add(LoadPack.StringFormat("SIRET : {0}   NAF : {1}   TVA intracommunautaire : {2}", GetFactureAcSiret(), GetFactureAcCodeNaf(), GetFactureAcTvaintra()));
            entete.Add("");
            entete.Add(LoadPack.StringFormat("Date : {0}", GetFactureDateCreation().ToString("d", Culture)));
            // An invoice already printed is marked DUPLICATA, with the reason appended when one is
            // given.
            if (GetFactureDateImpression() != null)
                entete.Add(LoadPack.StringFormat("DUPLICATA{0}", string.IsNullOrWhiteSpace(Motif) ? "" : " : " + Motif));

            List<string> pied = new List<string>();
            if (GetFactureFrais() != 0)
                pied.Add(LoadPack.StringFormat("Frais : {0} {1}", GetFactureFrais().ToString("N2", Culture), GetFactureSymbole()));
            // Trim removes the trailing space when no symbol is set.
            pied.Add(LoadPack.StringFormat("Total HT : {0} {1}", GetFacturePVHT().ToString("N2", Culture), GetFactureSymbole()).Trim());
            pied.Add(LoadPack.StringFormat("Total TTC : {0} {1}", GetFacturePVTTC().ToString("N2", Culture), GetFactureSymbole()).Trim());
            pied.Add(LoadPack.StringFormat("Date d'échéance : {0}", GetFactureDateExigibilite().ToString("d", Culture)));
            // The note follows the totals, one report line per stored line.
            if (_Texte("note") != "")
            {
                pied.Add(LoadPack.Translate("Note :"));
                pied.AddRange(GetFactureNote());
            }
            return new CustomReport(titre, datas, entete.ToArray(), pied.ToArray());
        }
        #endregion

        // Une écriture SQL faite après celle de la facture, dans sa transaction : {0} est le numéro de la facture écrite
        class InstructionFille : Instruction
        {
            string _SQL;

            /// <summary>
            /// An extra statement run within the parent's transaction. Applique replaces {0} with
            /// the parent's key and also returns that key as a string.
            /// </summary>
            public InstructionFille(string SQL) : base("facture")
            {
                _SQL = SQL;
            }

            protected internal override string Applique(DbCommand Command, Field CleParent)
            {
                Execute(Command, string.Format(_SQL, CleParent.Valeur));
                return Convert.ToString(CleParent.Valeur);
            }
        }
        #endregion
    }
}
