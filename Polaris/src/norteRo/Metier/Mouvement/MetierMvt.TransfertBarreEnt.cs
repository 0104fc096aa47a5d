/*
 * Turns one barcode entry batch into stock transfer movements, or into a control and update of the
 * transfer documents linked to it. MiseTransfertBarreEnt picks the movement kind from the batch
 * type. It then calls CalculInfoTraBarreEnt, which reads the pending barcode rows and groups them
 * by model, sender shop and receiver shop. Those rows are folded into per-size transfer lines.
 * When the per-depot option gives a depot that is neither shop, a line is split into two legs
 * through that depot. Control kinds first pass ControlEntBarreEnt, which checks that the linked
 * documents agree, and all writes run in one transaction whose closing event writes the journal.
 */
using LoadResources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TemplateObjet;
using RepCommon;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using RepMetier.Tarif.Remise;
using LViewBaseContext;
using MView = RepMetier.Mview;
using norteRo.CommonMeth;
using logger;
using RepClient;
using RepGestionBase.Replication;
using static RepMetier.CMetier;

namespace norteRo.Metier.Mouvement
{
    public partial class MetierMvt
    {
        /// <summary>
        /// Builds the transfer lines for one barcode batch and hands them to the import routines.
        /// ULog is ref so that a log opened here goes back to the caller. When the caller already
        /// passes a log, no new log scope is opened and no final 'done' message is written.
        /// Reliquat is only forwarded to the control-side imports.
        /// </summary>
        internal static void MiseTransfertBarreEnt(ContexteMetier ContexteMetier, norteRo.Metier.Mouvement.Barre.MetierBarre MetierBarre, bool Reliquat, ref ULog ULog)
        {
            // Values compared with MetierBarre.CoefPa: 1 marks a normal emission and -1 a reversed
            // one.
            int POSITIF = 1;
            int NEGATIF = -1;
            // Collection number stamped on every LigneTra built below.
            long? NoAutoCollection = norteRo.Metier.BaseSetup.MetierCollection.AutoCollection(ContexteMetier);

            TypeUniversalMvt typeuniversalmvt = TypeUniversalMvt.Aucun;
            // Only transfer batches and transfer-control batches are handled; any other batch type
            // leaves without reading or logging anything.
            switch (MetierBarre.TypeEnt)
            {
                //controle ou emission de transfert
                case norteRo.Metier.Mouvement.Barre.MetierBarre.TypeBarres.Transfert:
                    // Any link to other documents wins over the coefficient; without links, the
                    // sign of CoefPa picks a normal or a reversed emission.
                    if (MetierBarre.LienCount > 0) //c'est un transfert à partir d'une entrée de stock transfert avant reception d'un autre transfert
                    {
                        typeuniversalmvt = TypeUniversalMvt.ControleTraCI; //on ne fait que CONTROLER et PAS LIVRER
                    }
                    else if (MetierBarre.CoefPa == POSITIF)
                    {
                        typeuniversalmvt = TypeUniversalMvt.EmissionTra;  //emission transfert
                    }
                    else
                    {
                        typeuniversalmvt = TypeUniversalMvt.EmissionVteTra;  //emission transfert venatif
                    }
                    break;
                //controle du transfert avant contrôle d'une entrée de stock
                case norteRo.Metier.Mouvement.Barre.MetierBarre.TypeBarres.ControlTrav:
                    typeuniversalmvt = TypeUniversalMvt.ControleTra;   //contrôle
                    break;
                //non concerné
                default:
                    return;
            }

            //création d'un dico de tracodes
            Dictionary<string, Dictionary<int, List<InfoTra>>> DicTra = new Dictionary<string, Dictionary<int, List<InfoTra>>>();
            // Maps unmatched barcode text to the total quantity asked for it. It is filled by
            // CalculInfoTraBarreEnt together with DicTra, which is keyed 'critmod-sender-receiver'
            // and then by size order.
            Dictionary<string, int> DicCodeErreur = new Dictionary<string, int>();
            //comptage des mouvements
            int Cpt = 0;
            //comptage des bons
            int Cpt2 = 0;
            //récupère des lignes de tracodes concernées par l'entrée
            CalculInfoTraBarreEnt(ContexteMetier, DicTra, DicCodeErreur, ref Cpt, ref Cpt2, MetierBarre.NoBarreEnt.Value, typeuniversalmvt);

            //S'il n'y a pas de mouvements on s'arrete là
            if (Cpt == 0)
            {
                // With no pending rows at all, a log scope is opened just long enough to say there
                // is nothing to update, and it is disposed when the using block ends.
                using (ContexteMetier.UseLog("Transfert", true, true))
                {
                    ULog = ContexteMetier.Logs;
                    ULog.Info(LoadPack.Translate("Rien a mettre à jour"));
                }
                return;
            }

            // Set only when this method opens the log itself, so the finally block knows whether
            // to close it.
            ProgressTraitment.LogSwitch TraceMessage = null;
            try
            {
                //Affichage des messages
                if (ULog == null)
                {
                    // When the caller brings no log, this method opens its own 'Transfert' log and
                    // keeps the handle to close it later.
                    TraceMessage = ContexteMetier.UseLog("Transfert", true, true);
                    ULog = ContexteMetier.Logs;
                    ULog.Info(LoadPack.Translate("Mise à jour de transfert"));
                }
                ULog ulog = ULog;
                ulog.Info(LoadPack.StringFormat("Mise à jour de transfert :  {0}", MetierBarre.Libelle));

                //s'il y a des quantités sans ligne de code barres
                foreach (KeyValuePair<string, int> Key in DicCodeErreur)
                {
                    // Each unknown barcode is reported once with the quantity summed over all its
                    // rows; for example, rows of 3 and 2 for the same code give one warning for 5.
                    ulog.Warning(LoadPack.StringFormat("Quantité(s) demandé(s) {0} pour le code barres inconnu {1}", Key.Value, Key.Key));
                }

                //si elles sont toutes sans ligne on s'arrete là
                if (Cpt2 == 0)
                {
                    // Cpt2 counts only rows matched to a model, so if every row was unknown there
                    // is nothing to move; the finally block still closes the log.
                    return;
                }

                // Pending database updates collected here and passed to every import call, so
                // barcode updates and movement writes share one list.
                Instructions Instructions = new Instructions();

                // Three groups of transfer lines, all keyed like DicTra: T holds direct
                // sender-to-receiver lines, R the first leg from sender to depot, and RE the
                // second leg from depot to receiver.
                Dictionary<string, LigneTra> DicMouvT = new Dictionary<string, LigneTra>();
                Dictionary<string, LigneTra> DicMouvR = new Dictionary<string, LigneTra>();
                Dictionary<string, LigneTra> DicMouvRE = new Dictionary<string, LigneTra>();
                // Movements produced by the imports, later read by the journal handler attached to
                // the transaction.
                Dictionary<string, MetierMvt> DicMetierMvtFinal = new Dictionary<string, MetierMvt>();

                //Pour chaque tracode on cree une ligne de mouvement (mélange par le coefficient en cours
                Dictionary<string, long?> DicSocGrpt = new Dictionary<string, long?>();
                // DicSocGrpt caches, per 'sender-receiver' pair, the depot to route through, or
                // null when the pair moves directly. The loops walk every grouped row size by
                // size, and the size key is the order number as text.
                foreach (KeyValuePair<string, Dictionary<int, List<InfoTra>>> keyPair in DicTra)
                {
                    foreach (KeyValuePair<int, List<InfoTra>> Tra in keyPair.Value)
                    {
                        //on recupère les quantité de l'entrée par taille
                        string nolibtaille = Tra.Key.ToString();
                        foreach (InfoTra InfoTra in Tra.Value)
                        {
                            string clemagasin = $"{InfoTra.No_MagasinE}-{InfoTra.No_MagasinR}";
                            if (!DicSocGrpt.ContainsKey(clemagasin))
                            {
                                // The depot lookup runs once per shop pair and only when the
                                // per-depot option is on; without that option every pair maps to
                                // null and all lines go direct.
                                if (ContexteMetier.UserParams.LocalComportement.OptionsRRTParDepot)
                                {
                                    // Reads the sender shop's depot code. The first column
                                    // compares the sender's company with the receiver's, where the
                                    // receiver is used only if its depot code is not the sender's
                                    // number; otherwise the sender's own company is used, which
                                    // makes the comparison true. That column also requires the
                                    // sender's depot code to differ from the receiver.
                                    ContexteMetier.SQLReader($"SELECT (no_societe = COALESCE((SELECT no_societe FROM magasin WHERE no_magasin = {InfoTra.No_MagasinR} AND code_depot <> {InfoTra.No_MagasinE}), no_societe)) and code_depot <> {InfoTra.No_MagasinR}, code_depot FROM magasin WHERE no_magasin = {InfoTra.No_MagasinE}", delegate (SQLReaderResult data)
                                    {
                                        // The depot code is kept only when that test is false and
                                        // the code is not null. For example, shops of different
                                        // companies whose sender depot is 40 give 40, while
                                        // same-company shops give null.
                                        DicSocGrpt.Add(clemagasin, data.DataReader.GetBoolean(0) || data.DataReader.IsDBNull(1) ? (long?)null : data.DataReader.GetInt64(1));
                                    });
                                }
                                else
                                {
                                    DicSocGrpt.Add(clemagasin, null);
                                }
                            }

                            // Same key shape as DicTra, so all rows of one DicTra group land in
                            // one LigneTra per target dictionary.
                            string cle = $"{InfoTra.No_Critmod}-{InfoTra.No_MagasinE}-{InfoTra.No_MagasinR}";
                            // ControleTraCI and ControleTraRE always go direct; otherwise a line
                            // is split only when a depot exists that is neither the sender nor the
                            // receiver. With sender 10, receiver 20 and depot 40 the line becomes
                            // 10→40 and 40→20, while with depot 10 it stays 10→20.
                            if ((typeuniversalmvt == TypeUniversalMvt.ControleTraCI || typeuniversalmvt == TypeUniversalMvt.ControleTraRE) || !(DicSocGrpt[clemagasin].HasValue && InfoTra.No_MagasinE != DicSocGrpt[clemagasin].GetValueOrDefault() && InfoTra.No_MagasinR != DicSocGrpt[clemagasin].GetValueOrDefault()))
                            {
                                if (!DicMouvT.ContainsKey(cle))
                                {
                                    // Header of the direct line, created on first sight of the key
                                    // and dated with the batch modification date; its sign comes
                                    // from the row's own coef_pa.
                                    DicMouvT.Add(cle, new LigneTra()
                                    {
                                        No_MagasinE = InfoTra.No_MagasinE,
                                        No_MagasinR = InfoTra.No_MagasinR,
                                        No_CritMod = InfoTra.No_Critmod,
                                        DateTra = MetierBarre.DateModification,
                                        No_Collection = NoAutoCollection,
                                        Coef_Pa = InfoTra.Coef_Pa
                                    });
                                }
                                if (!DicMouvT[cle].Tailles.ContainsKey(nolibtaille))
                                {
                                    DicMouvT[cle].Tailles.Add(nolibtaille, new LigneTra.CTailles(InfoTra.Ordre)
                                    {
                                        Qte = 0,
                                        No_LibTaille = InfoTra.No_LibTaille
                                    });
                                }
                                // Quantities of every row with the same model, shops and size add
                                // into one size entry; for example, rows of 2 and 3 give 5.
                                DicMouvT[cle].Tailles[nolibtaille].Qte += InfoTra.Qte();
                            }
                            else
                            {
                                if (!DicMouvR.ContainsKey(cle))
                                {
                                    // The first leg goes from the sender to the depot, with its
                                    // coefficient fixed at 1 whatever the row's sign.
                                    DicMouvR.Add(cle, new LigneTra()
                                    {
                                        No_MagasinE = InfoTra.No_MagasinE,
                                        No_MagasinR = DicSocGrpt[clemagasin],
                                        No_CritMod = InfoTra.No_Critmod,
                                        DateTra = MetierBarre.DateModification,
                                        No_Collection = NoAutoCollection,
                                        Coef_Pa = 1M
                                    });
                                }
                                if (!DicMouvR[cle].Tailles.ContainsKey(nolibtaille))
                                {
                                    DicMouvR[cle].Tailles.Add(nolibtaille, new LigneTra.CTailles(InfoTra.Ordre)
                                    {
                                        Qte = 0,
                                        No_LibTaille = InfoTra.No_LibTaille
                                    });
                                }
                                DicMouvR[cle].Tailles[nolibtaille].Qte += InfoTra.Qte();

                                // The second leg goes from the depot to the original receiver and
                                // keeps the row's coefficient. It is created in the same pass as
                                // the first leg, so both legs share the key.
                                if (!DicMouvRE.ContainsKey(cle))
                                {
                                    DicMouvRE.Add(cle, new LigneTra()
                                    {
                                        No_MagasinE = DicSocGrpt[clemagasin],
                                        No_MagasinR = InfoTra.No_MagasinR,
                                        No_CritMod = InfoTra.No_Critmod,
                                        DateTra = MetierBarre.DateModification,
                                        No_Collection = NoAutoCollection,
                                        Coef_Pa = InfoTra.Coef_Pa
                                    });
                                    // Links the first leg to its second leg; this runs only when
                                    // the second leg is created, so each pair is linked once.
                                    DicMouvR[cle].LienLigneTra = DicMouvRE[cle];
                                }
                                if (!DicMouvRE[cle].Tailles.ContainsKey(nolibtaille))
                                {
                                    DicMouvRE[cle].Tailles.Add(nolibtaille, new LigneTra.CTailles(InfoTra.Ordre)
                                    {
                                        Qte = 0,
                                        No_LibTaille = InfoTra.No_LibTaille
                                    });
                                }
                                DicMouvRE[cle].Tailles[nolibtaille].Qte += InfoTra.Qte();
                            }
                            // Queues an update of this barcode row's qtemaj to Qte_d when its two
                            // quantities differ; the read query skips rows whose qte equals
                            // qtemaj.
                            if (InfoTra.Qte_d != InfoTra.Qte_m)
                            {
                                Instructions.Add(new InsUpdateMagic("barrecode", new Field("qtemaj", InfoTra.Qte_d), InfoTra.No_Tracode.ToString()));
                            }
                        }
                    }
                }

                // The error list, document ids and the two flags are filled during the imports.
                // The handler below captures these variables rather than their current values, so
                // the journal sees Cde and negatif as they are set later.
                Dictionary<string, MetierMvt.RefErreur> DicModeleErreur = new Dictionary<string, MetierMvt.RefErreur>();
                List<long> Mvtmagasins = new List<long>();
                bool Cde = false;
                bool negatif = false;
                // The journal is written when the transaction closes, from the movements gathered
                // in DicMetierMvtFinal and the batch's linked numbers.
                ContexteMetier.Transaction(true).EvCloture += (sender, e) => EcritureJournal(ContexteMetier, DicMetierMvtFinal, ulog, Mvtmagasins, negatif, Cde, DicModeleErreur, MetierBarre.GetLienNos());

                try
                {
                    // Control kinds pass only the direct lines of DicMouvT to the imports.
                    if (typeuniversalmvt == TypeUniversalMvt.ControleTraCI || typeuniversalmvt == TypeUniversalMvt.ControleTraRE || typeuniversalmvt == TypeUniversalMvt.ControleTra)
                    {
                        // -2 stays the value when no linked document is read.
                        int TypeEnt = -2;
                        int Maj = -2;

                        //test de l'association valide ou respect des types autorisés 
                        if (!ControlEntBarreEnt(ContexteMetier, MetierBarre, ulog, Mvtmagasins, ref TypeEnt, ref Maj))
                        {
                            return;
                        }

                        //selon le type Réception Stock / Reception Fournisseurs / Commande Interne

                        switch ((TypeRealMvt)TypeEnt)
                        {
                            // A supplier receipt is handled exactly like a stock receipt.
                            case TypeRealMvt.ReceptionFournisseur:
                                goto case TypeRealMvt.ReceptionStock;
                            case TypeRealMvt.CommandeInterne:
                                // Internal orders are updated from the direct lines with
                                // coefficient -1, and then both journal flags are set.
                                ImportationTransfertAJourCommande(ContexteMetier, DicMouvT, DicMetierMvtFinal, MetierBarre.Libelle, -1, Mvtmagasins, Reliquat, false, MetierBarre.DateModification, DicModeleErreur, Instructions, ulog);
                                Cde = true;
                                negatif = true;
                                break;
                            case TypeRealMvt.ReceptionStock:
                                // A stock receipt is updated only in the successful-control state;
                                // drafts, errors and any other state leave the documents
                                // untouched, but the flags are still set.
                                switch ((OpMaj)Maj)
                                {
                                    case OpMaj.BrouillonOuErreur:
                                        //rien
                                        break;
                                    case OpMaj.ControleReussi:
                                        ImportationTransfertAJourTransfert(ContexteMetier, DicMouvT, DicMetierMvtFinal, MetierBarre.Libelle, Mvtmagasins, Reliquat, MetierBarre.DateModification, DicModeleErreur, Instructions, ulog);
                                        break;
                                    default:
                                        //rien
                                        break;
                                }
                                Cde = false; negatif = true;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        bool Aucun = false;
                        // Aucun is true for a positive batch and is forwarded to the direct and
                        // first-leg imports; the second leg always passes false.
                        if (MetierBarre.CoefPa == POSITIF)
                        {
                            Aucun = true;
                        }
                        if (DicMouvT.Count > 0)
                        {
                            // Direct lines are imported with the batch kind and sign under the
                            // default entry policy.
                            ImportationTransfert(ContexteMetier, DicMouvT, DicMetierMvtFinal, MetierBarre.Libelle, MetierBarre.CoefPa.Value, typeuniversalmvt, MetierMvt.PolitiqueDeSaisie.Aucune, Instructions, ulog, true, Aucun);
                        }
                        if (DicMouvRE.Count > 0)
                        {
                            Dictionary<string, MetierMvt> TempFinal = new Dictionary<string, MetierMvt>();
                            // Second legs are imported as return emissions with sign 1 under the
                            // direct-transfer policy into a separate dictionary. They are then
                            // merged with a '-1' suffix so their keys cannot clash with direct
                            // movements of the same key.
                            ImportationTransfert(ContexteMetier, DicMouvRE, TempFinal, MetierBarre.Libelle, 1, TypeUniversalMvt.EmissionRet, MetierMvt.PolitiqueDeSaisie.TransfertDirect, Instructions, ulog, true, false);
                            foreach (var keypair in TempFinal)
                            {
                                DicMetierMvtFinal.Add(keypair.Key + "-1", keypair.Value);
                            }
                        }
                        if (DicMouvR.Count > 0)
                        {
                            // First legs are imported as reversed sale-transfer emissions, so a
                            // positive batch sign is flipped to -1. This changes CoefPa on the
                            // batch object itself. Their results are merged with a '-2' suffix.
                            if (MetierBarre.CoefPa == POSITIF)
                            {
                                MetierBarre.CoefPa = NEGATIF;
                            }
                            Dictionary<string, MetierMvt> TempFinal = new Dictionary<string, MetierMvt>();
                            ImportationTransfert(ContexteMetier, DicMouvR, TempFinal, MetierBarre.Libelle, MetierBarre.CoefPa.Value, TypeUniversalMvt.EmissionVteTra, MetierMvt.PolitiqueDeSaisie.Aucune, Instructions, ulog, true, Aucun);
                            foreach (var keypair in TempFinal)
                            {
                                DicMetierMvtFinal.Add(keypair.Key + "-2", keypair.Value);
                            }
                        }

                        // The upper 16 bits of the universal kind hold the real movement type. The
                        // listed types set negatif, and Cde is set for every emission.
                        switch ((TypeRealMvt)((int)typeuniversalmvt >> 16))
                        {
                            case TypeRealMvt.ReceptionFournisseur:
                            case TypeRealMvt.AjustementStock:
                            case TypeRealMvt.EmissionStock:
                            case TypeRealMvt.ReceptionStock:
                            case TypeRealMvt.VenteClient:
                                negatif = true;
                                break;
                        }
                        Cde = true;
                    }

                    // Commits after the imports of either branch complete.
                    ContexteMetier.Commit();
                }
                catch (CancelException)
                {
                    // A cancellation undoes the transaction and ends quietly, while any other
                    // failure undoes it and is rethrown.
                    ContexteMetier.RollBack();
                }
                catch
                {
                    ContexteMetier.RollBack();
                    throw;
                }
            }
            finally
            {
                // Only a log opened by this method is closed here, after a final 'done' message;
                // this runs on every exit, early returns included.
                if (TraceMessage != null)
                {
                    ULog.Info(LoadPack.Translate("Traitement terminé"));
                    TraceMessage.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the pending barcode rows of one batch and sorts them: rows matched to a model go
        /// into DicTra, and the others add their quantity to DicCodeErreur. Cpt grows by the number
        /// of rows read and Cpt2 by the number of matched ones.
        /// </summary>
        private static void CalculInfoTraBarreEnt(ContexteMetier ContexteMetier, Dictionary<string, Dictionary<int, List<InfoTra>>> DicTra, Dictionary<string, int> DicCodeErreur, ref int Cpt, ref int Cpt2, long NoBarreEnt, TypeUniversalMvt typeuniversalmvt)
        {
            // Copies of the ref counters are needed because an anonymous method cannot capture ref
            // parameters; they are written back at the end.
            int cpt = Cpt;
            int cpt2 = Cpt2;

            StringBuilder sb = new StringBuilder();
            // The sender is the batch's link shop when set, otherwise it is taken from the linked
            // documents. The receiver is taken from the linked documents first and falls back to
            // the batch's shop. Only links of type 32 or 128 count, the two shop columns are read
            // swapped for type 32, and min keeps the smallest shop when several qualify.
            sb.Append("SELECT c.no_critmod, COALESCE(e.no_magasinlien, (\r\n" +
                    "                    SELECT min(CASE WHEN typeent = 32 THEN no_magasinlien ELSE mm.no_magasin END) \r\n" +
                    "                    FROM barrelien as bl \r\n" +
                    "                    LEFT JOIN mvtmagasin as mm USING(no_mvtmagasin) \r\n" +
                    "                    WHERE bl.no_barreent = e.no_barreent and (typeent = 32 or typeent = 128) )), \r\n" +
                    "                    COALESCE((\r\n" +
                    "                    SELECT min(CASE WHEN typeent = 32 THEN no_magasin  ELSE mm.no_magasinlien END) \r\n" +
                    "                    FROM barrelien as bl \r\n" +
                    "                    LEFT JOIN mvtmagasin as mm USING(no_mvtmagasin) \r\n" +
                    "                    WHERE bl.no_barreent = e.no_barreent and (typeent = 32 or typeent = 128) ), e.no_magasin), lt.ordre, t.qte, t.qtemaj, t.no_barrecode, t.code, lt.no_libtaille, e.coef_pa ");
            sb.Append("FROM barreent AS e ");
            sb.Append("LEFT JOIN barrecode AS t USING(no_barreent) ");
            // A barcode matches a code exactly under the article condition. When the barcode
            // options allow it, it also matches a type 2 code equal to the barcode without its
            // last character, or equal to its calcodage value.
            sb.AppendFormat("LEFT JOIN code AS co ON((co.code = t.code AND {0}){1}{2}) ", ConditionCode.RetourWhereArticle("co"), ContexteMetier.UserParams.LocalComportement.ParamCodeBarres.Partiel ? " or (co.code = substr(t.code ,1 , length(btrim(t.code)) - 1) and co.type = 2)" : "", ContexteMetier.UserParams.LocalComportement.ParamCodeBarres.PrologBase ? " or (co.code = calcodage(t.code) and co.type = 2)" : "");
            sb.Append("LEFT JOIN critcode AS cc ON(co.no_code = cc.no_code) ");
            sb.Append("LEFT JOIN critmod AS c ON(c.no_critmod = cc.no_critmod) ");
            sb.Append("LEFT JOIN libtaille AS lt ON(lt.no_libtaille = cc.no_libtaille) ");
            // Only rows with a positive quantity not yet equal to qtemaj are read; a batch with no
            // barcode rows fails this test, so it returns nothing.
            sb.AppendFormat("WHERE e.no_barreent = {0} AND t.qte > 0 and t.qte <> t.qtemaj ", NoBarreEnt);

            ContexteMetier.SQLReader(sb.ToString(), delegate (SQLReaderResult SqlDataResult)
           {
               // A null model means no code matched, so the trimmed barcode text collects the
               // quantity instead.
               if (SqlDataResult.DataReader.IsDBNull(0))
               {
                   string Erreur = SqlDataResult.DataReader.GetString(7).Trim();
                   if (!DicCodeErreur.ContainsKey(Erreur))
                   {
                       DicCodeErreur.Add(Erreur, 0);
                   }
                   DicCodeErreur[Erreur] += SqlDataResult.DataReader.GetInt32(4);
               }
               else
               {
                   InfoTra InfoTra = new InfoTra(SqlDataResult.DataReader.GetInt64(0), SqlDataResult.DataReader.GetInt64(2), SqlDataResult.DataReader.GetInt64(1), SqlDataResult.DataReader.GetInt32(3), SqlDataResult.DataReader.GetInt32(4), SqlDataResult.DataReader.GetInt32(5), SqlDataResult.DataReader.GetInt64(6), SqlDataResult.DataReader.GetInt64(8), 0, SqlDataResult.DataReader.GetInt64(1), SqlDataResult.DataReader.GetDecimal(9));

                   // Every matched row is grouped by model and shops, then by size order, which
                   // becomes the size key in the caller.
                   string cle = $"{InfoTra.No_Critmod}-{InfoTra.No_MagasinE}-{InfoTra.No_MagasinR}";
                   if (!DicTra.ContainsKey(cle))
                   {
                       DicTra.Add(cle, new Dictionary<int, List<InfoTra>>());
                   }
                   if (!DicTra[cle].ContainsKey(InfoTra.Ordre))
                   {
                       DicTra[cle].Add(InfoTra.Ordre, new List<InfoTra>());
                   }
                   DicTra[cle][InfoTra.Ordre].Add(InfoTra);
                   cpt2++;
               }
               // Counted for every row, matched or not, so Cpt minus Cpt2 is the number of
               // unknown-barcode rows.
               cpt++;
           });

            //renvoi des comptages
            Cpt = cpt;
            Cpt2 = cpt2;
        }
        /// <summary>
        /// Checks the documents linked to a batch before a control: all must share one type and one
        /// update state, at least one must exist, and the state must be 1 or more. TypeEnt and Maj
        /// receive the last accepted values even on failure. mvtmagasins receives the ids accepted
        /// before any mismatch. list is passed to the message helpers along with ulog.
        /// </summary>
        private static bool ControlEntBarreEnt(ContexteMetier ContexteMetier, norteRo.Metier.Mouvement.Barre.MetierBarre MetierBarre, ULog ulog, List<long> mvtmagasins, ref int TypeEnt, ref int Maj, List<MetierDiff> list = null)
        {
            //pour les entrées issues d'un transfert dans une autre entrée de stock il faut 
            //prendre tous les bons sinon ils doivent être du même type et même niveau  
            //autrement on ne cree pas de bon commun et ils ne sont pas validés

            StringBuilder sb = new StringBuilder();
            // DISTINCT keeps each linked document to one row.
            sb.Append("SELECT DISTINCT t.no_mvtmagasin, mm.typeent, mm.maj, e.libelle ");
            sb.Append("FROM barrelien AS t ");
            sb.Append("LEFT JOIN mvtmagasin AS mm USING(no_mvtmagasin) ");
            sb.Append("LEFT JOIN barreent AS e USING(no_barreent) ");
            sb.AppendFormat("WHERE t.no_barreent = {0}", MetierBarre.NoBarreEnt.Value);

            // -2 marks 'nothing seen yet' for both type and state.
            int typeent = -2;
            int maj = -2;

            bool testerreur = false;

            string libelle = "";
            //tout parcourir pour effectuer plusieurs tests au tours de boucles
            ContexteMetier.SQLReader(sb.ToString(), delegate (SQLReaderResult SqlDataResult)
            {
                // The batch label is refreshed on each row and used in every message.
                libelle = SqlDataResult.DataReader.GetString(3);
                //stopper si le type n'est != de ce qui a déjà passé 
                if (typeent != -2 && typeent != SqlDataResult.DataReader.GetInt32(1))
                {
                    // The return only leaves the callback for this row, and the flag makes the
                    // method fail afterwards. For example, linked states 1 then 2 trigger the
                    // state error below.
                    MetierDiffErreur(list, ulog, LoadPack.StringFormat("{0} : Tous les bons doivent être du même type", libelle));
                    testerreur = true;
                    return;
                }

                //stopper si l'étape n'est != de ce qui a déjà passé
                if (maj != -2 && maj != SqlDataResult.DataReader.GetInt32(2))
                {
                    MetierDiffErreur(list, ulog, LoadPack.StringFormat("{0} : Tous les bons doivent dans le même état de mise à jour", libelle));
                    testerreur = true;
                    return;
                }


                // Accepted rows record their type and state and add their document id to the
                // caller's list.
                typeent = SqlDataResult.DataReader.GetInt32(1);
                maj = SqlDataResult.DataReader.GetInt32(2);
                mvtmagasins.Add(SqlDataResult.DataReader.GetInt64(0));
            });

            TypeEnt = typeent;
            Maj = maj;

            if (testerreur)
            {
                return false;
            }

            // No linked document means nothing can be controlled, so the method warns and fails.
            if (mvtmagasins.Count == 0)
            {
                MetierDiffWarning(list, ulog, LoadPack.StringFormat("{0} : Aucun bon sélectionne ne peut être contrôlé ou validé", libelle));
                return false;
            }

            // States below 1 are drafts or in error and cannot be controlled or validated.
            if (maj < 1)
            {
                MetierDiffWarning(list, ulog, LoadPack.StringFormat("{0} : Les bons en brouillons ou en erreur ne peuvent être contrôlés ou validés", libelle));
                return false;
            }

            return true;
        }
    }
}
