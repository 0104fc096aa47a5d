using norteRo.Metier.BaseSetup;
using System;
using System.Collections.Generic;

namespace norteRo.Metier.BaseSetup
{
    using EventArgsConstruction = RepMetier.TRefTable.EventArgsConstruction;
    using System.ComponentModel;
    using norteRo.Metier.Commun;
    using norteRo.Metier.Modele;
    using RepCommon.Constantes;
    using RepGestionBase;
    using RepGestionSQL.AutoSql;
    using RepMetier;
    using TClass = RepMetier.TClassTable;
    using TRef = RepMetier.TRefTable;
    using TypeRW = RepCommon.TypeRW;
    using WebServiceCore.SQL;

    /// <summary>
    /// Métier Saison
    /// </summary>
    public class MetierSaison : CMetier
    {
        #region Variables
        /// <summary>
        /// Set by NewClass. The label getter, the label setter and ListCheckData all read this
        /// field, so they need the structure to have been built first.
        /// </summary>
        TClass _Saison;
        #endregion

        /// <summary>
        /// Constructeur.
        /// </summary>
        public MetierSaison()
        {
            // Both constructors set the same two properties. Keep them in step when one changes.
            TransactionClient = false;

            RepPriorities = RepPriorities.eLevel4;
        }

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="PluginMetiers"></param>
        public MetierSaison(List<PluginMetier> PluginMetiers = null) : base(PluginMetiers)
        {
            TransactionClient = false;

            RepPriorities = RepPriorities.eLevel4;
        }

        /// <summary>
        /// Création des classes de structure.
        /// </summary>
        /// <param name="Parent">Pour la première, null, pour les suivantes la classe de type maître</param>
        /// <param name="ContexteCMetier"></param>
        /// <returns></returns>
        protected override TClass[] NewClass(TClass Parent, ContexteCMetier ContexteCMetier)
        {
            // The reference is kept so the accessors can reach the row. The returned array holds
            // only this one table.
            _Saison = new TClass(Parent, new Ref_Saison(), ContexteCMetier);

            return new TClass[] { _Saison };
        }

        /// <summary>
        /// Demande le nom de la saison
        /// </summary>
        /// <returns>Le nom de la saison</returns>
        public string GetSaisonLibelle()
        {
            // Returns null when the column is null. ListCheckData tests for that case.
            return (string)_Saison["libelle"];
        }

        /// <summary>
        /// Défini le nom de la saison
        /// </summary>
        /// <param name="Libelle"></param>
        public void SetSaisonLibelle(string Libelle)
        {
            // Stored trimmed and in lower case, so "  Hiver " becomes "hiver". A null Libelle
            // throws at Trim.
            _Saison["libelle"] = Libelle.Trim().ToLower();
        }

        /// <summary>
        /// Charge le métier à partir de la table GesStock - table SAISON
        /// </summary>
        /// <param name="Contexte">Le Contexte</param>
        /// <param name="No_Saison">Le numéro de la saison</param>
        /// <param name="PluginMetiers">liste des plugins</param>
        /// <returns>Le métier chargé</returns>
        public static MetierSaison LoadFromSaison(ContexteMetier Contexte, string No_Saison, List<PluginMetier> PluginMetiers)
        {
            MetierSaison __MetierSaison = new MetierSaison(PluginMetiers);

            long __NoSaison;
            // long.Parse throws on null or non-numeric input. Only the parsed number is written
            // into the where clause.
            __NoSaison = long.Parse(No_Saison);

            // On commence par obtenir table saison
            __MetierSaison.Load(Contexte,
                new ChampWhere("saison", $"saison.no_saison = {__NoSaison}"));

            return __MetierSaison;
        }

        #region Check
        /// <summary>
        /// Cette fonction contrôle les données du métier.
        /// La vérification des données en saisie client s'effectue sur les variables extérieures.
        /// Les erreurs antérieures sont effacées.
        /// </summary>
        [ErreurAttribut("1 : Le libellé de la saison est vide")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            List<int> __ListChecked = new List<int>();

            // A null or empty label gives error 1, as listed in ErreurAttribut. A label of spaces
            // set through SetSaisonLibelle is trimmed to "" and is caught here as well.
            if (GetSaisonLibelle() == "" || GetSaisonLibelle() == null)
            {
                __ListChecked.Add(1);
            }

            return __ListChecked;
        }
        #endregion

        #region De Ref_Saison
        /// <summary>
        /// Référence de la table Saison
        /// </summary>
        class Ref_Saison : TRef
        {
            /// <summary>
            /// Constructeur
            /// </summary>
            public Ref_Saison() : base("saison")
            {
                EvConstruction += delegate (object sender, EventArgsConstruction e)
                {
                    // Each time the saison table is built, the quarantaine column is forced to
                    // TypeRW.eAccesDirect.
                    e.Parent.Comportement.Force(TypeRW.eAccesDirect, "quarantaine");
                };
            }
        }
        #endregion

        #region WebConnectSaison

        /// <summary>
        /// Saison de produits
        /// </summary>
        [Description("Saison de produits")]
        public class WebConnectSaison : IAutoSql
        {
            /// <summary>
            /// Numéro interne
            /// </summary>
            [AutoSqlAttribute("{saison}.no_saison", "Numéro interne (unique)", PK = true)]
            public long No;

            /// <summary>
            /// Nom
            /// </summary>
            [AutoSqlAttribute("{saison}.libelle", "Nom")]
            public string Nom;

            /// <summary>
            /// Date de dernière modification (sur n'importe quelle colonne)
            /// </summary>
            [AutoSqlAttribute("{saison}.t_lastmodif", "Date de la dernière modification de cette saison")]
            public DateTime DerniereModification;

            /// <summary>
            /// Quarantaine
            /// </summary>
            [AutoSqlAttribute("{saison}.quarantaine", "Vrai si la saison ne doit plus être utilisée")]
            public bool Quarantaine;

            /// <summary>
            /// Constructeur pour AutoSql
            /// </summary>
            public WebConnectSaison()
            {
            }

            /// <summary>
            /// Retourne une instance de l'objet, donne le No (optionnel, -1 => tous), 
            /// le nom du site (optionnel) et la date de dernière modification depuis laquelle
            /// il faut sélectionner (optionnel)
            /// </summary>
            public static PagedResult<WebConnectSaison> Load(ContexteMetier ctx, long? noSite,
                string filtreNoSaison,
                DateTime? depuisDerniereModification = null,
                PagerConfig pager = null)
            {
                // Passes the table with its alias "saison s", the number filter, the modification
                // date and the pager to WebConnectItem.Load.
                return WebConnectItem.Load<WebConnectSaison>(ctx, "saison s",
                    filtreNoSaison, depuisDerniereModification, pager);
            }
        }
        #endregion
    }
}
