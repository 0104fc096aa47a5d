using System;
using System.Collections.Generic;

namespace norteRo.Metier.BaseSetup
{
    using RepGestionBase;
    using RepMetier;
    using TClass = RepMetier.TClassTable;
    using TRef = RepMetier.TRefTable;

    /// <summary>
    /// Métier Collection
    /// </summary>
    public class MetierCollection : CMetier
    {
        #region Variables
        /// <summary>
        /// Set only by NewClass. Every accessor below throws NullReferenceException until it has
        /// run.
        /// </summary>
        TClass _Collection;
        #endregion

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="PluginMetiers"></param>
        public MetierCollection(List<PluginMetier> PluginMetiers) : base(PluginMetiers)
        {
        }

        /// <summary>
        /// Création des classes de structure.
        /// </summary>
        protected override TClass[] NewClass(TClass Parent, ContexteCMetier ContexteCMetier)
        {
            _Collection = new TClass(Parent, new TRef("collection"), ContexteCMetier);

            return new TClass[] { _Collection };
        }

        /// <summary>
        /// Demande le libellé de la collection
        /// </summary>
        public string GetCollectionLibelle()
        {
            return (string)_Collection["libelle"];
        }

        /// <summary>
        /// Défini le libellé de la collection
        /// </summary>
        public void SetCollectionLibelle(string Libelle)
        {
            // A null Libelle throws here. The stored text is trimmed, so ListCheckData compares
            // trimmed values.
            _Collection["libelle"] = Libelle.Trim();
        }

        /// <summary>
        /// Demande la date de début de la collection
        /// </summary>
        public DateTime? GetCollectionDateDebut()
        {
            return (DateTime?)_Collection["date_debut"];
        }

        /// <summary>
        /// Défini la date de début de la collection
        /// </summary>
        public void SetCollectionDateDebut(DateTime DateDebut)
        {
            _Collection["date_debut"] = DateDebut;
        }

        /// <summary>
        /// Charge le métier à partir de la table COLLECTION
        /// </summary>
        /// <param name="Contexte">Le Contexte</param>
        /// <param name="No_Collection">Le numéro de la collection</param>
        /// <param name="PluginMetiers">liste des plugins</param>
        /// <returns>Le métier chargé</returns>
        public static MetierCollection LoadFromCollection(ContexteMetier Contexte, string No_Collection, List<PluginMetier> PluginMetiers)
        {
            MetierCollection __MetierCollection = new MetierCollection(PluginMetiers);

            long __NoCollection;
            // An unparsable number leaves 0, so the load looks for collection 0 instead of
            // failing. Only a parsed number ever reaches the SQL text.
            long.TryParse(No_Collection, out __NoCollection);

            __MetierCollection.Load(Contexte,
                new ChampWhere("collection", $"collection.no_collection = {__NoCollection}"));

            return __MetierCollection;
        }

        /// <summary>
        /// La collection en cours : la dernière commencée (date_debut au plus aujourd'hui), sinon la première
        /// </summary>
        public static long? AutoCollection(ContexteMetier Contexte)
        {
            // Started collections (date_debut <= current_date) sort first, then the latest start,
            // then the lowest number breaks ties. With collections started last year and two years
            // ago and one starting next year, last year's is chosen.
            return (long?)Contexte.SQLReader("SELECT no_collection FROM collection ORDER BY date_debut <= current_date DESC, date_debut DESC NULLS LAST, no_collection LIMIT 1");
        }

        #region Check
        /// <summary>
        /// Cette fonction contrôle les données du métier.
        /// </summary>
        [ErreurAttribut("1 : Le libellé de la collection est vide\r\n 3 : Une autre collection porte ce libellé")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            List<int> __ListChecked = new List<int>();

            string __Libelle = GetCollectionLibelle();
            // The duplicate check only runs for a non-empty label. An empty one yields only
            // CHECK_ERROR_CODE.
            if (string.IsNullOrEmpty(__Libelle))
            {
                __ListChecked.Add((int)EnumCheckError.CHECK_ERROR_CODE);
            }
            else
            {
                bool __Existe = false;
                // Quotes are doubled to keep the literal closed. IS DISTINCT FROM excludes the
                // collection itself once it has a number. An unsaved one (NULL) is compared with
                // every row. The delegate runs once per matching row.
                ContexteMetier.SQLReader($"SELECT 1 FROM collection WHERE libelle = '{__Libelle.Replace("'", "''")}' AND no_collection IS DISTINCT FROM {_Collection["no_collection"] ?? "NULL"}",
                    delegate { __Existe = true; });
                if (__Existe)
                {
                    __ListChecked.Add((int)EnumCheckError.CHECK_ERROR_CODE_ALREADYEXIST);
                }
            }

            return __ListChecked;
        }
        #endregion
    }
}
