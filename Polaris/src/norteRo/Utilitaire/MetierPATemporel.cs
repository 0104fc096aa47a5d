/*
 * Replays every stock movement of the chosen articles, one article at a time and in value-date
 * order, to rebuild a running quantity and value. From those totals it works out the cost each
 * outflow, transfer and sale should carry and a new pamp, then queues the prices that differ as
 * replicated updates and logs them. Calcul drives repeated passes, and each ReCalCul overload
 * picks the articles and hands them to _ReCalCul. _ReCalCul streams one UNION query and keeps the
 * running state in locals captured by the reader callback. _DefMiseJour prices one line, outflows
 * larger than the stock on hand are parked and later priced by _TraiementDetEnplus, and
 * SendModification flushes one article and resets the shared totals before the next article
 * starts.
 */
using LoadResources;
using norteRo.Metier.Mouvement;
using ralrifen_Systeme.Parametre;
using RepCommon;
using RepCommon.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Text;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;

namespace norteRo.Utilitaire
{
    /// <summary>
    /// Has no fields of its own: every call passes the running totals and lists explicitly, so
    /// Calcul reuses one instance across all its passes.
    /// </summary>
    public class MetierPATemporel
    {
        /// <summary>
        /// One movement line waiting for a price change. OldPA is the price read from the database
        /// and NewPA the recomputed one. No is the row key in the table chosen by Type, and
        /// No_MvtDetC is the matching line on the linked store's side of a transfer, or 0.
        /// </summary>
        internal class Infos
        {
            /// <summary>
            /// The default of 1 is always overwritten by the constructor from coef_pa.
            /// </summary>
            public decimal CoefPa = 1;
            public decimal NewPA;
            public decimal OldPA;
            public long    No;
            public int      Type;
            public int      Qte;
            /// <summary>
            /// DateValeur is the date of the row that let this line be priced. DateValeurOrigine is
            /// the line's own date, which SendModification compares to the fiscal year date. The
            /// two differ only for lines parked in detenplus and priced later.
            /// </summary>
            public DateTime DateValeur          = DateTime.MinValue;
            public DateTime DateValeurOrigine   = DateTime.MinValue;
            public long     No_MvtDetC;
            public bool     IsFacturation;
            public decimal  coef_pa_taxe;
            public MetierMvt.SaisiePrix              Ps;
            public MetierMvt.PolitiquePrixCession    PolitiquePrixCession;
            public bool IsCloture;
            public MetierMvt.TypeUniversalMvt SousType;
            public decimal  Pcf;

            public Infos(decimal NewPA, decimal OldPA, long No, int Type, int Qte, long no_mvtdetc, bool isfacturation, bool isCloture , decimal coef_pa, MetierMvt.SaisiePrix ps, MetierMvt.PolitiquePrixCession politiqueprixcession, decimal pcf, DateTime dateValeur, DateTime dateValeurOrigine, MetierMvt.TypeUniversalMvt sousType, decimal coef_pa_taxe)
            {
                this.NewPA = NewPA;
                this.OldPA = OldPA;
                this.No = No;
                this.Type = Type;
                this.Qte = Qte;
                No_MvtDetC = no_mvtdetc;
                IsFacturation = isfacturation;
                this.IsCloture = isCloture;
                CoefPa = coef_pa;
                // A zero coefficient becomes 1, so the counterpart price NewPA * CoefPa *
                // coef_pa_taxe in SendModification is not wiped out, and the unchanged-price test
                // there sees no tax factor.
                this.coef_pa_taxe = (coef_pa_taxe == 0) ? 1 : coef_pa_taxe;
                Ps = ps;
                PolitiquePrixCession = politiqueprixcession;
                Pcf = pcf;
                DateValeur = dateValeur;
                DateValeurOrigine = dateValeurOrigine;
                SousType = sousType;
            }
        }

        /// <summary>
        /// Incremental entry point. It finds the articles that have detmvt, mvtdet or detvte lines
        /// modified since dateRef with a value date on or after the fiscal year date, then
        /// recalculates them. Returns the number of modifications queued, or 0 when IsTLR is false.
        /// </summary>
        public int ReCalCul(ContexteMetier ContexteMetier, ParametrePATemporel ParametrePATemporel, DateTime? dateRef = null, int boucle = 1)
        {
            int cptmodif = 0;
            if (!ContexteMetier.IsTLR)
                return 0;

            using (ContexteMetier.UseLog("PA-Temp", true))
            {
                ContexteMetier.Logs.DoStep($"Boucle : {boucle} ");
                // The fiscal year date both selects the articles and, in SendModification, limits
                // which lines may be changed.
                DateTime dateexercice = MetierParametre.DateExercice(ContexteMetier);
                List<long> noArticles = new List<long>();

                // A null argument, or a default DateTime that falls before 1980, means everything
                // modified since the fiscal year date.
                if (!dateRef.HasValue || dateRef.Value < new DateTime(1980, 1, 1))
                    dateRef = dateexercice;

                ContexteMetier.Logs.Info("Date de référence {0:d}", dateRef);
                ContexteMetier.Logs.Info("Date de fin d'exercice de reférence {0:d}", dateexercice);
                ContexteMetier.Logs.Info("Modifier les données antérieures à la date de fin d'exercice : {0}", ParametrePATemporel.modifFinExercice ? "oui" : "non");
                ContexteMetier.Logs.Info("Modifier les bons de transfert récepteur si c'est possible : {0}", ParametrePATemporel.reclaculTransfertFull ? "oui" : "non");

                // On parcours d'abbord les mouvments modifié pour avoir la liste des articles
                noArticles = ContexteMetier.SqlQueryListInt64($"SELECT no_article FROM detmvt WHERE t_lastmodif >= '{StringSQL.FormatSQLDate(dateRef.Value)}' and t_datevaleur is not null and t_datevaleur >= '{StringSQL.FormatSQLDate(dateexercice)}' and t_flag_type <= 127 UNION " +
                                                            $"SELECT no_article FROM mvtdet WHERE t_lastmodif >= '{StringSQL.FormatSQLDate(dateRef.Value)}' and t_datevaleur is not null and t_datevaleur >= '{StringSQL.FormatSQLDate(dateexercice)}' UNION " +
                                                            $"SELECT no_article FROM detvte WHERE t_lastmodif >= '{StringSQL.FormatSQLDate(dateRef.Value)}' and date_vte is not null and date_vte >= '{StringSQL.FormatSQLDate(dateexercice)}'");

                // Each article appears at most once because UNION removes duplicates across the
                // three line tables; in detmvt only lines with t_flag_type up to 127 are looked
                // at.
                cptmodif = _ReCalCul(ContexteMetier, ParametrePATemporel, noArticles, dateexercice, boucle);
            }
            return cptmodif;
        }

        /// <summary>
        /// Same work as the other overload, but for exactly the given articles with no date filter
        /// on the choice; all their movements are still replayed in full.
        /// </summary>
        public int ReCalCul(ContexteMetier ContexteMetier, ParametrePATemporel ParametrePATemporel, List<long> noArticles, int boucle = 1)
        {
            int cptmodif = 0;
            if (!ContexteMetier.IsTLR)
                return 0;

            using (ContexteMetier.UseLog("PA-Temp", true))
            {
                ContexteMetier.Logs.DoStep($"Boucle : {boucle} ");
                DateTime dateexercice = MetierParametre.DateExercice(ContexteMetier);

                ContexteMetier.Logs.Info("Liste d'articles");
                ContexteMetier.Logs.Info("Date de fin d'exercice de reférence {0:d}", dateexercice);
                ContexteMetier.Logs.Info("Modifier les données antérieures à la date de fin d'exercice : {0}", ParametrePATemporel.modifFinExercice ? "oui" : "non");
                ContexteMetier.Logs.Info("Modifier les bons de transfert récepteur si c'est possible : {0}", ParametrePATemporel.reclaculTransfertFull ? "oui" : "non");

                cptmodif = _ReCalCul(ContexteMetier, ParametrePATemporel, noArticles, dateexercice, boucle);
            }
            return cptmodif;
        }


        /// <summary>
        /// Builds one query that lists, for every given article, a starting row followed by all its
        /// active movements tagged with a numeric type. It streams that query once and turns each
        /// article's rows into price updates through SendModification. Returns the modification
        /// count summed over all articles; the fac, nonClotureTra and nonClotureRecep lists filled
        /// along the way are logged at the end.
        /// </summary>
        public int _ReCalCul(ContexteMetier ContexteMetier, ParametrePATemporel ParametrePATemporel, List<long> noArticles, DateTime dateexercice, int boucle = 1)
        {
            int cptmodif = 0;

            StringBuilder sBuilder = new StringBuilder();

            // The outer SELECT fixes the columns the reader reads by name. Every UNION ALL branch
            // must return these same columns in this order, using 0 or false where a column does
            // not apply.
            sBuilder.Append("SELECT type, no, paht, qte, datevaleur, keytlr, no_magasin, no_article, pamp, isfacture, iscloture, no_mvtdetc, coef_pa, manuel,  politiqueprixcession, pcf, soustype, paliv, coef_pa_taxe  FROM (");

            // Valeurs de départ des articles
            sBuilder.AppendFormat("SELECT -1 as type, 0 as no, d.pa as paht, d.stock as qte, '1900-01-01'::date as datevaleur, 0 as keytlr, d.no_magasin, d.no_article, d.pamp as pamp, false as isfacture, false as iscloture, 0 as no_mvtdetc , 0 as coef_pa, 0 as manuel, 0 as politiqueprixcession, pa_hc as pcf, 0 as soustype, 0 as paliv, 0 as coef_pa_taxe\r\nFROM article as d \r\nWHERE d.no_article IN({0})", StringSQL.GenerationIN(noArticles));
            // Type -1 row: the article's current pa, stock, pamp and pa_hc. It is dated 1900-01-01
            // so it sorts before every real movement of the same article.
            sBuilder.Append(" UNION ALL ");

            // Bons de réceptions d'articles modifiés
            sBuilder.AppendFormat("SELECT 0 as type, no_detmvt as no, d.pa as paht, d.qt_liv as qte, e.date_ent as datevaleur, e.keytlr as keytlr, e.no_magasin, d.no_article, 0 as pamp, false as isfacture, e.maj = 2 as iscloture, 0 as no_mvtdetc , 0 as coef_pa, 0 as manuel, 0 as politiqueprixcession, pa_hc as pcf, 0 as soustype, 0 as paliv, 0 as coef_pa_taxe\r\nFROM detmvt as d \r\nLEFT JOIN ligmvt AS l USING(no_ligmvt)\r\nLEFT JOIN entmvt As e USING(no_entmvt)\r\nWHERE d.t_flag_type <= 127 and d.t_maj = 2 and e.annulation = false and d.no_article IN({0})", StringSQL.GenerationIN(noArticles));
            // Type 0 row: active detmvt lines with t_flag_type up to 127 on headers that are not
            // cancelled; iscloture is true when the header maj is 2.
            sBuilder.Append(" UNION ALL ");

            // Dev stock
            sBuilder.AppendFormat("SELECT 1 as type, no_detmvt as no, d.pa as paht, d.qt_liv as qte, e.date_ent as datevaleur, e.keytlr as keytlr, e.no_magasin, d.no_article, 0 as pamp, false as isfacture, e.maj = 2 as iscloture, 0 as no_mvtdetc , 0 as coef_pa, 0 as manuel, 0 as politiqueprixcession, 0 as pcf, 0 as soustype, 0 as paliv, 0 as coef_pa_taxe  \r\nFROM detmvt as d \r\nLEFT JOIN ligmvt AS l USING(no_ligmvt)\r\nLEFT JOIN entmvt As e USING(no_entmvt)\r\nWHERE d.t_flag_type > 127 and d.t_flag_type < 256 and d.t_maj = 2 and e.annulation = false and NOT(t_flag_type >= 133 and t_flag_type <= 134) and d.no_article IN({0})", StringSQL.GenerationIN(noArticles));
            // Type 1 row: detmvt lines with t_flag_type 128 to 255, except 133 and 134, which form
            // type 2 below.
            sBuilder.Append(" UNION ALL ");

            // Dev casse, bris
            sBuilder.AppendFormat("SELECT 2 as type, no_detmvt as no, d.pa as paht, d.qt_liv as qte, e.date_ent as datevaleur, e.keytlr as keytlr, e.no_magasin, d.no_article, 0 as pamp, false as isfacture, e.maj = 2 as iscloture, 0 as no_mvtdetc , 0 as coef_pa, 0 as manuel, 0 as politiqueprixcession, 0 as pcf, 0 as soustype, 0 as paliv, 0 as coef_pa_taxe\r\nFROM detmvt as d \r\nLEFT JOIN ligmvt AS l USING(no_ligmvt)\r\nLEFT JOIN entmvt As e USING(no_entmvt)\r\nWHERE d.t_flag_type >= 133 and d.t_flag_type <= 134 and d.t_maj = 2 and e.annulation = false and d.no_article IN({0})", StringSQL.GenerationIN(noArticles));
            // Type 2 row: detmvt lines with t_flag_type 133 or 134; whether they are repriced
            // depends on recalculRF in the reader.
            sBuilder.Append(" UNION ALL ");

            // Détail mouvement de vente
            sBuilder.AppendFormat("SELECT 5 as type, no_detvte as no, pamp as paht, d.qt_vte as qte, e.date_vte as datevaleur, l.keytlr as keytlr, e.no_magasin, d.no_article, 0 as pamp, false as isfacture, false as iscloture, 0 as no_mvtdetc , 0 as coef_pa, 0 as manuel, 0 as politiqueprixcession, 0 as pcf, 0 as soustype, 0 as paliv, 0 as coef_pa_taxe\r\nFROM detvte as d \r\nLEFT JOIN ligvte AS l USING(no_ligvte)\r\nLEFT JOIN entvte As e USING(no_entvte) \r\nWHERE d.maj = 2 and d.no_article IN({0})", StringSQL.GenerationIN(noArticles));
            // Type 5 row: sale lines with maj 2. Their current pamp is read as paht and qt_vte as
            // the quantity, which the reader negates.
            sBuilder.Append(" UNION ALL ");

            // Dev faisant partie d'un mouvements entrée (tra, ret)
            // Les transferts à coef varies alors que les transferts à prix pf sont calculé comme l'origine.
            sBuilder.AppendFormat("SELECT 4 as type, d.no_mvtdet as no, d.paht as paht, d.qt_mvt * d.t_sens as qte, e.datevaleur as datevaleur, e.keytlr as keytlr, e.no_magasin, d.no_article, 0 as pamp, (SELECT count(*) FROM mvtmagasinfacture as mf LEFT JOIN facture as f USING(no_facture) WHERE mf.no_mvtmagasin = e.no_mvtmagasin and t_annulation = false) != 0 as isfacture, e.maj = 2 as iscloture, d2.no_mvtdet as no_mvtdetc, e.coef_pa as coef_pa, d.manuel, me.politiqueprixcession, 0 as pcf,  d.t_soustype as soustype, COALESCE((select SDIV(SUM(dl.qt_liv * dl.pa), SUM(dl.qt_liv)) from mvtcde as er LEFT JOIN entmvt as el on((el.no_entmvt = getentmvtclone(er.no_entmvt)) and el.annulation = false) LEFT JOIN ligmvt ON(ligmvt.no_entmvt = el.no_entmvt) LEFT JOIN detmvt as dl USING(no_ligmvt) WHERE dl.no_article = a.no_article and er.no_magasinrec = e.no_magasin and me.no_mvtent = er.no_mvtent), 0) as paliv, COALESCE(e.coef_pa_taxe, 1) as coef_pa_taxe\r\nFROM mvtdet as d \r\nLEFT JOIN article as a USING(no_article)\r\nLEFT JOIN mvtlig AS l USING(no_mvtlig)\r\nLEFT JOIN mvtmagasin As e USING(no_mvtmagasin) \r\nLEFT JOIN mvtent as me USING(no_mvtent)\r\nLEFT JOIN mvtmagasin as mm2 ON(mm2.no_mvtent = e.no_mvtent and mm2.no_magasin = e.no_magasinlien and mm2.no_magasinlien = e.no_magasin and (mm2.typeent = {2} or mm2.soustype = {4}))\r\nLEFT JOIN mvtlig as l2 ON(l2.no_mvtmagasin = mm2.no_mvtmagasin and l2.no_critmod = l.no_critmod)\r\nLEFT JOIN article as a2 ON(a2.no_libtaille = a.no_libtaille and a2.no_magasin = mm2.no_magasin and a2.no_critmod = l2.no_critmod)\r\nLEFT JOIN mvtdet as d2 ON(d2.no_mvtlig = l2.no_mvtlig and d2.no_article = a2.no_article)\r\nWHERE d.t_maj = 2 and e.annulation = false and (e.soustype & 65535) != 65535 and (d.t_typeent = {1} or d.t_soustype = {3}) and d.no_article IN({0})", StringSQL.GenerationIN(noArticles), (int)RepCommon.TypeMvt.TypeEntree_Transfert, (int)RepCommon.TypeMvt.TypeSortie_Transfert, (int)MetierMvt.TypeUniversalMvt.SortieRet, (int)MetierMvt.TypeUniversalMvt.EntreeRet);
            // Type 4 row: mvtdet lines whose t_typeent or t_soustype matches the entry-transfer or
            // return constants. qte is signed by t_sens, and isfacture is true when a
            // non-cancelled invoice is linked to the store movement. no_mvtdetc finds the same
            // article size on the linked store's movement through mm2, l2, a2 and d2. paliv is the
            // quantity-weighted average pa of the linked delivery, or 0. Headers whose soustype
            // has all low 16 bits set are excluded.
            sBuilder.Append(" UNION ALL ");

            // Type 3 row: mvtdet lines whose t_typeent is the transfer-exit constant; they only
            // feed the running totals at their stored price and are never rewritten.
            sBuilder.AppendFormat("SELECT 3 as type, no_mvtdet as no, d.paht as paht, d.qt_mvt * d.t_sens as qte, e.datevaleur as datevaleur, e.keytlr as keytlr, e.no_magasin, d.no_article, 0 as pamp, false as isfacture, e.maj = 2 as iscloture, 0 as no_mvtdetc , 0 as coef_pa, 0 as manuel , 0 as politiqueprixcession, 0 as pcf, 0 as soustype, 0 as paliv, 0 as coef_pa_taxe\r\nFROM mvtdet as d \r\nLEFT JOIN mvtlig AS l USING(no_mvtlig)\r\nLEFT JOIN mvtmagasin As e USING(no_mvtmagasin) \r\nWHERE d.t_maj = 2 and d.t_typeent = {1} and e.annulation = false and (e.soustype & 65535) != 65535 and d.no_article IN({0})", StringSQL.GenerationIN(noArticles), (int)RepCommon.TypeMvt.TypeSortie_Transfert);
            sBuilder.Append(" UNION ALL ");

            // Tous les mouvements de sorties non commandés (prix figés)
            sBuilder.AppendFormat("SELECT 6 as type, no_mvtdet as no, d.paht as paht, d.qt_mvt * d.t_sens as qte, e.datevaleur as datevaleur, e.keytlr as keytlr, e.no_magasin, d.no_article, 0 as pamp, (SELECT count(*) FROM mvtmagasinfacture as mf LEFT JOIN facture as f USING(no_facture) WHERE mf.no_mvtmagasin = e.no_mvtmagasin and t_annulation = false) != 0 as isfacture, e.maj = 2 as iscloture, 0 as no_mvtdetc, e.coef_pa as coef_pa, d.manuel, me.politiqueprixcession, 0 as pcf, 0 as soustype, 0 as paliv, COALESCE(e.coef_pa_taxe, 1) as coef_pa_taxe  \r\nFROM mvtdet as d \r\nLEFT JOIN mvtlig AS l USING(no_mvtlig)\r\nLEFT JOIN mvtmagasin As e USING(no_mvtmagasin) \r\nLEFT JOIN mvtent as me USING(no_mvtent)\r\nWHERE d.t_maj = 2 and e.annulation = false and (e.soustype & 65535) != 65535 and d.t_typeent = {1} and d.no_article IN({0})", StringSQL.GenerationIN(noArticles), (int)TypeRealMvt.VenteClient);

            // This ordering drives the whole replay. All rows of one article are contiguous and
            // the type -1 row comes first. On the same value date lower types come first, so
            // receipts (0) are counted before that day's outflows, and keytlr then no break any
            // remaining ties.
            sBuilder.Append(") as liste ORDER BY no_article, datevaleur, type, keytlr, no");

            // State shared by the callback, SendModification and the helpers for the article being
            // replayed. It covers the running quantity and value, the last non-zero receipt price
            // and the pamp and stock from the starting row. It also holds the lines already priced
            // (detmodif) and the lines parked because stock was short (detenplus).
            long? no_article    = null;
            long? no_magasin    = null;
            int qtetotal        = 0;
            decimal valeurtotal = 0;
            decimal dernierpa   = 0;
            decimal pampold     = 0;
            List<Infos> detmodif = new List<Infos>();
            List<Infos> detenplus = new List<Infos>();
            decimal pcf         = 0;
            int stock           = 0;
            List<long> fac      = new List<long>(); // Liste des bons facturés
            List<long> nonClotureTra    = new List<long>(); // Liste des transferts non clôturé
            List<long> nonClotureRecep  = new List<long>(); // Liste des réceptions non clôturé

            // cpt1 counts the articles started; p100 holds the last progress value logged, in
            // thousandths.
            long cpt1 = 0;
            decimal p100 = 0;
            // The main query is read on its own connection, while SendModification, called from
            // inside the callback, runs its queries and updates through ContexteMetier.
            using (var contexte = ContexteMetier.GetNewConnexion())
            {
                contexte.SQLReader(sBuilder.ToString(), (SQLReaderResult data) =>
                {
                    int qte = data.DataReader.GetInt32(data.DataReader.GetOrdinal("qte"));
                    int type = data.DataReader.GetInt32(data.DataReader.GetOrdinal("type"));
                    // Zero-quantity movements change neither totals nor prices, so they are
                    // dropped. The type -1 row is kept even with zero stock because it resets the
                    // last price, pamp and pcf for the article.
                    if (qte == 0 && type != -1)
                        return;
                    long _no_article = data.DataReader.GetInt64(data.DataReader.GetOrdinal("no_article"));
                    // A new article first flushes the previous one; on the very first row
                    // no_article is still null, so SendModification returns at once.
                    if (_no_article != no_article)
                    {
                        cpt1++;
                        // Progress in thousandths, logged only when it changes: 37 articles out of
                        // 200 give 37/200*1000 = 185, logged as 185/1000 = 0.185 with the percent
                        // format.
                        if (p100 != Math.Truncate((decimal)cpt1 / noArticles.Count * 1000))
                        {
                            p100 = Math.Truncate((decimal)cpt1 / noArticles.Count * 1000);
                            ContexteMetier.Logs.DoStep($"Boucle : {boucle} -> {p100 / 1000:p} ");
                        }

                        cptmodif += SendModification(ContexteMetier, no_article, no_magasin, detenplus, detmodif, ref qtetotal, ref valeurtotal, ref dernierpa, pampold, ParametrePATemporel, dateexercice, stock, fac, nonClotureTra, nonClotureRecep);
                        no_article = _no_article;
                        // no_magasin comes from the article's first row and later becomes the
                        // replication target of all of its updates.
                        no_magasin = data.DataReader.GetInt64(data.DataReader.GetOrdinal("no_magasin"));
                    }

                    decimal paht = data.DataReader.GetDecimal(data.DataReader.GetOrdinal("paht"));
                    long no = data.DataReader.GetInt64(data.DataReader.GetOrdinal("no"));

                    switch (type)
                    {
                        case 0: // Détail bons réceptions
                        case 3:
                            // Receipts and type 3 rows enter the totals at their stored price and
                            // are never repriced themselves.
                            qtetotal += qte;
                            valeurtotal += qte * paht;
                            // Type 2 also reaches this point through goto case 0 when recalculRF
                            // is off. It then only adds to the totals, without touching pcf, the
                            // last price or the parked lines.
                            if (type != 2)
                            {
                                bool cloture = data.DataReader.GetBoolean(data.DataReader.GetOrdinal("iscloture"));
                                DateTime dateReception = data.DataReader.GetDateTime(data.DataReader.GetOrdinal("datevaleur"));

                                // pcf is refreshed only from receipts and carries over to the
                                // later outflows of the same article.
                                if (type == 0)
                                    pcf = data.DataReader.GetDecimal(data.DataReader.GetOrdinal("pcf"));

                                // A zero-price receipt does not replace the last price, which is
                                // the fallback for lines priced on empty stock.
                                if (paht != 0)
                                    dernierpa = paht;

                                // Stock has just grown, so parked outflows get another chance to
                                // be priced, in their original order.
                                _TraiementDetEnplus(ContexteMetier, detenplus, detmodif, ref qtetotal, ref valeurtotal, ref dernierpa, 0, false, cloture, 1, MetierMvt.SaisiePrix.Auto, MetierMvt.PolitiquePrixCession.Aucune, pcf, dateReception, MetierMvt.TypeUniversalMvt.Aucun, 0, 0);
                            }
                            break;
                        case 1:
                        case 4:
                        case 6:
                            // Outflows, repriceable breakage, transfers and sales. _DefMiseJour
                            // prices the line when the running quantity covers it; otherwise it
                            // returns null and the line is parked in detenplus with NewPA 0.
                            decimal newpas = 0;
                            // no_mvtdetc is 0 for every type except 4, and also for type 4
                            // transfers that have no matching line.
                            long no_mvtdetc = data.DataReader.GetInt64(data.DataReader.GetOrdinal("no_mvtdetc"));
                            bool isfacturation = data.DataReader.GetBoolean(data.DataReader.GetOrdinal("isfacture"));
                            bool IsCloture = data.DataReader.GetBoolean(data.DataReader.GetOrdinal("iscloture"));
                            DateTime datevaleur = data.DataReader.GetDateTime(data.DataReader.GetOrdinal("datevaleur"));
                            MetierMvt.TypeUniversalMvt sousType = (MetierMvt.TypeUniversalMvt)data.DataReader.GetInt32(data.DataReader.GetOrdinal("soustype"));

                            decimal coef_pa = data.DataReader.GetDecimal(data.DataReader.GetOrdinal("coef_pa"));
                            decimal coef_pa_taxe = data.DataReader.GetDecimal(data.DataReader.GetOrdinal("coef_pa_taxe"));
                            MetierMvt.SaisiePrix ps = (MetierMvt.SaisiePrix)data.DataReader.GetInt32(data.DataReader.GetOrdinal("manuel"));
                            MetierMvt.PolitiquePrixCession PolitiquePrixCession = (MetierMvt.PolitiquePrixCession)data.DataReader.GetInt32(data.DataReader.GetOrdinal("politiqueprixcession"));
                            // paliv is non-zero only for type 4 rows with a linked delivery; in
                            // _DefMiseJour it replaces the running average whenever the stock is
                            // positive.
                            decimal paliv = data.DataReader.GetDecimal(data.DataReader.GetOrdinal("paliv"));
                            // An incoming line (qte above 0) that was priced has raised the stock,
                            // so parked lines are retried right after it, with this row's date and
                            // paliv.
                            if (_DefMiseJour(ContexteMetier, detmodif, qte, paht, no, type, ref qtetotal, ref valeurtotal, ref dernierpa, ref newpas, no_mvtdetc, isfacturation, IsCloture, coef_pa, ps, PolitiquePrixCession, pcf, datevaleur, datevaleur, sousType, paliv, coef_pa_taxe) == null)
                                detenplus.Add(new Infos(newpas, paht, no, type, qte, no_mvtdetc, isfacturation,IsCloture, coef_pa, ps, PolitiquePrixCession, pcf, datevaleur, datevaleur, sousType, coef_pa_taxe));
                            else if (qte > 0)
                                _TraiementDetEnplus(ContexteMetier, detenplus, detmodif, ref qtetotal, ref valeurtotal, ref dernierpa, no_mvtdetc, isfacturation, IsCloture, coef_pa, ps, PolitiquePrixCession, pcf, datevaleur, sousType, paliv, coef_pa_taxe);
                            break;
                        // Breakage is repriced like an outflow when recalculRF is set; otherwise
                        // it is counted at its stored price, like a receipt.
                        case 2: // Dev casse, bris
                            if (ParametrePATemporel.recalculRF)
                                goto case 1;
                            goto case 0;
                        // Sale quantities are stored as positive numbers; negating them turns the
                        // sale into an outflow for _DefMiseJour.
                        case 5: // Détail des mouvements de vente
                            qte = -qte;
                            goto case 1;
                        // The starting row seeds the last price, the stored pamp, pcf and stock.
                        // It does not seed qtetotal, so the replay starts from zero quantity.
                        case -1: // Valeur de départ
                            dernierpa = paht;
                            pampold = data.DataReader.GetDecimal(data.DataReader.GetOrdinal("pamp"));
                            pcf = data.DataReader.GetDecimal(data.DataReader.GetOrdinal("pcf"));
                            stock = qte;
                            break;
                    }
                });
            }

            // Flushes the last article, since no further article change triggers it.
            cptmodif += SendModification(ContexteMetier, no_article, no_magasin, detenplus, detmodif, ref qtetotal, ref valeurtotal, ref dernierpa, pampold, ParametrePATemporel, dateexercice, stock, fac, nonClotureTra, nonClotureRecep);

            // Traitement des bons facturés
            if (fac.Count > 0)
            {
                // Lines on invoiced movements were not rewritten; their movements are listed once
                // each, sorted by date, and the trailing ", " is cut before logging.
                string chaine = "Il n'est pas possible de changer les bons déjà facturés : ";
                ContexteMetier.SQLReader($@"SELECT distinct e.code_ent, col.libelle, e.soustype, e.datevaleur
FROM mvtdet as d
LEFT JOIN mvtlig as l USING(no_mvtlig)
LEFT JOIN mvtmagasin as e USING(no_mvtmagasin)
LEFT JOIN collection as col on(col.no_collection = e.no_collection)
WHERE d.no_mvtdet IN({StringSQL.GenerationIN(fac)})
ORDER BY e.datevaleur, e.code_ent
", (SQLReaderResult data) =>
                {
                    chaine += $"{ProcedureFormatage.PCode(null, null, data.DataReader.GetInt64(0))} {data.DataReader.GetString(1).ToUpper()} [{((MetierMvt.TypeUniversalMvt)data.DataReader.GetInt32(2))}], ";

                });
                ContexteMetier.Logs.Info(chaine.Substring(0, chaine.Length - 2));
            }

            // Traitement des transferts non clôturé
            if (nonClotureTra.Count > 0)
            {
                // Lists the transfer movements that were modified even though they are not yet
                // closed.
                string chaine = "Modification sur des transferts non clôturé : ";
                ContexteMetier.SQLReader($@"SELECT distinct e.code_ent, col.libelle, e.soustype, e.datevaleur
FROM mvtdet as d
LEFT JOIN mvtlig as l USING(no_mvtlig)
LEFT JOIN mvtmagasin as e USING(no_mvtmagasin)
LEFT JOIN collection as col on(col.no_collection = e.no_collection)
WHERE d.no_mvtdet IN({StringSQL.GenerationIN(nonClotureTra)})
ORDER BY e.datevaleur, e.code_ent
", (SQLReaderResult data) =>
                {
                    chaine += $"{ProcedureFormatage.PCode(null, null, data.DataReader.GetInt64(0))} {data.DataReader.GetString(1).ToUpper()} [{((MetierMvt.TypeUniversalMvt)data.DataReader.GetInt32(2))}], ";

                });
                ContexteMetier.Logs.Info(chaine.Substring(0, chaine.Length - 2));
            }

            // Traitement des réceptions non clôturé
            if (nonClotureRecep.Count > 0)
            {
                // Lists the receipts with updated lines whose header maj is not 2.
                string chaine = "Modification sur des bons de réception non clôturé : ";
                ContexteMetier.SQLReader($@"SELECT distinct e.code_ent, col.libelle, e.flag_type, e.date_ent
FROM detmvt as d
LEFT JOIN ligmvt as l USING(no_ligmvt)
LEFT JOIN entmvt as e USING(no_entmvt)
LEFT JOIN collection as col on(col.no_collection = e.no_collection)
WHERE d.no_detmvt IN({StringSQL.GenerationIN(nonClotureRecep)})
ORDER BY e.date_ent, e.code_ent
", (SQLReaderResult data) =>
                {
                    chaine += $"{ProcedureFormatage.PCode(null, null, data.DataReader.GetInt64(0))} {data.DataReader.GetString(1).ToUpper()} [{((TypeMvt)data.DataReader.GetInt32(2))}], ";

                });
                ContexteMetier.Logs.Info(chaine.Substring(0, chaine.Length - 2));
            }

            return cptmodif;
        }


        /// <summary>
        /// Applies one article's results. It gives any still-parked lines the last price and queues
        /// one update per changed line according to its Type, then logs them. It recomputes pamp
        /// from the final totals and updates the article when the value differs. Returns the number
        /// counted as modified. The ref totals and both lists are cleared on exit, except when
        /// no_article is null.
        /// </summary>
        private int SendModification(ContexteMetier ContexteMetier, long? no_article, long? no_magasin, List<Infos> detenplus, List<Infos> detmodif, ref int qtetotal, ref decimal valeurtotal, ref decimal dernierpa, decimal pampold, ParametrePATemporel ParametrePATemporel, DateTime dateexercice, int stock, List<long> fac, List<long> nonClotureTra, List<long> nonClotureRecep)
        {
            int cptmodif = 0;
            decimal pamp = pampold;

            if (no_article == null)
                return cptmodif;

            // Lines never covered by stock still have NewPA 0 from parking and get the last
            // receipt price instead.
            foreach (var i in detenplus)
            {
                if (i.NewPA <= 0)
                    i.NewPA = dernierpa;
            }
            // Parked lines follow the priced ones so that the same loop handles both.
            detmodif.AddRange(detenplus);

            var detmvtModifies = new List<long>();
            var detvteModifies = new List<long>();
            var battrans = new List<long>();

            if ((no_article != null) && detmodif.Count > 0)
            {
                Instructions inst = new Instructions();
                foreach (var d in detmodif)
                {
                    // Si on gère pas les modif antérieurs à l'exercice et que les detmodif sont antérieur à la date d'exercice
                    if (!ParametrePATemporel.modifFinExercice && d.DateValeurOrigine.Date <= dateexercice.Date)
                        continue;
                    // A line is skipped when its price is unchanged and its tax coefficient is 1.
                    // With another coefficient, a transfer counterpart can still need a new price.
                    if (d.NewPA == d.OldPA && (d.coef_pa_taxe == 1 || d.coef_pa_taxe == 0))
                        continue;

                    // Counts the line. The coefficient-transfer path adds a second count for the
                    // counterpart, and the invoiced path takes this one back.
                    cptmodif++;
                    switch (d.Type)
                    {
                        // Types 1 and 2 come from detmvt, so the new price goes into its pa
                        // column; lines on receipts that are not closed are also reported.
                        case 1: // Plus
                        case 2: // Plus
                            inst.Add(new InsUpdateMagic("detmvt", new Field("pa", d.NewPA), d.No));
                            detmvtModifies.Add(d.No);
                            if (!d.IsCloture)
                                nonClotureRecep.Add(d.No);
                            break;
                        // Sale lines store their cost in detvte.pamp.
                        case 5: // Moins
                            inst.Add(new InsUpdateMagic("detvte", new Field("pamp", d.NewPA), d.No));
                            detvteModifies.Add(d.No);
                            break;

                        case 4:
                        case 6:
                            // Full transfer mode also rewrites the linked side. Invoiced movements
                            // are left untouched and reported instead.
                            if (ParametrePATemporel.reclaculTransfertFull)
                            {
                                if (!d.IsFacturation)
                                {
                                    if (!d.IsCloture)
                                        nonClotureTra.Add(d.No);
                                    // Without the FixePc flag the transfer price follows a
                                    // coefficient, so the counterpart line is recalculated too; a
                                    // fixed-price line only gets its own paht.
                                    if ((d.Ps & MetierMvt.SaisiePrix.FixePc) != MetierMvt.SaisiePrix.FixePc) // Mouvement à coef
                                    {
                                        // A missing pcf falls back to the last receipt price.
                                        if (d.Pcf == 0)
                                            d.Pcf = dernierpa;
                                        cptmodif++;
                                        switch (d.SousType)
                                        {
                                            // An issued return only updates its own line.
                                            case MetierMvt.TypeUniversalMvt.EmissionRet: // Ret émis
                                                inst.Add(new InsUpdateMagic("mvtdet", new Field("pcf", d.Pcf), new Field("paht", d.NewPA), d.No));
                                                break;
                                            // A received return updates its own pcf and paht and
                                            // puts NewPA, with no coefficient, as pvht on the
                                            // counterpart line.
                                            case MetierMvt.TypeUniversalMvt.ReceptionRet: // Ret reçus
                                                inst.Add(new InsUpdateMagic("mvtdet", new Field("pcf", d.Pcf), new Field("paht", d.NewPA), d.No));
                                                inst.Add(new InsUpdateMagic("mvtdet", new Field("pvht", d.NewPA), d.No_MvtDetC));
                                                break;
                                            // Example with NewPA 10, CoefPa 1.5, coef_pa_taxe 1.2
                                            // and two decimals: this line gets paht 10 and pvht
                                            // 15.00, and the counterpart gets paht 18.00 and the
                                            // same pcf.
                                            default: // Transfert normaux
                                                inst.Add(new InsUpdateMagic("mvtdet", new Field("pcf", d.Pcf), new Field("paht", d.NewPA), new Field("pvht", Math.Round(d.NewPA * d.CoefPa, ContexteMetier.UserParams.LocalComportement.TailleDecimal)), d.No)); // Prix de vente
                                                inst.Add(new InsUpdateMagic("mvtdet", new Field("pcf", d.Pcf), new Field("paht", Math.Round(d.NewPA * d.CoefPa * d.coef_pa_taxe, ContexteMetier.UserParams.LocalComportement.TailleDecimal)), d.No_MvtDetC)); // Prix d'achat HT
                                                break;
                                        }
                                        // Counterpart lines join the log list alongside the line
                                        // itself.
                                        battrans.Add(d.No_MvtDetC);
                                    }
                                    else
                                        inst.Add(new InsUpdateMagic("mvtdet", new Field("paht", d.NewPA), d.No));

                                    battrans.Add(d.No);
                                }
                                else
                                {
                                    // Cancels the count taken above, since nothing is written for
                                    // an invoiced line.
                                    cptmodif--;
                                    fac.Add(d.No);
                                }
                            }
                            else
                            {
                                // Outside full mode only the line's own paht changes, whatever its
                                // price policy.
                                inst.Add(new InsUpdateMagic("mvtdet", new Field("paht", d.NewPA), d.No));
                                battrans.Add(d.No);
                            }
                            break;
                    }
                }

                // Replication and the detail logs happen only when at least one update was queued.
                if (inst.Count != 0)
                {
                    // All updates for the article go out in one batch addressed to the article's
                    // store.
                    ContexteMetier.SendToReplicateur(100, inst, RepPriorities.TLR, JobTypes.FullPrty, new string[] { no_magasin.ToString()});
                    if (detmvtModifies.Count > 0)
                    {
                        string chaine = "";
                        ContexteMetier.SQLReader($@"SELECT distinct code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, e.code_ent, col.libelle, ma.code_magasin, e.flag_type, e.date_ent
FROM modele as m 
LEFT JOIN critmod as c USING(no_modele)
LEFT JOIN niveau1 as n1 USING(no_niveau1)
LEFT JOIN niveau2 as n2 USING(no_niveau2)
LEFT JOIN niveau3 as n3 USING(no_niveau3)
LEFT JOIN niveau4 as n4 USING(no_niveau4)
LEFT JOIN article as a USING(no_critmod)
LEFT JOIN magasin as ma USING(no_magasin)
LEFT JOIN libtaille as lt USING(no_libtaille)
LEFT JOIN detmvt as d USING(no_article)
LEFT JOIN ligmvt as l USING(no_ligmvt)
LEFT JOIN entmvt as e USING(no_entmvt)
LEFT JOIN collection as col on(col.no_collection = e.no_collection)
WHERE d.no_detmvt IN({StringSQL.GenerationIN(detmvtModifies)})
ORDER BY e.date_ent, e.code_ent
", (SQLReaderResult data) =>
                        {
                            int cpt = 0;
                            if (chaine == "")
                            {
                                // The header text comes from the first row only: the model code,
                                // four level labels and the size label. cpt is then set to 6 so
                                // that every row, including the first, reads the movement columns.
                                chaine = $"{FormatString.SansChaineVide(new string[] { data.DataReader.GetString(cpt++).ToUpper(), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++) })}-{data.DataReader.GetString(cpt++).ToUpper()} : ";
                            }
                            cpt = 6;
                            var code = ProcedureFormatage.PCode(null, null, data.DataReader.GetInt64(cpt++));
                            string libelle = data.DataReader.GetString(cpt++).ToUpper();
                            int magasin = data.DataReader.GetInt32(cpt++);
                            TypeMvt typeMvt = (TypeMvt)data.DataReader.GetInt32(cpt++);
                            DateTime date = data.DataReader.GetDateTime(cpt++);
                            chaine += $"[{typeMvt}] {code} {libelle} {date:d} (mag : {magasin}), ";
                        });
                        ContexteMetier.Logs.Info(chaine.Substring(0, chaine.Length - 2));
                    }

                    if (battrans.Count > 0)
                    {
                        string chaine = "";
                        ContexteMetier.SQLReader($@"SELECT distinct code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, e.code_ent, col.libelle, ma.code_magasin, e.soustype, e.datevaleur, ml.code_magasin as maglien, e.typeent
FROM modele as m 
LEFT JOIN critmod as c USING(no_modele)
LEFT JOIN niveau1 as n1 USING(no_niveau1)
LEFT JOIN niveau2 as n2 USING(no_niveau2)
LEFT JOIN niveau3 as n3 USING(no_niveau3)
LEFT JOIN niveau4 as n4 USING(no_niveau4)
LEFT JOIN article as a USING(no_critmod)
LEFT JOIN magasin as ma USING(no_magasin)
LEFT JOIN libtaille as lt USING(no_libtaille)
LEFT JOIN mvtdet as d USING(no_article)
LEFT JOIN mvtlig as l USING(no_mvtlig)
LEFT JOIN mvtmagasin as e USING(no_mvtmagasin)
LEFT JOIN magasin as ml ON(ml.no_magasin = e.no_magasinlien)
LEFT JOIN collection as col on(col.no_collection = e.no_collection)
WHERE d.no_mvtdet IN({StringSQL.GenerationIN(battrans)})
ORDER BY e.datevaleur, e.code_ent
", (SQLReaderResult data) =>
                        {
                            int cpt = 0;
                            if (chaine == "")
                            {
                                chaine = $"{FormatString.SansChaineVide(new string[] { data.DataReader.GetString(cpt++).ToUpper(), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++) })}-{data.DataReader.GetString(cpt++).ToUpper()} : ";
                            }
                            cpt = 6;
                            string lien = "";
                            // maglien is null when the movement has no linked store. The arrow is
                            // "<-" when typeent is the transfer-exit constant and "->" otherwise.
                            if (!data.DataReader.IsDBNull(data.DataReader.GetOrdinal("maglien")))
                            {
                                if (data.DataReader.GetInt32(data.DataReader.GetOrdinal("typeent")) == (int)RepCommon.TypeMvt.TypeSortie_Transfert)
                                    lien = $" <- {data.DataReader.GetString(data.DataReader.GetOrdinal("maglien"))}";
                                else
                                    lien = $" -> {data.DataReader.GetString(data.DataReader.GetOrdinal("maglien"))}";
                            }
                            var code = ProcedureFormatage.PCode(null, null, data.DataReader.GetInt64(cpt++));
                            string libelle = data.DataReader.GetString(cpt++).ToUpper();
                            int magasin = data.DataReader.GetInt32(cpt++);
                            MetierMvt.TypeUniversalMvt sousType = (MetierMvt.TypeUniversalMvt)data.DataReader.GetInt32(cpt++);
                            DateTime date = data.DataReader.GetDateTime(cpt++);
                            chaine += $"{sousType} {code} {libelle} {date:d} (mag : {magasin}{lien}), ";
                        });
                        ContexteMetier.Logs.Info(chaine.Substring(0, chaine.Length - 2));
                    }

                    if (detvteModifies.Count > 0)
                    {
                        string chaine = "";
                        ContexteMetier.SQLReader($@"SELECT distinct code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, l.no_ligvte, e.date_vte, ma.code_magasin, e.caisse
FROM modele as m 
LEFT JOIN critmod as c USING(no_modele)
LEFT JOIN niveau1 as n1 USING(no_niveau1)
LEFT JOIN niveau2 as n2 USING(no_niveau2)
LEFT JOIN niveau3 as n3 USING(no_niveau3)
LEFT JOIN niveau4 as n4 USING(no_niveau4)
LEFT JOIN article as a USING(no_critmod)
LEFT JOIN magasin as ma USING(no_magasin)
LEFT JOIN libtaille as lt USING(no_libtaille)
LEFT JOIN detvte as d USING(no_article)
LEFT JOIN ligvte as l USING(no_ligvte)
LEFT JOIN entvte as e USING(no_entvte)
WHERE d.no_detvte IN({StringSQL.GenerationIN(detvteModifies)})
ORDER BY e.date_vte, e.caisse
", (SQLReaderResult data) =>
                        {
                            int cpt = 0;
                            if (chaine == "")
                            {
                                chaine = $"{FormatString.SansChaineVide(new string[] { data.DataReader.GetString(cpt++).ToUpper(), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++) })}-{data.DataReader.GetString(cpt++).ToUpper()} : ";
                            }
                            cpt = 6;
                            // Sale lines are identified by no_ligvte formatted with
                            // PFormatNF525DocumentTicket, plus the sale date, store and caisse.
                            chaine += $"[Vente] {ProcedureFormatage.PFormatNF525DocumentTicket(null, null, data.DataReader.GetInt64(cpt++))} {data.DataReader.GetDateTime(cpt++):d} (mag : {data.DataReader.GetInt32(cpt++)} caisse {data.DataReader.GetInt32(cpt++)}), ";
                        });
                        ContexteMetier.Logs.Info(chaine.Substring(0, chaine.Length - 2));
                    }
                }
            }

            // The new pamp comes from the end-of-replay totals, rounded to 4 places: 6 units worth
            // 61 give 10.1667. Without a positive quantity and value it falls back to the last
            // price.
            pamp = Math.Round(qtetotal > 0 && valeurtotal > 0 ? Math.Abs(valeurtotal / qtetotal) : dernierpa, 4);
            // The stored pamp is read again, so the comparison below uses the database value
            // rather than the pampold passed in.
            if (no_article != null)
                pampold = (decimal)ContexteMetier.SQLReader($"SELECT pamp FROM article WHERE no_article = {no_article}");

            if (no_article != null && pampold != pamp)
            {
                Fields fexist = new Fields();
                if (pampold != pamp)
                {
                    fexist.Add(new Field("pamp", pamp));
                    // Only the pamp field is sent for the article.
                    ContexteMetier.SendToReplicateur(new InsUpdateMagic("article", fexist.ToArray(), no_article.Value), RepPriorities.TLR, JobTypes.FullPrty);

                    string chaine = "";
                    ContexteMetier.SQLReader($@"SELECT distinct code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, code_magasin
FROM modele as m 
LEFT JOIN critmod as c USING(no_modele)
LEFT JOIN niveau1 as n1 USING(no_niveau1)
LEFT JOIN niveau2 as n2 USING(no_niveau2)
LEFT JOIN niveau3 as n3 USING(no_niveau3)
LEFT JOIN niveau4 as n4 USING(no_niveau4)
LEFT JOIN article as a USING(no_critmod)
LEFT JOIN magasin as ma USING(no_magasin)
LEFT JOIN libtaille as lt USING(no_libtaille)
WHERE a.no_article IN({no_article})
", (SQLReaderResult data) =>
                    {
                        int cpt = 0;
                        if (chaine == "")
                        {
                            chaine = $"{FormatString.SansChaineVide(new string[] { data.DataReader.GetString(cpt++).ToUpper(), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++), data.DataReader.GetString(cpt++) })}-{data.DataReader.GetString(cpt++).ToUpper()} : ";
                        }
                        cpt = 6;
                        chaine += $"PAMP Fixé à {pamp:0.0000} (mag : {data.DataReader.GetInt32(cpt++)}) à la place de {pampold:0.0000}";
                    });
                    ContexteMetier.Logs.Info(chaine);
                }
            }

            // On reset des variables
            qtetotal = 0;
            // Clearing these ref totals makes the next article start from zero, because they are
            // the caller's own locals.
            valeurtotal = 0;
            dernierpa = 0;
            detmodif.Clear();
            detenplus.Clear();

            return cptmodif;
        }

        /// <summary>
        /// Prices one movement line against the running totals if it can. An outflow is priced only
        /// when its size is no larger than the running quantity; an inflow is always priced. On
        /// success it updates the totals, adds a new Infos to detmodif and returns it. Otherwise it
        /// changes nothing and returns null.
        /// </summary>
        private Infos _DefMiseJour(ContexteMetier ContexteMetier, List<Infos> detmodif, int qte, decimal paht, long no, int type, ref int qtetotal, ref decimal valeurtotal, ref decimal dernierpa, ref decimal newpas, long  no_mvtdetc, bool isfacturation, bool isCloture, decimal coef_pa, MetierMvt.SaisiePrix ps, MetierMvt.PolitiquePrixCession politiqueprixcession, decimal pcf, DateTime datevaleur, DateTime dateValeurOrigin, MetierMvt.TypeUniversalMvt sousType, decimal paliv, decimal coef_pa_taxe)
        {
            if ((qte < 0 && Math.Abs(qte) <= qtetotal) || qte > 0)
            {
                // An inflow onto zero or negative stock takes the last receipt price and restarts
                // the value at zero. Any other priced line takes paliv when non-zero, else the
                // running average rounded to TailleDecimal places.
                if (qte > 0 && qtetotal <= 0)
                {
                    newpas = dernierpa;
                    valeurtotal = 0;
                }
                else if (paliv != 0)
                    newpas = paliv;
                else
                    newpas = Math.Abs(Math.Round(valeurtotal / qtetotal, ContexteMetier.UserParams.LocalComportement.TailleDecimal));
                // Example: 10 units worth 100 and an outflow of -4 give newpas 10, leaving 6 units
                // worth 60. The average never divides by zero, because an outflow passes only when
                // qtetotal is at least 1, and an inflow reaches it only when qtetotal is positive.
                qtetotal = qtetotal + qte;
                valeurtotal = valeurtotal + (newpas * qte);
                // Emptying the stock also clears the value, so the next inflow starts from zero
                // value.
                if (qtetotal == 0)
                    valeurtotal = 0;

                var i = new Infos(newpas, paht, no, type, qte, no_mvtdetc, isfacturation, isCloture, coef_pa, ps, politiqueprixcession, pcf, datevaleur, dateValeurOrigin, sousType, coef_pa_taxe);
                detmodif.Add(i);
                return i;
            }
            return null;
        }

        /// <summary>
        /// Retries parked lines in order against the current totals. It uses each parked line's own
        /// data but the current row's date and paliv. It stops at the first line that still does
        /// not fit, so later parked lines never jump ahead, and it removes the ones that were
        /// priced.
        /// </summary>
        private void _TraiementDetEnplus(ContexteMetier ContexteMetier, List<Infos> detenplus, List<Infos> detmodif, ref int qtetotal, ref decimal valeurtotal, ref decimal dernierpa, long no_mvtdetc, bool isfacturation, bool IsCloture, decimal coef_pa, MetierMvt.SaisiePrix ps, MetierMvt.PolitiquePrixCession politiqueprixcession, decimal pcf, DateTime dateValeur, MetierMvt.TypeUniversalMvt sousType, decimal paliv, decimal coef_pa_taxe)
        {
            if (detenplus.Count == 0)
                return;
            List<Infos> t = new List<Infos>();
            foreach (var i in detenplus)
            {
                decimal newpas = 0;
                if (_DefMiseJour(ContexteMetier, detmodif, i.Qte, i.OldPA, i.No, i.Type, ref qtetotal, ref valeurtotal, ref dernierpa, ref newpas, i.No_MvtDetC, i.IsFacturation, i.IsCloture, i.CoefPa, i.Ps, i.PolitiquePrixCession, i.Pcf, dateValeur, i.DateValeur, i.SousType, paliv, i.coef_pa_taxe) == null)
                {
                    break;
                }
                t.Add(i);
            }

            // Removal happens after the loop because detenplus is being enumerated above.
            foreach (var i in t)
                detenplus.Remove(i);
        }


        /// <summary>
        /// Runs recalculation passes until a pass changes nothing. dateref takes precedence over
        /// noArticles; with neither, cpt stays 0 and the loop ends at once. Only full transfer
        /// mode, where counterpart lines are rewritten, can run more than one pass.
        /// </summary>
        public static void Calcul(ContexteMetier ctx, ParametrePATemporel ParametrePATemporel, DateTime? dateref = null, List<long> noArticles = null)
        {
            MetierPATemporel metierPATemporel = new MetierPATemporel();
            int cptold = 0;
            int cpt = 0;
            int rebouclage = 0;
            int cptboucle = 0;

            do
            {
                ctx.Logs.Info(LoadPack.StringFormat("Boucle {0}", ++cptboucle));

                if (dateref.HasValue)
                    cpt = metierPATemporel.ReCalCul(ctx, ParametrePATemporel, dateref, cptboucle);
                else if (noArticles != null)
                    cpt = metierPATemporel.ReCalCul(ctx, ParametrePATemporel, noArticles, cptboucle);
                if (cpt == 0) 
                    break;
                // Exit penalty: a pass that does not lower the count adds 3, and a lower count
                // takes 1 off. The first pass always adds 3 because cptold starts at 0. Five equal
                // counts give 3, 6, 9, 12, 15 and stop; counts 12, 8, 5 give 3, 2, 1.
                if (cptold <= cpt)
                    rebouclage += 3;
                else if (rebouclage > 0)
                    rebouclage--;

                ctx.Logs.Info(LoadPack.StringFormat("{0} modification(s) effectuée(s) (Pénalité de sortie {1})", cpt, rebouclage));
                cptold = cpt;

                // Reaching 15 means the count has not been falling, so the loop stops with a
                // warning instead of running on.
                if (rebouclage >= 15)
                {
                    ctx.Logs.Warning(LoadPack.StringFormat("Bouclage infini détecté"));
                    break;
                }
            } while (ParametrePATemporel.reclaculTransfertFull);

            ctx.Logs.Info(LoadPack.StringFormat("Traitement des calculs du PA terminé"));
        }
    }
}
