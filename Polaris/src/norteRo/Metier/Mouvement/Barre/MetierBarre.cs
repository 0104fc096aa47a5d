/*
 * Builds and applies barcode-entry documents: an entry header in table barreent with its scanned
 * codes in barrecode and optional links in barrelien to orders or store movements. MetierBarre
 * edits the header and its links through the TClassTable tree from NewClass, and turns the scanned
 * quantities into stock documents by entry type. Inventory entries become invnewarticle
 * increments, receptions, adjustments and supplier returns become MetierEntrer or MetierRecCde
 * documents, and transfers go to MetierMvt. MajApi and Sauvegarde go through Maj or MajMove, which
 * serialise work per entry number using the static lock list and record the entry in
 * listTraitement while it runs. Each path writes the applied amount back into barrecode.qtemaj, so
 * a later run only picks up rows where qte still differs from qtemaj. The nested BarreEnt,
 * BarreCode and BarreCodes classes are AutoSql shapes for listing entries and codes and for
 * receiving scans.
 */
using logger;
using Newtonsoft.Json;
using norteRo.Metier.BaseSetup;
using norteRo.Metier.Resource;
using RepCommon;
using RepCommon.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepGestionSQL.AutoSql;
using RepMetier;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using TemplateObjet;
using TemplateObjet.API;
using static TemplateObjet.ProgressTraitment;
using TemplateObjet.SystemCaches;
using WebServiceCore.SQL;

namespace norteRo.Metier.Mouvement.Barre
{   
    #region BarreEnt
    /// <summary>
    /// Entête de saisie par codes-barres
    /// </summary>
    public class MetierBarre : CMetier
    {
        /// <summary>
        /// Stored as an int in barreent.typeent, so these numeric values must not change. Maj
        /// dispatches on them: Inventaire goes to MAJInvBar, Reception, Ajutement and RetourFour go
        /// to MAJBarreMVT, and Transfert and ControlTrav go to MAJBarreTra.
        /// </summary>
        public enum TypeBarres
        {
            Inventaire = 0,
            Reception = 1,
            Transfert = 2,
            ControlTrav = 3,
            Ajutement = 4,
            RetourFour = 5
        }

        /// <summary>
        /// Guards listLock and listTraitement; every read or write of those two collections in this
        /// class happens inside lock(olock).
        /// </summary>
        private static object olock = new object();
        /// <summary>
        /// Per-entry lock objects, each a boxed long equal to the entry number. Maj and MajMove
        /// look up the existing object for their number so that concurrent updates of the same
        /// entry lock on the same instance, and they drop any object whose monitor is free while
        /// scanning.
        /// </summary>
        private static List<object> listLock = new List<object>();
        /// <summary>
        /// Entry numbers whose update is currently running inside Maj or MajMove;
        /// GetBarreClotureTermine reports membership.
        /// </summary>
        private static HashSet<long> listTraitement = new HashSet<long>();
        /// <summary>
        /// Makes the check-and-set of the session marker in MajApi atomic, so two calls for the
        /// same entry cannot both see it as free.
        /// </summary>
        private static object mutex = new object();

        /// <summary>
        /// Root table description for barreent; when the tree is built it attaches the barrelien
        /// child table and forces the quarantaine column to TypeRW.R.
        /// </summary>
        private class Ref_BarreEnt : TRefTable
        {
            public Ref_BarreEnt()
                : base("barreent")
            {
                EvConstruction += delegate (object sender, TRefTable.EventArgsConstruction e)
                {
                    new TClassTables(e.Parent, new Ref_BarreLien());
                    e.Parent.Comportement.Force(TypeRW.R, "quarantaine");
                };
            }
        }

        /// <summary>
        /// Child table holding one row per linked order (no_entcde) or store movement
        /// (no_mvtmagasin).
        /// </summary>
        private class Ref_BarreLien : TRefTable
        {
            public Ref_BarreLien()
                : base("barrelien")
            {
                TypeInsWrite = TypeInsWrite.InsertUpdateMagic;
                EvConstruction += delegate (object sender, EventArgsConstruction e)
                {
                };
            }
        }

        /// <summary>
        /// Web session and key used to publish progress and to free the running marker; Sauvegarde
        /// fills sessionID from GetSession when it is still null.
        /// </summary>
        public IWebServiceSession session = null;
        public string sessionID = null;

        /// <summary>
        /// Root row of this entry; set by NewClass and read by every property and link method, so
        /// NewClass must have run before any of them.
        /// </summary>
        private TClassTable _BarreEnt;
        /// <summary>
        /// Set in the before-save handler when the inventory or store changed from a non-null
        /// value; Sauvegarde consumes it and resets it to false.
        /// </summary>
        private bool testChangementInventaire = false;

        /// <summary>
        /// Read-only view of one barrelien row, built by GetBonLiens together with the parent
        /// header row.
        /// </summary>
        public class BonLien : MetierData
        {
            private TClassTable _BarreLien;
            /// <summary>
            /// Numéro du bon de vente Ou Bon de commande
            /// </summary>
            public long? NoEntCde
            {
                get { return (long?)_BarreLien["no_entcde"]; }
            }

            public long? NoMvtMagasin
            {
                get { return (long?)_BarreLien["no_mvtmagasin"]; }
            }

            /// <summary>
            /// The header row is handed to the MetierData base while the link row is kept for the
            /// two number properties.
            /// </summary>
            public BonLien(TClassTable BarreLien, TClassTable BarreEnt)
                : base(BarreEnt)
            {
                _BarreLien = BarreLien;
            }
        }

        /// <summary>
        /// Turns a Reception, Ajutement or RetourFour entry into stock documents in a single
        /// transaction. Reception entries with links to orders feed one MetierRecCde; other
        /// receptions and returns create one MetierEntrer per supplier; adjustments use one
        /// MetierEntrer for the whole entry. Any other TypeEnt only logs a warning and returns.
        /// </summary>
        public ULogInfo MAJBarreMVT(ContexteMetier ContexteMetier, IWebServiceSession session, string sessionID, string options = "")
        {
            string libType = "";
            // The first switch only picks the log label and rejects unsupported types before any
            // work is done.
            switch (TypeEnt)
            {
                case TypeBarres.Reception:
                    // Example: a reception with two linked orders logs under MAJ-RCDE, one without
                    // links under MAJ-MVT.
                    libType = (LienCount > 0) ? "MAJ-RCDE" : "MAJ-MVT";
                    break;
                case TypeBarres.Ajutement:
                    libType = "MAJ-AE";
                    break;
                case TypeBarres.RetourFour:
                    libType = "MAJ-RF";
                    break;
                default:
                    ContexteMetier.Logs.Warning(LoadResources.LoadPack.Translate("Ne prend pas en charge : " + TypeEnt));
                    return new ULogInfo(ContexteMetier.Logs);
            }

            using (ContexteMetier.UseLog(libType))
            {
                logger.ULog ULog = ContexteMetier.Logs;

                ContexteMetier.Logs.Info(LoadResources.LoadPack.StringFormat("Mise à jour du fichier «{0}»...", Libelle));

                // Stays null unless the reception is linked to orders; a non-null value switches
                // the row handling below to reccde.Add and the save to reccde.Sauvegarde.
                MetierRecCde reccde = null;

                switch (TypeEnt)
                {
                    case TypeBarres.Reception:
                        if (LienCount > 0)
                        {
                            ULog.Info(LoadResources.LoadPack.Translate("Mise à jour du fichier réception sur commandes"));

                            // Collects the order numbers of the links; a link that only carries a
                            // store movement number contributes nothing here.
                            List<long> nos = new List<long>();
                            foreach (BonLien bc in GetBonLiens())
                                if (bc.NoEntCde.HasValue)
                                    nos.Add(bc.NoEntCde.Value);

                            // Example: three links where one lacks no_entcde give nos.Count 2
                            // against LienCount 3, so the update stops before any document is
                            // created.
                            if (nos.Count != LienCount)
                            {
                                ContexteMetier.Logs.Warning("Les liens sur les commandes ne sont pas correctes");
                                return new ULogInfo(ContexteMetier.Logs);
                            }

                            if (nos.Count > 0)
                            {
                                // Loads the linked orders, sets the receiving store, then copies
                                // memo, label, date, collection and purchase coefficient from a
                                // header built by addenteteMAJBar, so order receptions carry the
                                // same header values as plain receptions.
                                reccde = new MetierRecCde();
                                reccde.AddEntCde(ContexteMetier, nos);                           
                                reccde.SetMagasinReception(NoMagasin);

                                MetierEntrer enteteCde = addenteteMAJBar(ContexteMetier, null, "");
                                reccde.SetAllMemo(enteteCde.GetAllMemo());
                                reccde.SetAllLibelle(enteteCde.GetAllLibelle());
                                reccde.SetAllDateEnt(enteteCde.GetAllDateEnt());
                                // GetAllNoCollection is read with .Value, so the collection set by
                                // addenteteMAJBar must be non-null here.
                                reccde.SetDefautNoCollection(enteteCde.GetAllNoCollection().Value);
                                reccde.SetAllCoefPa(enteteCde.GetAllCoefPa());
                                reccde.SetAllFlagType(TypeMvt.MvtEntrerCdeSolde);
                            }
                        }
                        else
                        {
                            ULog.Info(LoadResources.LoadPack.Translate("Mise à jour du fichier de réception"));
                        }
                        break;

                    case TypeBarres.Ajutement:
                        ULog.Info(LoadResources.LoadPack.Translate("Mise à jour du fichier de correction de stock"));
                        break;

                    case TypeBarres.RetourFour:
                        ULog.Info(LoadResources.LoadPack.Translate("Début de la mise à jour du fichier retour fournisseur"));
                        break;
                }

                // Documents keyed by supplier number; adjustments use the single key 0. The close
                // handler walks every value to close and report them.
                Dictionary<long, MetierEntrer> dicFournisseur = new Dictionary<long, MetierEntrer>();
                MetierEntrer metierentrer = null;

                // pour l'ajustement
                bool ajustement = false;
                // Without order links a template header is built first: its movement type tells
                // whether this is an adjustment, and it also decides the article join condition
                // below.
                if (reccde == null)
                {
                    // Distinct quarantine-free stores of the articles matched by this entry's
                    // codes; the Partiel and PrologBase settings widen the code match the same way
                    // as in the main query.
                    string allMagasin = String.Format(@"SELECT distinct m.no_magasin
                            FROM barrecode AS t 
                            LEFT JOIN barreent AS entt USING(no_barreent)
                            LEFT JOIN code AS c ON ((c.code = t.code AND {0}){2}{3}) 
                            LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) 
                            LEFT JOIN critmod as cm USING(no_critmod)
                            LEFT JOIN article AS a ON (a.no_critmod = cc.no_critmod and (not cm.pm or a.no_libtaille = cc.no_libtaille))
                            LEFT JOIN magasin as m on(m.no_magasin = a.no_magasin)
                            WHERE no_barreent = {1} and m.quarantaine = 0", ConditionCode.RetourWhereArticle("c"), NoBarreEnt, ContexteMetier.UserParams.LocalComportement.ParamCodeBarres.Partiel ? " or (c.code = substr(t.code, 1, length(btrim(t.code)) - 1) and c.type = 2)":"", ContexteMetier.UserParams.LocalComportement.ParamCodeBarres.PrologBase ? " or (c.code = calcodage(t.code) and c.type =   2)" : "");

                    metierentrer = addenteteMAJBar(ContexteMetier, null, allMagasin);
                    // Only an adjustment registers this header in dicFournisseur; for receptions
                    // and returns it serves as the template, and each supplier gets its own header
                    // later.
                    ajustement = metierentrer.GetAllMvtFlagType() == TypeMvt.StkAjustementEntree;
                    if (ajustement)
                        dicFournisseur.Add(0, metierentrer);
                }

                // Main query: one row per scanned code that is not yet fully applied (qte <>
                // qtemaj) and whose store is not in quarantine, with the matched model, size,
                // article, prices, stock, brand and supplier.
                StringBuilder SQL = new StringBuilder();

                SQL.Append("SELECT DISTINCT t.no_barrecode AS t_no_code, t.code AS t_code, ");

                // The price columns depend on the type: reception uses the scanned pa and pv with
                // the catalogue pa_hc, adjustment uses pamp, and return uses article pa;
                // adjustment and return force scanned prices to 0 so the catalogue price is always
                // used.
                switch (TypeEnt)
                {
                    case TypeBarres.Reception:
                        SQL.Append("t.qte AS t_qte, t.qtemaj AS t_qtemaj, t.pa AS t_pa, t.pv AS t_pv, a.pa_hc AS a_pa, ");
                        break;

                    case TypeBarres.Ajutement:
                        SQL.Append("t.qte AS t_qte, t.qtemaj AS t_qtemaj, 0 AS t_pa, 0 AS t_pv, a.pamp AS a_pa, ");
                        break;

                    case TypeBarres.RetourFour:
                        SQL.Append("t.qte AS t_qte, t.qtemaj AS t_qtemaj, 0 AS t_pa, 0 AS t_pv,a.pa AS a_pa,  ");
                        break;
                }



                // c_code is the smallest matching catalogue code, so warnings can show a single
                // code even when the join matches several.
                SQL.AppendFormat("(SELECT min(c.code) FROM code AS c WHERE (c.code = t.code AND {0}){1}{2})  AS c_code, ", ConditionCode.RetourWhereArticle("c"), ContexteMetier.UserParams.LocalComportement.ParamCodeBarres.Partiel ? " or (c.code = substr(t.code, 1, length(btrim(t.code)) - 1) and c.type = 2)" : "", ContexteMetier.UserParams.LocalComportement.ParamCodeBarres.PrologBase ? " or (c.code = calcodage(t.code) and c.type = 2)" : "");
                SQL.Append("cc.no_critmod AS cc_no_critmod, cc.no_libtaille AS cc_no_libtaille, ");
                SQL.Append("a.no_article AS a_no_article, mag.code_magasin AS mag_codemag, a.stock AS a_stock, mag.no_magasin as mag_no_magasin, ");
                SQL.Append("a.pva AS pt_pv, lfm.nofournisseur AS lfm_no_fournisseur, ");
                // cpt counts catalogue codes equal to the matched code; a value above 1 makes the
                // row be rejected as a duplicate code.
                SQL.AppendFormat("c.type, mod.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, lt.libelle AS taille, (SELECT COUNT(*) FROM code AS c1 WHERE c1.code = c.code AND ({0})) AS cpt, marq.no_marque as marq_no_marque, mag.nom as magnom, mag.ville, mag.t_nomsociete, a.pvaht AS pt_pvht ", ConditionCode.RetourWhereArticle("c1"));
                SQL.Append("FROM barrecode AS t ");
                SQL.Append("LEFT JOIN barreent AS entt USING(no_barreent)");
                SQL.AppendFormat("LEFT JOIN code AS c ON ((c.code = t.code AND {0}) {1} {2}) ", ConditionCode.RetourWhereArticle("c"), ContexteMetier.UserParams.LocalComportement.ParamCodeBarres.Partiel ? " or (c.code = substr(t.code, 1, length(btrim(t.code)) - 1) and c.type = 2)" : "", ContexteMetier.UserParams.LocalComportement.ParamCodeBarres.PrologBase ? " or (c.code = calcodage(t.code) and c.type = 2)" : "");
                SQL.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
                SQL.Append("LEFT JOIN critmod AS crit ON (cc.no_critmod = crit.no_critmod) ");
                // The size must match unless the template header is StkAjustementSortie and the
                // model is not pm; the article must belong to the entry's store when the entry has
                // one.
                SQL.AppendFormat("LEFT JOIN article AS a ON (a.no_critmod = cc.no_critmod AND (a.no_libtaille = cc.no_libtaille or {0}) AND (entt.no_magasin = a.no_magasin or entt.no_magasin is null)) ", metierentrer == null ? "false" : (metierentrer?.GetAllMvtFlagType() == TypeMvt.StkAjustementSortie) ? "not crit.pm" : "false" );
                SQL.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = crit.no_niveau1) ");
                SQL.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = crit.no_niveau2) ");
                SQL.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = crit.no_niveau3) ");
                SQL.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = crit.no_niveau4) ");
                SQL.Append("LEFT JOIN libtaille AS lt ON (lt.no_libtaille = cc.no_libtaille) ");
                SQL.Append("LEFT JOIN modele AS mod ON (crit.no_modele = mod.no_modele) ");
                // The store comes from the entry header when one is set, otherwise from the
                // article.
                SQL.Append("LEFT JOIN magasin AS mag ON (entt.no_magasin = mag.no_magasin or a.no_magasin = mag.no_magasin) ");
                SQL.Append("LEFT JOIN marque AS marq ON (marq.no_marque = mod.no_marque) ");
                // Supplier per brand: the single supplier in lienfourmarque when there is exactly
                // one, otherwise the brand's own no_fournisseur.
                SQL.Append("LEFT JOIN (");
                SQL.Append("SELECT DISTINCT ma.no_marque, ");
                SQL.Append("(");
                SQL.Append("CASE WHEN count(fm.no_fournisseur) = 1 THEN MIN(fm.no_fournisseur) ELSE ma.no_fournisseur END");
                SQL.Append(") as nofournisseur ");
                SQL.Append("FROM marque As ma ");
                SQL.Append("LEFT JOIN lienfourmarque fm ON(fm.no_marque = ma.no_marque) ");
                SQL.Append("GROUP BY ma.no_marque, ma.no_fournisseur ");
                SQL.Append(") AS lfm ON(lfm.no_marque = marq.no_marque) ");
                SQL.AppendFormat("WHERE t.no_barreent = {0} and mag.quarantaine = 0 and t.qte <> t.qtemaj ", NoBarreEnt);
                // Sorting by model then size keeps all rows of one model together, which the
                // save-on-model-change logic below relies on.
                SQL.Append("ORDER BY cc.no_critmod, cc.no_libtaille");

                // Model of the previous processed row and the lines created for it; together they
                // let every size of a model share one AddLigne call.
                long? old_no_critmod = null;
                List<MetierEntrer.Ligne> lines = null;

                // Collects the qtemaj updates for barrecode, sent to the replicator just before
                // commit.
                Instructions ins = new Instructions();

                // Barcode rows already queued in ins, so each row gets only one qtemaj update.
                HashSet<long> diccode = new HashSet<long>();

                // Runs when the transaction closes: closes every created document, then logs each
                // created movement with its order link when there is one, and finally lists
                // articles whose stock is negative after these movements.
                ContexteMetier.Transaction(true).EvCloture += delegate(object sender, ContexteMetier.ContextEventCommitArgs e)
                {
                    List<long> nos = new List<long>();

                    // Document numbers are collected before Cloture so both report queries can
                    // filter on all of them.
                    foreach (MetierEntrer metemp in dicFournisseur.Values)
                    {
                        nos.AddRange(metemp.GetNoEntetes());
                        metemp.Cloture(ContexteMetier, false, false);
                    }

                    if (reccde != null)
                    {
                        nos.AddRange(reccde.GetNoEntetes());
                        ULog.Info(reccde.Cloture(ContexteMetier));
                    }

                    // Column 2 (the order code) is NULL for movements not linked to an order,
                    // which chooses between the two log messages below.
                    string SQLCode = string.Format(@"SELECT e.code_ent, ecol.libelle, ec.code_ent, eccol.libelle 
                                                            FROM entmvt as e
                                                            LEFT JOIN collection as ecol USING(no_collection)
                                                            LEFT JOIN entcde as ec USING(no_entcde)  
                                                            LEFT JOIN collection as eccol on(eccol.no_collection = ec.no_collection)
                                                            WHERE no_entmvt in({0})", RepCommon.StringSQL.GenerationIN(nos));
                    ContexteMetier.SQLReader(SQLCode, delegate (SQLReaderResult data)
                    {
                        if (data.DataReader.IsDBNull(2))
                        {
                            ULog.Info(LoadResources.LoadPack.StringFormat("Bon n° {0} [{1}] créé.", ProcedureFormatage.PCode(ContexteMetier.UserParams, null, data.DataReader.GetString(0)), data.DataReader.GetString(1)));
                        }
                        else
                        {
                            ULog.Info(LoadResources.LoadPack.StringFormat("Bon n° {0} [{1}] créé lié au bon de commande {2} [{3}].", ProcedureFormatage.PCode(ContexteMetier.UserParams, null, data.DataReader.GetString(0)), data.DataReader.GetString(1), ProcedureFormatage.PCode(ContexteMetier.UserParams, null, data.DataReader.GetString(2)), data.DataReader.GetString(3)));
                        }
                    });

                    // Lists every article touched by the new movements whose stock is now below
                    // zero, ordered by model, levels and size order.
                    StringBuilder select = new StringBuilder();
                    select.Append("SELECT distinct m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, a.stock, ma.code_magasin, lt.ordre, ma.nom, ma.ville, ma.t_nomsociete, co.libelle ");
                    select.Append("FROM detmvt AS d ");
                    select.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
                    select.Append("LEFT JOIN entmvt AS mm ON(mm.no_entmvt = l.no_entmvt) ");
                    select.Append("LEFT JOIN collection AS co USING(no_collection) ");
                    select.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                    select.Append("LEFT JOIN magasin AS ma ON(a.no_magasin = ma.no_magasin) ");
                    select.Append("LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) ");
                    select.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                    select.Append("LEFT JOIN niveau1 AS n1 ON(c.no_niveau1 = n1.no_niveau1) ");
                    select.Append("LEFT JOIN niveau2 AS n2 ON(c.no_niveau2 = n2.no_niveau2) ");
                    select.Append("LEFT JOIN niveau3 AS n3 ON(c.no_niveau3 = n3.no_niveau3) ");
                    select.Append("LEFT JOIN niveau4 AS n4 ON(c.no_niveau4 = n4.no_niveau4) ");
                    select.Append("LEFT JOIN libtaille AS lt ON(a.no_libtaille = lt.no_libtaille) ");
                    select.AppendFormat("WHERE mm.no_entmvt IN({0}) AND a.stock < 0 ", StringSQL.GenerationIN(nos));
                    select.Append("ORDER BY  m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.ordre");
                    // Prints the heading once, before the first negative-stock line.
                    bool test = false;
                    ContexteMetier.SQLReader(select.ToString(), delegate (SQLReaderResult SqlDataResult)
                    {
                        if (!test)
                        {
                            test = true;
                            ULog.Info(LoadResources.LoadPack.StringFormat("Modèles avec un stock négatif après le(s) mouvement(s)"));
                        }

                        ULog.Warning(LoadResources.LoadPack.StringFormat("{0} ,Magasin {2}, stock : {1}", FormatString.SansChaineVide(SqlDataResult.DataReader.GetString(0).ToUpper(), FormatString.StylePrenom(SqlDataResult.DataReader.GetString(1)), FormatString.StylePrenom(SqlDataResult.DataReader.GetString(2)), FormatString.StylePrenom(SqlDataResult.DataReader.GetString(3)), FormatString.StylePrenom(SqlDataResult.DataReader.GetString(4)), SqlDataResult.DataReader.GetString(5).ToUpper()), SqlDataResult.DataReader.GetInt32(6), ProcedureFormatage.PMagasin(ContexteMetier.UserParams, null, SqlDataResult.DataReader.GetInt32(7), SqlDataResult.DataReader.GetString(9), SqlDataResult.DataReader.GetString(10), SqlDataResult.DataReader.GetString(11))));
                    });


                };


                try
                {
                    // Keys of barcode rows already handled; the joins (for example the OR in the
                    // store join) can return the same barcode row more than once, and only the
                    // first copy is used.
                    HashSet<string> hcode = new HashSet<string>();

                    // The rows are read through a separate connection that is disposed after the
                    // read, while documents are saved through ContexteMetier.
                    using (ContexteMetier newCtx = ContexteMetier.GetNewConnexion())
                    {
                        newCtx.SQLReader(SQL.ToString(), delegate (SQLReaderResult data)
                        {
                            long code_s = data.DataReader.GetInt64(0);

                            // Example: barcode row 815 gives key "815-"; a second row with 815
                            // returns at once.
                            string key = string.Format("{0}-{1}", code_s, "");

                            if (hcode.Contains(key))
                                return;

                            hcode.Add(key);

                            // An unreadable code, an unknown model or a duplicate code only logs a
                            // warning and skips the row; its qtemaj is not updated, so it comes
                            // back in the next run.
                            string code = data.DataReader.GetString(data.DataReader.GetOrdinal("t_code"));
                            if (code == null)
                            {
                                ULog.Warning(LoadResources.LoadPack.StringFormat("Impossible de définir le code barres"));
                                return;
                            }

                            long? no_critmod = null;

                            if (!data.DataReader.IsDBNull(data.DataReader.GetOrdinal("cc_no_critmod")))
                                no_critmod = data.DataReader.GetInt64(data.DataReader.GetOrdinal("cc_no_critmod"));

                            if (no_critmod == null)
                            {
                                ULog.Warning(LoadResources.LoadPack.StringFormat("Le code barre : {0} est inconnu", code.Trim()));
                                return;
                            }

                            // Codes shared by several catalogue entries are rejected because the
                            // model and size cannot be chosen from them.
                            if (data.DataReader.GetInt32(data.DataReader.GetOrdinal("cpt")) > 1)
                            {
                                ULog.Warning(LoadResources.LoadPack.StringFormat("Code {0} de type doublon du modèle {1} {2} {3} n'est pas supporté par le programme de mise à jour", data.DataReader.GetString(data.DataReader.GetOrdinal("c_code")).Trim(), data.DataReader.GetString(data.DataReader.GetOrdinal("code_modele")).ToUpper(), FormatString.SansChaineVide(data.DataReader.GetString(data.DataReader.GetOrdinal("niv1")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv2")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv3")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv4"))), data.DataReader.GetString(data.DataReader.GetOrdinal("taille")).ToUpper()));
                                return;
                            }

                            int qte = data.DataReader.GetInt32(data.DataReader.GetOrdinal("t_qte"));
                            int qtemaj = data.DataReader.GetInt32(data.DataReader.GetOrdinal("t_qtemaj"));
                            long no_barrecode = data.DataReader.GetInt64(data.DataReader.GetOrdinal("t_no_code"));

                            // Order reception: the remaining quantity qte - qtemaj goes into the
                            // reception by model and size, and MetierRecCde builds the lines.
                            if (reccde != null)
                            {
                                long no_libtaille = data.DataReader.GetInt64(data.DataReader.GetOrdinal("cc_no_libtaille"));
                                reccde.Add(no_critmod.Value, no_libtaille, qte - qtemaj);
                            }
                            else
                            {
                                // A new model means the previous model's lines are complete, so
                                // the current document is saved before metierentrer may be
                                // switched to another supplier.
                                if (no_critmod != old_no_critmod)
                                {
                                    // si le critmod change, on sauvegarde avant.
                                    if (old_no_critmod != null)
                                        metierentrer.Sauvegarde(ContexteMetier, true);
                                }

                                // Receptions and returns need a supplier; adjustments keep the
                                // single header.
                                if (!ajustement)
                                {
                                    // réception ou retour
                                    long no_fournisseur = 0;
                                    if (data.DataReader.GetString(data.DataReader.GetOrdinal("marq_no_marque")) == null)
                                    {
                                        ULog.Warning(LoadResources.LoadPack.StringFormat("Impossible de définir la marque du code {0} du modèle {1} {2} {3}", data.DataReader.GetString(data.DataReader.GetOrdinal("c_code")).Trim(), data.DataReader.GetString(data.DataReader.GetOrdinal("code_modele")).ToUpper(), FormatString.SansChaineVide(data.DataReader.GetString(data.DataReader.GetOrdinal("niv1")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv2")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv3")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv4"))), data.DataReader.GetString(data.DataReader.GetOrdinal("taille")).ToUpper()));
                                        return;
                                    }

                                    // No supplier could be derived for the brand, so the row is
                                    // skipped with a warning.
                                    var lienFournisseur = data.DataReader.GetOrdinal("lfm_no_fournisseur");
                                    if (data.DataReader.IsDBNull(lienFournisseur))
                                    {
                                        ULog.Warning(LoadResources.LoadPack.StringFormat("Code {0} du modèle {1} {2} {3} impossible de déterminer un fournisseur", data.DataReader.GetString(data.DataReader.GetOrdinal("c_code")).Trim(), data.DataReader.GetString(data.DataReader.GetOrdinal("code_modele")).ToUpper(), FormatString.SansChaineVide(data.DataReader.GetString(data.DataReader.GetOrdinal("niv1")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv2")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv3")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv4"))), data.DataReader.GetString(data.DataReader.GetOrdinal("taille")).ToUpper()));
                                        return;
                                    }

                                    no_fournisseur = data.DataReader.GetInt64(lienFournisseur);

                                    // Headers are created lazily, one per supplier, the first time
                                    // a code of that supplier appears.
                                    if (!dicFournisseur.ContainsKey(no_fournisseur))
                                    {
                                        dicFournisseur.Add(no_fournisseur, addenteteMAJBar(ContexteMetier, no_fournisseur, ""));
                                    }

                                    metierentrer = dicFournisseur[no_fournisseur];
                                }

                                // AddLigne is called once per model; later rows of the same model
                                // add details to the lines already returned.
                                if (no_critmod != old_no_critmod)
                                {
                                    old_no_critmod = no_critmod;
                                    lines = metierentrer.AddLigne(ContexteMetier, null, no_critmod, null, true);
                                }

                                // Each line returned for the model gets one detail for this row's
                                // article, or for the size when the store has no article yet.
                                foreach (MetierEntrer.Ligne ligne in lines)
                                {
                                    long? no_article = null;

                                    if (!data.DataReader.IsDBNull(data.DataReader.GetOrdinal("a_no_article")))
                                        no_article = data.DataReader.GetInt64(data.DataReader.GetOrdinal("a_no_article"));

                                    MetierEntrer.Detail detail = null;

                                    // No article in the store: the detail is added by size, and a
                                    // warning is logged.
                                    if (no_article == null)
                                    {
                                        string magasin = ProcedureFormatage.PMagasin(ContexteMetier.UserParams, null, data.DataReader.GetInt32(data.DataReader.GetOrdinal("mag_codemag")), data.DataReader.GetString(data.DataReader.GetOrdinal("magnom")), data.DataReader.GetString(data.DataReader.GetOrdinal("ville")), data.DataReader.GetString(data.DataReader.GetOrdinal("t_nomsociete")));
                                        ULog.Warning(LoadResources.LoadPack.StringFormat("Aucun article existant dans le magasin {0} pour le code barres «{1}»", magasin, code));

                                        long no_libtaille = data.DataReader.GetInt64(data.DataReader.GetOrdinal("cc_no_libtaille"));
                                        detail = ligne.AddDetail(ContexteMetier, null, no_libtaille, null);
                                    }
                                    else
                                        detail = ligne.AddDetail(ContexteMetier, no_article);

                                    // A zero scanned pa falls back to the catalogue value chosen
                                    // by the type-specific column above.
                                    decimal pa = data.DataReader.GetDecimal(data.DataReader.GetOrdinal("t_pa"));
                                    decimal pv = data.DataReader.GetDecimal(data.DataReader.GetOrdinal("t_pv"));

                                    if (pa == 0)
                                        pa = data.DataReader.GetDecimal(data.DataReader.GetOrdinal("a_pa"));

                                    // A zero scanned pv is replaced by the catalogue pva and pvaht
                                    // through SetPV; if that still leaves 0, the detail's previous
                                    // PV is put back.
                                    if (pv == 0)
                                    {
                                        // si le pv n'est pas correct on essaye de prendre celui au catalogue
                                        decimal pvCurrent = detail.PV;

                                        detail.SetPV(data.DataReader.GetDecimal(data.DataReader.GetOrdinal("pt_pv")), data.DataReader.GetDecimal(data.DataReader.GetOrdinal("pt_pvht")));

                                        if (detail.PV == 0)
                                            detail.PV = pvCurrent;
                                    }
                                    else
                                        detail.PV = pv;

                                    // PCF keeps the raw purchase price and PA applies the header
                                    // coefficient. Example: pa 10 with coefficient 2.1 gives PCF
                                    // 10 and PA 21.
                                    if (pa != 0)
                                    {
                                        detail.PCF = pa;
                                        detail.PA = pa * metierentrer.GetAllCoefPa();
                                    }

                                    if (detail.PA == 0)
                                    {
                                        ULog.Warning(LoadResources.LoadPack.StringFormat("Code {0} du modèle {1} {2} {3} le prix d'achat catalogue est à zéro", data.DataReader.GetString(data.DataReader.GetOrdinal("c_code")).Trim(), data.DataReader.GetString(data.DataReader.GetOrdinal("code_modele")).ToUpper(), FormatString.SansChaineVide(data.DataReader.GetString(data.DataReader.GetOrdinal("niv1")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv2")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv3")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv4"))), data.DataReader.GetString(data.DataReader.GetOrdinal("taille")).ToUpper()));
                                    }

                                    if (detail.PV == 0)
                                    {
                                        ULog.Warning(LoadResources.LoadPack.StringFormat("Code {0} du modèle {1} {2} {3} le prix de vente est à zéro", data.DataReader.GetString(data.DataReader.GetOrdinal("c_code")).Trim(), data.DataReader.GetString(data.DataReader.GetOrdinal("code_modele")).ToUpper(), FormatString.SansChaineVide(data.DataReader.GetString(data.DataReader.GetOrdinal("niv1")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv2")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv3")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv4"))), data.DataReader.GetString(data.DataReader.GetOrdinal("taille")).ToUpper()));
                                    }

                                    // Adjustments apply the signed remainder, receptions only a
                                    // positive remainder, and returns subtract the positive
                                    // remainder. Example: qte 7 and qtemaj 4 give +3 for a
                                    // reception and -3 for a return; qte 2 and qtemaj 5 give -3
                                    // for an adjustment and 0 for the other two.
                                    switch (TypeEnt)
                                    {
                                        case TypeBarres.Ajutement:
                                            detail.Qte += (qte - qtemaj);
                                            break;

                                        case TypeBarres.Reception:
                                            detail.Qte += Math.Max(qte - qtemaj, 0);
                                            break;

                                        case TypeBarres.RetourFour:
                                            detail.Qte -= Math.Max((qte - qtemaj), 0);
                                            break;
                                    }

                                    // Warns when the article stock plus the accumulated detail
                                    // quantity would drop below zero; the row is still applied.
                                    if (data.DataReader.GetInt32(data.DataReader.GetOrdinal("a_stock")) + detail.Qte < 0)
                                    {
                                        ULog.Warning(LoadResources.LoadPack.StringFormat("Code {0} du modèle {1} {2} {3} le stock est négatif", data.DataReader.GetString(data.DataReader.GetOrdinal("c_code")).Trim(), data.DataReader.GetString(data.DataReader.GetOrdinal("code_modele")).ToUpper(), FormatString.SansChaineVide(data.DataReader.GetString(data.DataReader.GetOrdinal("niv1")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv2")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv3")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv4"))), data.DataReader.GetString(data.DataReader.GetOrdinal("taille")).ToUpper()));
                                    }
                                }
                            }

                            // qtemaj is set to the full scanned quantity, which marks the row as
                            // applied for the qte <> qtemaj filter of later runs.
                            if (!diccode.Contains(no_barrecode))
                            {
                                ins.Add(new InsUpdateMagic("barrecode", new Field[] { new Field("qtemaj", qte) }, no_barrecode));

                                diccode.Add(no_barrecode);
                            }
                        });
                    }


                    // Saves the last model's document, which the loop itself never saves because
                    // no later model change follows it.
                    if (old_no_critmod != null)
                    {
                        metierentrer.SetAllFlagMaj(OpMaj.None); // pour ne pas recalculer les prix    
                        metierentrer.Sauvegarde(ContexteMetier, true);
                    }

                    if (reccde != null)
                    {
                        reccde.Sauvegarde(ContexteMetier, null);
                    }

                    // The barcode updates go out in the same transaction as the documents, so a
                    // rollback below leaves qtemaj unchanged as well.
                    ContexteMetier.SendToReplicateur(100, ins, RepPriorities.TransactionCur, (JobTypes)4);

                    ContexteMetier.Commit();
                }
                catch (CancelException)
                {
                    // A cancellation rolls back silently; any other exception is logged as a
                    // cancelled update and also rolled back.
                    ContexteMetier.RollBack();
                }
                catch (Exception ex)
                {
                    ULog.Error(LoadResources.LoadPack.Translate("Annulation de la mise à jour"));
                    ULog.Error(ex.ToString());

                    ContexteMetier.RollBack();
                }

                // Logged whatever the outcome, and the log info is returned to Maj for its URL.
                ULog.Info(LoadResources.LoadPack.Translate("Mise à jour terminée"));

                return SUlogInfo.GetUlogInfo(ULog);
            }
        }

        /// <summary>
        /// Builds one reception-style header for this entry: label, store, movement type,
        /// coefficient, supplier, date and an automatic collection. NoMagasin must be set, and for
        /// Reception so must CoefPa, because both are read with .Value.
        /// </summary>
        private MetierEntrer addenteteMAJBar(ContexteMetier ContexteMetier, long? No_Fournisseur, string allMagasin)
        { 
            MetierEntrer metierentrer = MetierEntrer.CreateReception(ContexteMetier);
            metierentrer.SetAllLibelle(Libelle);
            metierentrer.AddEntete(NoMagasin.Value, null);

            // Reception takes the entry coefficient and the given supplier, adjustment uses
            // coefficient 1 and no supplier, and a return uses coefficient 1 with the given
            // supplier.
            switch (TypeEnt)
            {
                case TypeBarres.Reception:
                    if (LienCount > 0)
                        metierentrer.SetAllFlagType(TypeMvt.MvtEntrer);
                    else
                        metierentrer.SetAllFlagType(TypeMvt.MvtEntrer);

                    metierentrer.SetAllCoefPa(CoefPa.Value);
                    metierentrer.SetAllNoFournisseur(No_Fournisseur);

                    break;

                case TypeBarres.Ajutement:
                    metierentrer.SetAllFlagType(TypeMvt.StkAjustementEntree);
                    metierentrer.SetAllCoefPa(1);
                    metierentrer.SetAllNoFournisseur(null);
                    break;

                case TypeBarres.RetourFour:
                    metierentrer.SetAllFlagType(TypeMvt.StkRetourFourn);
                    metierentrer.SetAllCoefPa(1);
                    metierentrer.SetAllNoFournisseur(No_Fournisseur);
                    break;

            }

            // The document date is the entry's last-modified date, not the current time.
            metierentrer.SetAllDateEnt(DateModification);
            metierentrer.SetAllNoCollection(MetierCollection.AutoCollection(ContexteMetier));

            metierentrer.SetAllNoDoubleMonnaie(null);
            // OpMaj.All lets the document compute its prices; MAJBarreMVT switches this to None
            // before the final save.
            metierentrer.SetAllFlagMaj(OpMaj.All);

            return metierentrer;
        }

        /// <summary>
        /// initialise la classe de base
        /// </summary>
        public MetierBarre()
            : base()
        {
            // Transaction is client-side and the replication priority is reset to its default.
            TransactionClient = true;
            RepPriorities = default(RepPriorities);

            // Before each save the modification date is stamped in UTC, and the old store and
            // inventory are recorded so that Sauvegarde can undo the inventory update made for
            // them.
            EvAvantSauvegarde += delegate(object sender, ContexteMetierEventArgs e)
            {
                DateModification = DateTime.UtcNow;
                noMagasinOld = (long?)_BarreEnt.GetOldValue("no_magasin");
                noInventOld = (long?)_BarreEnt.GetOldValue("no_invent");

                // Only a change away from a non-null value counts: assigning the first inventory
                // or store does not set the flag.
                if ((noInventOld != null && _BarreEnt.GetIsModifDonnee("no_invent")) ||
                    (noMagasinOld != null && _BarreEnt.GetIsModifDonnee("no_magasin")))
                {
                    testChangementInventaire = true;
                }
            };

            // When the entry is tied to a task, the task row receives the entry number as a magic
            // field, so a newly inserted entry's generated id reaches it.
            EvApresSauvegardeAvantCommit += delegate(object sender, ContexteMetierNoReturnsEnTransactionEventArgs e)
            {
                if (NoTask != null)
                {
                    e.ContexteMetier.SendToReplicateur(new InsUpdateMagic("task", new[] { _BarreEnt.GetMagicField("no_barreent") }, NoTask), RepPriorities.TransactionCur, JobTypes.Procedure);
                }
            };
        }

        /// <summary>
        /// Creates the root barreent row; the Ref_BarreEnt construction handler adds the barrelien
        /// child table.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _BarreEnt = new TClassTable(Parent, new Ref_BarreEnt(), ContexteCMetier);

            return new TClassTable[] { _BarreEnt };
        }
        /// <summary>
        /// Store and inventory before the current save, filled in the before-save handler and
        /// passed to MajMove.
        /// </summary>
        private long? noMagasinOld;
        private long? noInventOld;

        /// <summary>
        /// After the normal save, a changed inventory or store reruns the inventory update: MajMove
        /// first cancels the counts applied to the old pair, then applies them to the new pair.
        /// </summary>
        public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
        {
            base.Sauvegarde(ContexteMetier, Reload);
            if (testChangementInventaire)
            {
                testChangementInventaire = false;
                // A missing session key is derived from the entry number, which requires the entry
                // to have been saved once.
                if (sessionID == null)
                    if (NoBarreEnt != null)
                        sessionID = GetSession(NoBarreEnt.Value);
                MajMove(ContexteMetier, session, noInventOld, noMagasinOld, sessionID);
            }
        }

        /// <summary>
        /// Numéro de saisie
        /// </summary>
        public long? NoBarreEnt
        { get { return (long?)_BarreEnt["no_barreent"]; } }

        /// <summary>
        /// Numéro du magasin
        /// </summary>
        public long? NoMagasin
        {
            get { return (long?)_BarreEnt["no_magasin"]; }
            set { _BarreEnt["no_magasin"] = value; }
        }

        /// <summary>
        /// Numéro du magasin lien
        /// </summary>
        public long? NoMagasinlien
        {
            get { return (long?)_BarreEnt["no_magasinlien"]; }
            set
            {
                // Setting a linked store replaces any document links, so an entry has either a
                // linked store or links, not both; setting null leaves the links in place.
                _BarreEnt["no_magasinlien"] = value;
                if (value != null)
                    _BarreEnt.GetTables("barrelien").RemoveAll();
            }
        }

        /// <summary>
        /// Numéro d'inventaire
        /// </summary>
        public long? NoInvent
        {
            get { return (long?)_BarreEnt["no_invent"]; }
            set { _BarreEnt["no_invent"] = value; }
        }

        /// <summary>
        /// Numéro de remplissage
        /// </summary>
        public long? NoSoldeEntete
        {
            get { return (long?)_BarreEnt["no_soldeentete"]; }
            set { _BarreEnt["no_soldeentete"] = value; }
        }

        /// <summary>
        /// Numéro de démarque
        /// </summary>
        public long? NDemarque
        {
            get { return (long?)_BarreEnt["ndemarque"]; }
            set { _BarreEnt["ndemarque"] = value; }
        }

        /// <summary>
        /// Date de la dernière modification
        /// </summary>
        public DateTime DateModification
        {
            get { return (DateTime)_BarreEnt["date_modif"]; }
            internal set { _BarreEnt["date_modif"] = value; }
        }

        /// <summary>
        /// Type de remplissage
        /// </summary>
        public MetierMvt.TypeUniversalMvt? SousType
        {
            get { return (MetierMvt.TypeUniversalMvt?)_BarreEnt["soustype"]; }
            set
            {
                _BarreEnt["soustype"] = (long?)value;
                // Any change of sub-type, including to null, deletes all links.
                _BarreEnt.GetTables("barrelien").RemoveAll();
            }

        }

        /// <summary>
        /// Coefficiant pa
        /// </summary>
        public decimal? CoefPa
        {
            get { return (decimal?)_BarreEnt["coef_pa"]; }
            set { _BarreEnt["coef_pa"] = value; }
        }

        /// <summary>
        /// Retourne ou définie le libellé du document
        /// </summary>
        public string Libelle
        {
            get { return (string)_BarreEnt["libelle"]; }
            set
            {
                // The label is trimmed before storage, so a null value throws.
                _BarreEnt["libelle"] = value.Trim();
            }
        }

        /// <summary>
        /// Type de saisie
        /// </summary>
        public TypeBarres? TypeEnt
        {
            // The int column is mapped back to the enum, with NULL giving a null type.
            get { int? val = (int?)_BarreEnt["typeent"]; return (val == null ? (TypeBarres?)null : (TypeBarres?)val.Value); }
            set { _BarreEnt["typeent"] = (int?)value; }
        }

        /// <summary>
        /// Task to notify after the save; only readable inside the assembly.
        /// </summary>
        public long? NoTask
        {
            internal get { return (long?)_BarreEnt["notask"]; }
            set { _BarreEnt["notask"] = value; }
        }

        /// <summary>
        /// Loads an existing entry and its links by number; the returned object is ready for Maj or
        /// for property edits.
        /// </summary>
        public static MetierBarre LoadFromBarreEnt(ContexteMetier Contexte, long No_BarreEnt)
        {
            MetierBarre metierbarre = new MetierBarre();

            metierbarre.Load(Contexte, new ChampWhere("barreent", String.Format("barreent.no_barreent = {0}", No_BarreEnt)));

            return metierbarre;
        }

        /// <summary>
        /// For transfer and control entries, replaces all links with one store-movement link per
        /// number and clears the linked store. For any other type it only deletes the existing
        /// links.
        /// </summary>
        public void AddMvtMagasins(long[] NoMvtMagasins)
        {
            switch (TypeEnt)
            {
                case TypeBarres.ControlTrav:
                case TypeBarres.Transfert:
                    // Clearing the linked store with null does not trigger the removal in its
                    // setter; the links are deleted explicitly just after.
                    NoMagasinlien = null;

                    TClassTables barrelien = _BarreEnt.GetTables("barrelien");

                    // on supprime tout

                    foreach (TClassTable t in barrelien)
                        t.Delete();

                    // on ajoute les nouveaux
                    foreach (long no in NoMvtMagasins)
                    {
                        TClassTable tlink = barrelien.AddNewClassTable();
                        tlink["no_mvtmagasin"] = no;
                    }
                    return;
            }

            foreach (TClassTable t in _BarreEnt.GetTables("barrelien"))
                t.Delete();
        }

        /// <summary>
        /// For receptions, replaces all links with one order link per number; for any other type
        /// only deletes the existing links.
        /// </summary>
        public void AddEntCdes(long[] NoEntCdes)
        {
            switch (TypeEnt)
            {
                case TypeBarres.Reception:
                    TClassTables barrelien = _BarreEnt.GetTables("barrelien");

                    // on supprime tout

                    foreach (TClassTable t in barrelien)
                        t.Delete();

                    // on ajoute les nouveaux
                    foreach (long no in NoEntCdes)
                    {
                        TClassTable tlink = barrelien.AddNewClassTable();
                        tlink["no_entcde"] = no;
                    }
                    return;
            }

            foreach (TClassTable t in _BarreEnt.GetTables("barrelien"))
                t.Delete();
        }

        /// <summary>
        /// Flattens every cell of the array into numbers; cells that do not parse as long are
        /// skipped. Example: the row {"12", "Bon 12"} gives [12], as the label fails to convert.
        /// </summary>
        public void AddLien(string[,] ListBons)
        {
            if (ListBons == null)
                return;

            List<long> nos = new List<long>();

            int rowsLowIndex = ListBons.GetLowerBound(0);
            int rowsHighIndex = ListBons.GetUpperBound(0);
            int colsLowIndex = ListBons.GetLowerBound(1);
            int colsHighIndex = ListBons.GetUpperBound(1);

            // Loop through the rows.
            for (int row = rowsLowIndex; row <= rowsHighIndex; row++)
            {
                // Loop through the columns.
                for (int col = colsLowIndex; col <= colsHighIndex; col++)
                {
                    string listBon = ListBons[row, col];

                    try
                    {
                        nos.Add(Convert.ToInt64(listBon));
                    }
                    catch { };
                }
            }

            // Adjustments keep their links unchanged; Inventaire and RetourFour entries also match
            // no case here, so nothing is done for them.
            switch (TypeEnt)
            {
                case TypeBarres.Ajutement:
                    return;

                case TypeBarres.Reception:
                    AddEntCdes(nos.ToArray());
                    break;

                case TypeBarres.ControlTrav:
                case TypeBarres.Transfert:
                    AddMvtMagasins(nos.ToArray());
                    break;

            }
            
        }

        /// <summary>
        /// Same dispatch as the array overload, except that an adjustment is not caught explicitly;
        /// it matches no case either, so its links are not touched.
        /// </summary>
        public void AddLien(List<BarreEnt.BonLien> ListBons)
        {
            if (ListBons == null)
                return;

            List<long> nos = new List<long>();

            foreach (var bon in ListBons)
            {
                try
                {
                    nos.Add(Convert.ToInt64(bon.No));
                }
                catch { };
            }

            switch (TypeEnt)
            {
                case TypeBarres.Reception:
                    AddEntCdes(nos.ToArray());
                    break;

                case TypeBarres.ControlTrav:
                case TypeBarres.Transfert:
                    AddMvtMagasins(nos.ToArray());
                    break;
            }
        }
        
        /// <summary>
        /// Wraps each barrelien row; its count is what MAJBarreMVT compares with the number of
        /// order links.
        /// </summary>
        public List<BonLien> GetBonLiens()
        {
            List<BonLien> list = new List<BonLien>();

            foreach (TClassTable barrelien in _BarreEnt.GetTables("barrelien"))
            {
                list.Add(new BonLien(barrelien, _BarreEnt));
            }

            return list;
        }

        /// <summary>
        /// Takes the order number when present, otherwise the store-movement number; links carrying
        /// neither are left out.
        /// </summary>
        public List<long> GetLienNos()
        {
            List<long> nos = new List<long>();

            foreach (var bonLien in GetBonLiens())
            {
                if (bonLien.NoEntCde.HasValue)
                    nos.Add(bonLien.NoEntCde.Value);
                else if (bonLien.NoMvtMagasin != null)
                    nos.Add(bonLien.NoMvtMagasin.Value);
            }

            return nos;
        }

        /// <summary>
        /// Retourne le nombre de liens contenus dans l'entête
        /// </summary>
        public long LienCount
        {
            // Counts the rows returned by GetTables("barrelien") for this header.
            get { return _BarreEnt.GetTables("barrelien").Count; }
        }

        /// <summary>
        /// retourne la liste des test d'intégrité des données
        /// </summary>
        /// <param name="ContexteMetier"></param>
        /// <returns></returns>
        [ErreurAttribut("1 : Le magasin est manquant.\r\n                          2 : Le magasin émetteur est manquant.\r\n                          3 : Le magasin récepteur est manquant.\r\n                          4 : Le magasin émetteur et le magasin récepteur sont identiques.")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            // Returns the codes from the attribute above; an empty list means the entry passed the
            // checks.
            List<int> er = new List<int>();

            // on interdit la création de commande du même magasin par rapport aux magasins lien remplissage

            TClassTables tablelien = _BarreEnt.GetTables("barrelien");

            // Transfers need both a sending store and a target, either a linked store or at least
            // one link. Every other type only needs a store.
            switch (TypeEnt)
            {
                case TypeBarres.Transfert:
                    {
                        if (NoMagasin == null)
                            er.Add(2);

                        // Example: a transfer with no store and no linked store but with links
                        // gets code 2, and since null == null is true for the two nullable values,
                        // code 4 as well.
                        if (NoMagasinlien == null && tablelien.Count == 0)
                            er.Add(3);
                        else
                            if (NoMagasin == NoMagasinlien)
                            er.Add(4);
                        break;
                    }
                default:
                    {
                        if (NoMagasin == null)
                            er.Add(1);
                        break;
                    }
            }

            return er;
        }

        /// <summary>
        /// Runs the update matching TypeEnt while holding this entry's lock, stores the resulting
        /// log URL in barreent.urllog, and always frees the session marker and the listTraitement
        /// entry at the end.
        /// </summary>
        private Uri Maj(ContexteReplicateur ctx, IWebServiceSession session, string sessionID, string options = "")
        {
            object Lock = null;
            // Under olock, finds or creates this entry's lock object; each object met before the
            // match whose monitor can be entered is removed, which keeps the list from growing.
            lock (olock)
            {
                // on limite la monté du list lock
                List<object> lremove = new List<object>();
                foreach (var oLockSel in listLock)
                {
                    if (Convert.ToInt64(oLockSel) == NoBarreEnt.Value)
                    {
                        Lock = oLockSel;
                        break;
                    }

                    // A successful TryEnter shows no thread holds that lock, so it is released at
                    // once and queued for removal.
                    if (Monitor.TryEnter(oLockSel))
                    {
                        lremove.Add(oLockSel); Monitor.Exit(oLockSel);
                    }
                }

                if (lremove.Count > 0)
                {
                    foreach (object l in lremove)
                    {
                        listLock.Remove(l);
                    }
                }

                // The boxed number is stored in the list; later callers find this same instance,
                // so they all lock on it.
                if (Lock == null)
                {
                    Lock = NoBarreEnt.Value;
                    listLock.Add(Lock);
                }
            }

            // Calls for the same entry run one after another here; calls for different entries run
            // in parallel.
            lock (Lock)
            {
                lock (olock)
                {
                    if (!listTraitement.Contains(NoBarreEnt.Value))
                    {
                        listTraitement.Add(NoBarreEnt.Value);
                    }
                }

                Uri webURI = null;

                try
                {
                    string msg = null;

                    // Each branch turns its ULogInfo into a URL string; a type not listed leaves
                    // msg null, so no URL is stored and null is returned.
                    switch (TypeEnt)
                    {
                        case TypeBarres.Inventaire:
                            msg = MAJInvBar(ctx, session, NoInvent, NoMagasin, sessionID, options).GetLienURL(false);
                            webURI = ctx.WebAPI.CreateURI(msg);
                            break;

                        case TypeBarres.Reception:
                        case TypeBarres.Ajutement:
                        case TypeBarres.RetourFour:
                            msg = MAJBarreMVT(ctx, session, sessionID, options).GetLienURL(false);
                            webURI = ctx.WebAPI.CreateURI(msg);
                            break;

                        case TypeBarres.Transfert:
                        case TypeBarres.ControlTrav:
                            msg = MAJBarreTra(ctx, session, sessionID, options).GetLienURL(false);
                            webURI = ctx.WebAPI.CreateURI(msg);
                            break;
                    }

                    if (msg != null)
                    {
                        ctx.SendToReplicateur(new InsUpdateMagic("barreent", new Field[] { new Field("urllog",msg) }, NoBarreEnt),RepPriorities.TransactionCur, JobTypes.Procedure);
                    }

                    return webURI;
                }
                finally
                {
                    // Clearing the session value lets MajApi accept a new update for this entry.
                    if (session != null)
                        session.SetData<object>(sessionID, null);

                    lock (olock)
                    {
                        if (listTraitement.Contains(NoBarreEnt.Value))
                        {
                            listTraitement.Remove(NoBarreEnt.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same locking and cleanup as Maj, used after a save that changed the inventory or store.
        /// Only inventory entries do anything: the counts are first cancelled on the old inventory
        /// and store, then applied to the current ones, whose URL is returned.
        /// </summary>
        private Uri MajMove(ContexteMetier ctx, IWebServiceSession session, long? noInventOld, long? noMagasinOld, string sessionID, string options = "")
        {
            object Lock = null;
            lock (olock)
            {
                // on limite la monté du list lock
                List<object> lremove = new List<object>();
                foreach (var oLockSel in listLock)
                {
                    if (Convert.ToInt64(oLockSel) == NoBarreEnt.Value)
                    {
                        Lock = oLockSel;
                        break;
                    }

                    if (Monitor.TryEnter(oLockSel))
                    {
                        lremove.Add(oLockSel); Monitor.Exit(oLockSel);
                    }
                }

                if (lremove.Count > 0)
                {
                    foreach (object l in lremove)
                    {
                        listLock.Remove(l);
                    }
                }

                if (Lock == null)
                {
                    Lock = NoBarreEnt.Value;
                    listLock.Add(Lock);
                }
            }

            lock (Lock)
            {
                lock (olock)
                {
                    if (!listTraitement.Contains(NoBarreEnt.Value))
                    {
                        listTraitement.Add(NoBarreEnt.Value);
                    }
                }

                try
                {
                    switch (TypeEnt)
                    {
                        case TypeBarres.Inventaire:
                            // The annuler option makes MAJInvBar subtract what qtemaj had applied
                            // to the old inventory.
                            if (noInventOld != null && noMagasinOld != null)
                            {
                                MAJInvBar(ctx, session, noInventOld, noMagasinOld, sessionID, options + ",annuler").GetLienURL(false);
                            }
                            if (NoInvent != null && NoMagasin != null)
                            {
                                var msg = MAJInvBar(ctx, session, NoInvent, NoMagasin, sessionID, options).GetLienURL(false);
                                return ctx.WebAPI.CreateURI(msg);
                            }
                            break;
                        default:
                            break;
                    }
                }
                finally
                {
                    if (session != null)
                        session.SetData<object>(sessionID, null);

                    lock (olock)
                    {
                        if (listTraitement.Contains(NoBarreEnt.Value))
                        {
                            listTraitement.Remove(NoBarreEnt.Value);
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns true while the given entry is being updated by Maj or MajMove, and false once it
        /// has been removed from listTraitement.
        /// </summary>
        public static bool GetBarreClotureTermine(long noBarreEnt)
        {
            lock (olock)
            {
                if (listTraitement.Contains(noBarreEnt))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parses "key:value" items separated by commas, with keys and values trimmed and
        /// lower-cased, and the first occurrence of a key kept. Example: "Reliquat:False, annuler"
        /// gives reliquat=false and annuler="".
        /// </summary>
        private Dictionary<string, string> GetOptions(string options)
        {
            var res = new Dictionary<string, string>();
            
            foreach (var item in options.Split(','))
            {
                string[] sitem =  item.Split(':');

                sitem[0] = sitem[0].Trim().ToLower();

                if(!res.ContainsKey(sitem[0]))
                    res.Add(sitem[0], (sitem.Length > 1) ? sitem[1].Trim().ToLower() : "");
            }

            return res;
        }

        /// <summary>
        /// Formats the given store, or the entry's store when none is given; with neither set it
        /// returns an empty string.
        /// </summary>
        private string GetNomMagasin(ContexteMetier ContexteMetier, long? noMagasin = null)
        {
            if (noMagasin == null) noMagasin = this.NoMagasin;

            if (noMagasin != null)
            {
                var current = ContexteMetier.UserParams.SystemCache.Magasins.GetByNo(noMagasin, true);

                return ProcedureFormatage.PMagasin(ContexteMetier.UserParams, null, current.Code, current.Nom, current.Ville, current.NomSociete);
            }
            return "";
        }

        /// <summary>
        /// Formats the linked store from the system cache, or returns an empty string when none is
        /// set.
        /// </summary>
        private string GetNomMagasinLien(ContexteMetier ContexteMetier)
        {
            if (this.NoMagasinlien != null)
            {
                var current = ContexteMetier.UserParams.SystemCache.Magasins.GetByNo(this.NoMagasinlien, true);

                return ProcedureFormatage.PMagasin(ContexteMetier.UserParams, null, current.Code, current.Nom, current.Ville, current.NomSociete);
            }

            return "";
        }

        /// <summary>
        /// Adds each code's unapplied quantity to the inventory's invnewarticle counts for the
        /// store and moves barrecode.qtemaj forward by the same amount. With the annuler option it
        /// subtracts qtemaj instead, undoing earlier runs. Unknown codes and models outside the
        /// inventory are reported after the write.
        /// </summary>
        private ULogInfo MAJInvBar(ContexteMetier ContexteMetier, IWebServiceSession session, long? noInvent, long? noMagasin, string sessionID, string options = "")
        {
            using (ContexteMetier.UseLog("MAJ-INV"))
            {
                logger.ULog ULog = ContexteMetier.Logs;

                string msg = string.Format("Mise à jour de : «{0}»", this.Libelle);
                ULog.Info(msg);

                // Without an inventory nothing is read or written.
                if (noInvent == null)
                {
                    ULog.Warning(LoadResources.LoadPack.StringFormat("Aucun inventaire n'a été sélectionné."));
                    return SUlogInfo.GetUlogInfo(ULog);
                }

                var opt = GetOptions(options);

                bool annuler = false;

                if (opt.ContainsKey("annuler"))
                {
                    annuler = true;
                    msg = string.Format("Mode annulation : «{0}»", this.Libelle);
                    ULog.Info(msg);
                }

                // The session value doubles as a progress message for the client and as the marker
                // that an update is running.
                session?.SetData<object>(sessionID, msg);
                string magasin = GetNomMagasin(ContexteMetier, noMagasin);

                bool Abort = false;
                try
                {

                    string noInvMagasin = null;
                    string LibelleInvent = null;
                    bool actif = false;
                    // Reads the inventory label, this store's inventory link, the newformat flag
                    // and whether it is active (not in quarantine and in state 2). A missing
                    // inventory leaves noInvMagasin null.
                    ContexteMetier.SQLReader(string.Format(@"SELECT i.libelle, im.no_invmagasin, i.newformat,  COALESCE(i.quarantaine, 0)  = 0 and COALESCE(i.state, 2) = 2 as invactif
FROM  invent AS i
LEFT JOIN invmagasin AS im ON (im.no_invent = i.no_invent AND im.no_magasin = {1})
WHERE i.no_invent = {0}", noInvent, noMagasin), delegate (SQLReaderResult data)
                    {
                        // A NULL newformat leaves noInvMagasin null, so the method stops below.
                        if (!data.DataReader.IsDBNull(2))
                        {
                            LibelleInvent = data.DataReader.GetString(0);
                            noInvMagasin = data.DataReader.GetString(1);

                            if (!data.DataReader.GetBoolean(2))
                            {
                                ULog.Warning(LoadResources.LoadPack.StringFormat("L'inventaire n'a pas le bon format"));
                                noInvMagasin = null;
                            }

                            if (noInvMagasin == null)
                                ULog.Warning(LoadResources.LoadPack.Translate("L'inventaire disponible sur ce poste ou le magasin ne correspond pas!"));

                            actif = data.DataReader.GetBoolean(3);
                        }
                    });

                    // Without an inventory link for this store nothing is applied; the warnings
                    // above explain why.
                    if (noInvMagasin == "" || noInvMagasin == null)
                    {
                        return SUlogInfo.GetUlogInfo(ULog);
                    }

                    if (!actif)
                    {
                        ULog.Info(LoadResources.LoadPack.Translate("L'inventaire est clôturé, en quarantaine ou en cours de création. Il ne peut être mis à jour"));
                        return SUlogInfo.GetUlogInfo(ULog);
                    }

                    ULog.Info(LoadResources.LoadPack.StringFormat("Fichier «{0}», concernant le magasin {1} et l'inventaire «{2}»...", this.Libelle, magasin, LibelleInvent));

                    HashSet<long> critmods = new HashSet<long>();
                    List<string> codesi = new List<string>();
                    // Column 8 is NULL for unknown codes and column 2 is NULL for models outside
                    // the inventory. With annuler, every row is read, not only those where qte
                    // differs from qtemaj.
                    string SQL = String.Format(@"SELECT ic.no_barrecode, cc.no_critmod, inc.no_critmod, ic.code, a.no_article, cc.no_libtaille, ic.qte, ic.qtemaj, cc.no_critmod 
FROM barrecode AS ic
LEFT JOIN barreent as be USING(no_barreent)
LEFT JOIN code AS co ON(co.type <= 2 AND ic.code = co.code {4} {5})
LEFT JOIN critcode AS cc USING(no_code)
LEFT JOIN invnewcritmod AS inc ON(inc.no_critmod = cc.no_critmod AND inc.no_invent = {2})
LEFT JOIN article AS a ON(cc.no_critmod = a.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = {1})
WHERE be.no_barreent = '{0}' and (ic.qte <> ic.qtemaj or {3})  ", NoBarreEnt, noMagasin, noInvent, annuler, ContexteMetier.UserParams.LocalComportement.ParamCodeBarres.Partiel ? " or (co.code = substr(ic.code, 1, length(btrim(ic.code)) - 1) and co.type = 2)" : "", ContexteMetier.UserParams.LocalComportement.ParamCodeBarres.PrologBase ? " or (co.code = calcodage(ic.code) and co.type = 2)" : "");

                    // All inventory and barcode writes are gathered here and sent in blocks of
                    // 1000 within one transaction.
                    Instructions imaginvent = new Instructions();

                    BeginTransation(ContexteMetier, true, true);
                    try
                    {
                        ContexteMetier.SQLReader(SQL, delegate (SQLReaderResult data)
                        {
                            string code = data.DataReader.GetString(3).Trim();

                            // Unknown codes are counted as done and listed once in the warning at
                            // the end.
                            if (data.DataReader.IsDBNull(8))
                            {
                                ContexteMetier.ProgressTraitment.Stats.CurrentNbMade++;
                                if (!codesi.Contains(code))
                                {
                                    codesi.Add(code);
                                }
                                return;
                            }

                            ContexteMetier.ProgressTraitment.Stats.CurrentNbMade++;

                            long no_critmod = data.DataReader.GetInt64(1);

                            // Known models that are not part of this inventory are collected for
                            // the final report and skipped.
                            if (data.DataReader.IsDBNull(2))
                            {
                                if (!critmods.Contains(no_critmod))
                                {
                                    critmods.Add(no_critmod);
                                }
                                return;
                            }

                            string no_article = data.DataReader.GetString(4);
                            string no_libtaille = data.DataReader.GetString(5);
                            string no_barrecode = data.DataReader.GetString(0);

                            // When the store has no article yet, an InstArticleSansPrix creates
                            // it; the same MagicField is added to that instruction and to the
                            // invnewarticle fields, so both refer to the same article number.
                            MagicField mfno_article = new MagicField("no_article", no_article == null ? "" : no_article);
                            if (no_article == null)
                            {
                                InstArticleSansPrix instSansPrix = new InstArticleSansPrix(no_critmod.ToString(), noMagasin.Value.ToString(), no_libtaille);
                                instSansPrix.Fields.Add(mfno_article);
                                imaginvent.Add(instSansPrix);
                            }

                            Fields ff = new Fields();
                            ff.Add(mfno_article);
                            ff.Add(new Field("no_invmagasin", noInvMagasin));

                            int qte = data.DataReader.GetInt32(6);
                            int qtemaj = data.DataReader.GetInt32(7);
                            // Normal run: qte 5 with qtemaj 3 adds 2 to qsi and brings qtemaj to
                            // 5. A later annuler run adds -5 to both, bringing qtemaj back to 0. A
                            // zero difference writes nothing.
                            int diff = annuler ? -qtemaj : qte - qtemaj;
                            if (diff != 0)
                            {
                                ff.Add(new UField("qsi", annuler ? -qtemaj : qte - qtemaj, "+", ""));
                                InstInsertToUpdateMagic instarticle = new InstInsertToUpdateMagic("invnewarticle", ff);
                                instarticle.ForceUpdateMaster = false;
                                imaginvent.Add(instarticle);

                                // modification de barrecode
                                InsUpdateMagic infbarrecode = new InsUpdateMagic("barrecode", new[]
                        {
                            new UField("qtemaj",annuler ? -qtemaj : qte - qtemaj,"+")
                        }, no_barrecode);

                                imaginvent.Add(infbarrecode);
                            }
                        });

                        // The writes go out keyed by the store number, then the transaction
                        // commits; any failure rolls back and rethrows to the outer handler.
                        SauvegardeParBlock(1000, imaginvent, new string[] { noMagasin.ToString() }, null, JobTypes.PersonnalApiJob);
                        Commit();
                    }
                    catch (CancelException)
                    {
                        RollBack();
                        throw;
                    }
                    catch
                    {
                        RollBack();
                        throw;
                    }

                    // Unknown codes are sorted and printed as one list.
                    if (codesi.Count > 0)
                    {
                        List<string> lcodes = new List<string>(codesi);
                        lcodes.Sort();
                        ULog.Warning(LoadResources.LoadPack.StringFormat("Liste des codes barres inconnus dans l'inventaire : {0}", RepCommon.StringSQL.GenerationIN(lcodes)));
                    }

                    // Names each model skipped because it is not part of the inventory.
                    if (critmods.Count > 0)
                    {
                        ULog.Info(LoadResources.LoadPack.Translate("Les modèles suivants ne font pas partie de l'inventaire : "));

                        ContexteMetier.SQLReader(String.Format(@"SELECT mod.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4
                                                FROM critmod AS cm   
                                                LEFT JOIN modele AS mod ON (mod.no_modele = cm.no_modele) 
                                                LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = cm.no_niveau1)
                                                LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = cm.no_niveau2)
                                                LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = cm.no_niveau3)
                                                LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = cm.no_niveau4)
                                                WHERE cm.no_critmod IN({0}) 
                                                ORDER BY  mod.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle", RepCommon.StringSQL.GenerationIN(critmods)), delegate (SQLReaderResult data)
                        {
                            ULog.Warning(LoadResources.LoadPack.StringFormat("{0} {1}", data.DataReader.GetString(data.DataReader.GetOrdinal("code_modele")).ToUpper(), FormatString.SansChaineVide(data.DataReader.GetString(data.DataReader.GetOrdinal("niv1")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv2")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv3")), data.DataReader.GetString(data.DataReader.GetOrdinal("niv4")))));
                        });
                    }

                    ULog.Info(LoadResources.LoadPack.Translate("Mise à jour terminée"));
                    return SUlogInfo.GetUlogInfo(ULog);


                }
                catch (Exception e)
                {
                    // A cancellation is remembered so the finally block can throw it again after
                    // the error log is written.
                    if (e is CancelException)
                    {
                        Abort = true;
                    }

                    // Logs every exception in the inner chain as HTML, with line breaks turned
                    // into <br/>.
                    for (; e != null; e = e.InnerException)
                    {
                        ULog.Error(e.Message.Replace("\n", "<br/>") + "<br/><br/><i>" + e.Source.Replace("\n", "<br/>") + e.StackTrace.Replace("\n", "<br/>") + "</i>");
                    }

                    return SUlogInfo.GetUlogInfo(ULog);
                }
                finally 
                {
                    // On cancellation a new CancelException replaces the return value, so the
                    // caller receives the cancellation and not the log.
                    if (Abort)
                        throw new TemplateObjet.CancelException(false);
                }
            }
        }

        /// <summary>
        /// New scans (no Id) are inserted or merged on (no_barreent, code) with qte added, so
        /// scanning the same code twice sums the quantities. Rows with an Id are updated in place
        /// with qte set to the given value.
        /// </summary>
        private static Instruction instructionsBarre(long? noBarreEnt, BarreCode bc)
        {
            if (bc.Id == null)
            {
                return new InstInsertToUpdateMagic("barrecode", new[] { "no_barreent", "code" }, new Field("no_barreent", noBarreEnt.Value), new Field("code", bc.Code), new UField("qte", bc.Qte, "+"), new Field("date_modif", StringSQL.FormatSQLDateTime(bc.DateModif)), new Field("codeid", bc.CodeId), new Field("pa", bc.pa), new Field("pv", bc.pv));
            }
            else
                return new InsUpdateMagic("barrecode", new[] { new Field("no_barreent", noBarreEnt.Value), new Field("code", bc.Code), new Field("qte", bc.Qte), new Field("date_modif", StringSQL.FormatSQLDateTime(bc.DateModif)), new Field("codeid", bc.CodeId), new Field("pa", bc.pa), new Field("pv", bc.pv) }, bc.Id.Value);
        }

        /// <summary>
        /// Sends one scan for this entry in the current replicated transaction; the entry must
        /// already have a number.
        /// </summary>
        public void AddBarre(ContexteMetier ContexteMetier, BarreCode bc)
        {
            ContexteMetier.SendToReplicateur(instructionsBarre(NoBarreEnt,bc), RepPriorities.TransactionCur, JobTypes.Procedure);
        }

        /// <summary>
        /// Sets the quantity of one size in an entry: the first matching code of the entry, by
        /// type, gets qte and the other codes of that size are reset to 0. When the entry has no
        /// code for the size, the first catalogue code is added with qte. Non-numeric ids return
        /// without doing anything.
        /// </summary>
        public static void SetBarre(ContexteReplicateur ctx, IWebServiceSession session, string idParent, string noDispotaille, long qte)
        {
            if (idParent != null && noDispotaille != null)
            {
                long noBarreEntValue;
                long noDispotailleValue;
                if (!long.TryParse(idParent, out noBarreEntValue) || !long.TryParse(noDispotaille, out noDispotailleValue))
                    return;

                Instructions ins = new Instructions();

                int cpt = 0;

                // Example: an entry with two codes for the size and qte 4 ends with 4 on the first
                // code and 0 on the second, so the size totals 4.
                ctx.SQLReader(string.Format(@"SELECT code
FROM barrecode LEFT JOIN code USING(code) LEFT JOIN critcode USING(no_code) WHERE no_barreent = {0} and no_dispotaille = {1} and type < 3 ORDER BY type", noBarreEntValue, noDispotailleValue), delegate (SQLReaderResult data)
                {
                    string code = data.DataReader.GetString(0);
                    long _qte = 0;

                    if (cpt == 0)
                    {
                        _qte = qte;
                    }

                    ins.Add(new InstInsertToUpdateMagic("barrecode", new[] { "no_barreent", "code" }, new Field("no_barreent", idParent), new Field("code", code), new Field("qte", _qte)));

                    cpt++;
                });
                
                // No code of the size in the entry yet: one catalogue code is picked and inserted
                // with a generated codeid.
                if (ins.Count == 0)
                {
                    ctx.SQLReader(string.Format(@"SELECT code
FROM code LEFT JOIN critcode USING(no_code) WHERE no_dispotaille = {1} and type < 3 ORDER BY type LIMIT 1", noBarreEntValue, noDispotailleValue), delegate (SQLReaderResult data)
                    {
                        string code = data.DataReader.GetString(0);

                        ins.Add(new InstInsertToUpdateMagic("barrecode", new[] { "no_barreent", "code" }, new Field("no_barreent", idParent), new Field("code", code), new UField("qte", qte, "+"), new Field("date_modif", DateTime.Now), new Field("codeid", string.Format("{0}-1",(DateTime.Now).Ticks))));
                    });
                }

                // The instructions are sent even when both reads found nothing.
                ctx.SendToReplicateur(ins, RepPriorities.TransactionCur, JobTypes.Procedure,null,false);
            
            }
        }

        /// <summary>
        /// Replicator-side variant; a scan without a parent id is ignored.
        /// </summary>
        public static void AddBarre(ContexteReplicateur ctx, IWebServiceSession session, BarreCode bc)
        {
            if (bc.IdParent != null)
            {
                ctx.SendToReplicateur(instructionsBarre(bc.IdParent,bc), RepPriorities.TransactionCur, JobTypes.Procedure);
            }
        }

        /// <summary>
        /// Every scan uses the batch's IdParent; without one, nothing is added, and the empty set
        /// is still sent.
        /// </summary>
        public static void AddBarres(ContexteReplicateur ctx, IWebServiceSession session, BarreCodes bcs)
        {
            Instructions ins = new Instructions();

            foreach (var bc in bcs.Datas)
            {
                if (bcs.IdParent != null)
                {
                    ins.Add(instructionsBarre(bcs.IdParent,bc));
                }
            }

            ctx.SendToReplicateur(ins, RepPriorities.TransactionCur, JobTypes.Procedure,null,false);
        }

        /// <summary>
        /// Met à jour le document barre
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="session"></param>
        /// <param name="NoBarreEnt">Numéro de saisie</param>
        /// <param name="options"></param>
        public static Uri MajApi(ContexteReplicateur ctx, IWebServiceSession session, long NoBarreEnt, string options = "")
        {
            // The session value under "barreentmaj:<number>" marks a running update: a second call
            // while it is set returns null at once. The marker is set to an empty string here and
            // cleared by Maj, or here if loading fails.
            string sessionID = GetSession(NoBarreEnt);

            lock (mutex)
            {
                if (session.GetData<object>(sessionID, null) != null)
                {
                    return null;
                }
                else
                {
                    session.SetData<object>(sessionID, "");
                }
            }

            try
            {
                // The entry is reloaded from the database, so the update works on the stored state
                // and not on a caller's unsaved object.
                MetierBarre metiercompte = MetierBarre.LoadFromBarreEnt(ctx, NoBarreEnt);

                return metiercompte.Maj(ctx, session, sessionID, options);
            }
            catch
            {
                session.SetData<object>(sessionID, null);
                throw;
            }
        }

        /// <summary>
        /// Example: entry 42 gives "barreentmaj:42".
        /// </summary>
        public static string GetSession(long NoBarreEnt)
        {
            return String.Format("barreentmaj:{0}", NoBarreEnt);
        }

        /// <summary>
        /// Transfers and control entries are handled by MetierMvt, which fills the log through the
        /// ref parameter. Remainders are on unless the options contain reliquat:false.
        /// </summary>
        private ULogInfo MAJBarreTra(ContexteMetier ctx, IWebServiceSession session, string sessionID, string options)
        {
            bool reliquat = true;

            var opt = GetOptions(options);

            if (opt.ContainsKey("reliquat"))
                reliquat = !(opt["reliquat"] == "false");

            logger.ULog ULog = null;
            MetierMvt.MiseTransfertBarreEnt(ctx, this, reliquat, ref ULog);

            return new ULogInfo(ULog);
        }

        /// <summary>
        /// AutoSql shape for listing and reading entries; the store names are not columns and are
        /// filled in by NameMagasin after the query.
        /// </summary>
        [Description("Entête de saisie par codes-barres")]
        public class BarreEnt : IAutoSql
        {
            [Description("Identiffiant")]
            [AutoSqlAttribute("{barreent}.no_barreent", PK = true)]
            public long? Id;

            [Description("Libellé de la saisie")]
            [AutoSqlAttribute("{barreent}.libelle")]
            public string Libelle;

            [Description("Date de modification")]
            [AutoSqlAttribute("{barreent}.date_modif")]
            public DateTime DateModification;
            
            [Description("Nom du magasin, si disponible")]
            public string Magasin;

            [Description("Numéro du magasin, si disponible")]
            [AutoSqlAttribute("{barreent}.no_magasin")]
            public long? NoMagasin;

            [Description("Code du magasin, si disponible")]
            [AutoSqlAttribute("{magasin}.code_magasin")]
            public int? CodeMagasin;

            [Description("Nom du magasin, si disponible")]
            public string MagasinLien;

            [Description("Numéro du magasin, si disponible")]
            [AutoSqlAttribute("{barreent}.no_magasinlien")]
            public long? NoMagasinLien;

            [Description("Type Ent")]
            [AutoSqlAttribute("{barreent}.typeent")]
            public TypeBarres TypeEnt;

            /// <summary>
            /// Not mapped to a column, so Load never fills it.
            /// </summary>
            [Description("Numéro de tâche, seulement en création")]
            public long? NoTask;

            [Description("Nom de l'inventaire, si disponible")]
            [AutoSqlAttribute("{invent}.libelle")]
            public string Inventaire;
            
            [Description("Numéro de l'inventaire, si disponible")]
            [AutoSqlAttribute("{barreent}.no_invent")]
            public long? NoInvenaire;

            /// <summary>
            /// Cache for LienBons, built from _lienBons on first read.
            /// </summary>
            private List<BonLien> _LienBons;

            /// <summary>
            /// Number and display label of one linked order or store movement.
            /// </summary>
            public class BonLien
            {
                [Description("Numéro du bon")]
                public long No;

                [Description("Libellé du bon")]
                public string Libelle;
                public BonLien(){}

                public BonLien(long no, string libelle)
                {
                    this.No = no;
                    this.Libelle = libelle;
                }
            }

            /// <summary>
            /// Two-column text array of [number, label]: store-movement links for types 2 and 3,
            /// then order links for type 1, concatenated. It is hidden from JSON and exposed
            /// through LienBons.
            /// </summary>
            [JsonIgnore]
            [Description("Lien vers les bons, si disponible")]
            [AutoSqlAttribute(@"array_cat((SELECT 
	            array_agg(ARRAY[bl.no_mvtmagasin::text, NULLIF(FORMAT('%s-%s %s, %s', mm.code_ent & 16383,  to_char(mm.code_ent >> 14, 'FM000000MI'), UPPER(cmm.libelle), FormatMagasin(m.code_magasin, m.nom, m.ville, m.t_nomsociete)),'- ')])
	            FROM barrelien as bl LEFT JOIN barreent as b USING(no_barreent)
	            LEFT JOIN mvtmagasin as mm USING(no_mvtmagasin)
                LEFT JOIN magasin as m ON(m.no_magasin = mm.no_magasinlien)
	            LEFT JOIN collection as cmm ON(cmm.no_collection = mm.no_collection)
	            WHERE bl.no_barreent = {barreent}.no_barreent AND bl.no_mvtmagasin is not null  and (b.typeent = 2 or b.typeent = 3)
	            GROUP BY bl.no_barreent),
	            (SELECT 
	            array_agg(ARRAY[bl.no_entcde::text, NULLIF(FORMAT('%s-%s %s, %s', ec.code_ent & 16383,  to_char(ec.code_ent >> 14, 'FM000000MI'), UPPER(cec.libelle), fo.nom),'- ')])	
	            FROM barrelien as bl LEFT JOIN barreent as b USING(no_barreent)
	            LEFT JOIN entcde as ec USING(no_entcde)
                LEFT JOIN fournisseur as fo USING(no_fournisseur)
	            LEFT JOIN collection as cec ON(cec.no_collection = ec.no_collection)
	            WHERE bl.no_barreent = {barreent}.no_barreent AND  bl.no_entcde is not null and b.typeent = 1
	            GROUP BY bl.no_barreent)
	            )")]
            public string[,] _lienBons;

            [Description("Lien vers les bons, si disponible")]
            public List<BonLien> LienBons
            {
                get {
                    if (_LienBons == null && _lienBons != null)
                    {
                        _LienBons = new List<BonLien>();
                        // Length counts every cell, so halving gives the row count for the two
                        // columns. Example: 3 links give Length 6 and 3 rows.
                        for (int i =0; i < _lienBons.Length / 2; i++)
                        {
                            _LienBons.Add(new BonLien(Convert.ToInt64(_lienBons[i, 0]), _lienBons[i, 1]));
                        }
                    }
                    return _LienBons;
                }
                set {
                    _LienBons = value; 
                }
            }

            /// <summary>
            /// Builds the filter from the optional type, a case-insensitive substring search on the
            /// label with quotes doubled, and the store code; without filters the condition string
            /// is empty.
            /// </summary>
            public static PagedResult<BarreEnt> Load(ContexteMetier ctx, TypeBarres? typeBarres, string Recherche, int? CodeMagasin = null, PagerConfig pager = null)
            {
                List<string> L = new List<string>();

                if (typeBarres != null)
                {
                    L.Add(string.Format(@"@@TypeEnt = '{0}'", (int)typeBarres.Value));
                }

                if (Recherche != null && Recherche != "")
                {
                    L.Add(string.Format(@"@@Libelle ilike '%{0}%'", Recherche.Replace("'", "''")));
                }

                if (CodeMagasin != null)
                {
                    L.Add(string.Format(@"@@CodeMagasin = '{0}'", CodeMagasin.Value));
                }

                // Joins store and inventory so CodeMagasin and the inventory label can be mapped.
                AutoSqlQuery<BarreEnt> query = new AutoSqlQuery<BarreEnt>("barreent as f LEFT JOIN magasin as m USING(no_magasin) LEFT JOIN invent as i USING(no_invent)", String.Join(" AND ", L));

                var res = PagedQuery<BarreEnt>.Run(ctx, query, pager);

                // Each returned entry gets its store names resolved from the system cache.
                if (res.Items != null)
                foreach (BarreEnt item in res.Items)
                {
                        NameMagasin(ctx, item);
                }

                return res;
            }

            /// <summary>
            /// Reads one entry by id, with the linked store joined as m1; returns null when nothing
            /// matches.
            /// </summary>
            public static BarreEnt Load(ContexteMetier ctx, string Id)
            {
                List<string> L = new List<string>();

                L.Add(string.Format(@"@@Id = '{0}'", (Id ?? "").Replace("'", "''")));

                AutoSqlQuery<BarreEnt> query = new AutoSqlQuery<BarreEnt>("barreent as f LEFT JOIN magasin as m USING(no_magasin) LEFT JOIN invent as i USING(no_invent) LEFT JOIN magasin as m1 on(f.no_magasinlien = m1.no_magasin)", String.Join(" AND ",L));

                var res = PagedQuery<BarreEnt>.Run(ctx,query, null);

                if (res.Items != null && res.Items.Count > 0)
                {
                    return NameMagasin(ctx, res.Items[0]);
                }
                return null;
            }

            /// <summary>
            /// Looks the stores up in the system cache; a number the cache does not know becomes
            /// "Magasin inconnu".
            /// </summary>
            private static BarreEnt NameMagasin(ContexteMetier ctx, BarreEnt item)
            {
                Magasin current = ctx.UserParams.SystemCache.Magasins.GetByNo(item.NoMagasin, false);
                if(current != null)
                    item.Magasin = ProcedureFormatage.PMagasin(ctx.UserParams, null, current.OrdreMagasin, current.Code, current.Nom, current.Ville, current.NomSociete);
                else
                    item.Magasin = "Magasin inconnu";

                if (item.NoMagasinLien != null)
                {
                    current = ctx.UserParams.SystemCache.Magasins.GetByNo(item.NoMagasinLien, false);
                    if(current != null)
                        item.MagasinLien = ProcedureFormatage.PMagasin(ctx.UserParams, null, current.OrdreMagasin, current.Code, current.Nom, current.Ville, current.NomSociete);
                    else
                        item.MagasinLien = "Magasin inconnu";
                }

                return item;
            }
        }

        /// <summary>
        /// Batch payload for AddBarres: every code goes to the entry in IdParent.
        /// </summary>
        [Description("Object d'inserion de code-barres")]
        public class BarreCodes
        {
            [Description("Identiffiant parent")]
            public long? IdParent;

            [Description("Liste de code-barres")]
            public BarreCode[] Datas;
        }

        /// <summary>
        /// One scanned line as stored in barrecode, plus whether the code is known in the catalogue
        /// and the entry's total quantity.
        /// </summary>
        [Description("ligne de code-barres")]
        public class BarreCode : IAutoSql
        {
            [Description("Identiffiant")]
            [AutoSqlAttribute("{barrecode}.no_barrecode")]
            public long? Id;

            [Description("Identiffiant parent")]
            [AutoSqlAttribute("{barrecode}.no_barreent")]
            public long? IdParent;

            [Description("Code barre")]
            [AutoSqlAttribute("{barrecode}.code")]
            public string Code;

            [Description("Quantité")]
            [AutoSqlAttribute("{barrecode}.qte")]
            public int Qte;

            [Description("Date de modification")]
            [AutoSqlAttribute("{barrecode}.date_modif")]
            public DateTime DateModif;

            [Description("Code d'identification")]
            [AutoSqlAttribute("{barrecode}.codeid")]
            public string CodeId;

            [Description("Prix d'achat")]
            [AutoSqlAttribute("{barrecode}.pa")]
            public decimal pa;

            [Description("Prix de vente")]
            [AutoSqlAttribute("{barrecode}.pv")]
            public decimal pv;

            /// <summary>
            /// True when the joined catalogue code exists, which lets clients flag unknown scans.
            /// </summary>
            [Description("Le code-barre est dans la base")]
            [AutoSqlAttribute("c.no_code is not null")]
            public decimal IsExist;

            [Description("Total Quantité")]
            [AutoSqlAttribute("{barreent}.t_qte")]
            public int TotalQte;

            /// <summary>
            /// Pages the codes of an entry, optionally filtered by a substring of the code. The
            /// joined catalogue code supplies IsExist.
            /// </summary>
            public static PagedResult<BarreCode> Load(ContexteMetier ctx, long idParent, string Recherche, PagerConfig pager = null)
            {
                List<string> L = new List<string>();

                // A page size of 1 also returns zero-quantity rows; otherwise only rows with a
                // non-zero quantity are listed.
                if (pager != null && pager.Nb == 1)
                {
                    L.Add(string.Format(@"@@IdParent = '{0}'", idParent));
                }
                else
                {
                    L.Add(string.Format(@"@@IdParent = '{0}' and @@Qte != 0", idParent));
                }

                if (Recherche != null && Recherche != "")
                {
                    L.Add(string.Format(@"@@Code ilike '%{0}%'", Recherche.Replace("'", "''")));
                }

                AutoSqlQuery<BarreCode> query = new AutoSqlQuery<BarreCode>(String.Format("barrecode as f LEFT JOIN barreent as b USING(no_barreent) LEFT JOIN code as c ON((c.code = f.code and c.type < 3) {0})", ctx.UserParams.LocalComportement.ParamCodeBarres.PrologBase ? " or (c.code = calcodage(f.code) and c.type =   2)" : ""), String.Join(" AND ", L));

                if (pager == null)
                {
                    pager = new PagerConfig();
                }
                // The sort is always forced to "-CodeId,-Id", replacing any sort set on the
                // caller's pager object, which is changed in place.
                pager.Sort = "-CodeId,-Id";

                return PagedQuery<BarreCode>.Run(ctx, query, pager);
            }
        }
    }
    #endregion
}
