/*
 * Turns imported count lines into store-to-store transfers, and applies counts to existing
 * transfer receptions and internal orders, all as instruction batches sent to the replicator.
 * ImportationTransfert groups the lines by emitting and receiving store into MetierMvt objects,
 * each holding its size lines. For each one it writes a mvtent with an emission bon and a
 * reception bon, queued after any article rows that must be created first. The two AJour methods
 * read the existing bon lines, share the counted quantities out over them, record gaps in a shared
 * dictionary, and send their updates along with the caller's Instructions, which are then cleared.
 * EcritureJournal finally logs the bons, the gaps and any negative stock.
 */
using LoadResources;
using logger;
using RepCommon;
using RepCommon.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace norteRo.Metier.Mouvement
{
    /// <summary>
    /// Un transfert entre deux magasins : le bon d'émission du magasin émetteur et le bon de réception du magasin récepteur
    /// (mvtmagasin / mvtlig / mvtdet sous un même mvtent)
    /// </summary>
    public partial class MetierMvt
    {
        /// <summary>
        /// Sous-type d'un bon : le type réel (TypeRealMvt) dans les 16 bits hauts
        /// </summary>
        public enum TypeUniversalMvt
        {
            Aucun = 0,
            /// <summary>
            /// Each value packs a real type, shifted left 16 bits, with a variant number in the low
            /// bits. ControleTra and ReceptionTra share the ReceptionStock part and differ only in
            /// 1 versus 3.
            /// </summary>
            ControleTra = (TypeRealMvt.ReceptionStock << 16) | 1,
            ControleTraRE = (TypeRealMvt.ReceptionStock << 16) | 2,
            ReceptionTra = (TypeRealMvt.ReceptionStock << 16) | 3,
            ReceptionRet = (TypeRealMvt.ReceptionStock << 16) | 4,
            /// <summary>
            /// EntreeRet and SortieRet have the same values as ReceptionRet and EmissionRet, and
            /// Enum.ToString on such a value may print either name.
            /// </summary>
            EntreeRet = ReceptionRet,
            ControleTraCI = (TypeRealMvt.CommandeInterne << 16) | 1,
            EmissionTra = (TypeRealMvt.EmissionStock << 16) | 1,
            EmissionRet = (TypeRealMvt.EmissionStock << 16) | 2,
            SortieRet = EmissionRet,
            EmissionVteTra = (TypeRealMvt.VenteClient << 16) | 1
        }

        // Colonne du sous-type d'un bon (mvtmagasin.soustype)
        public static string PSousType(TemplateObjet.ParamsControl.IParamsValues UserParams, RepCommon.IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            // A missing, null or DBNull column shows as an empty string. A number that matches no
            // member prints as the number itself.
            return Reader.Length == 0 || Reader[0] == null || Reader[0] is System.DBNull ? "" : ((TypeUniversalMvt)System.Convert.ToInt32(Reader[0])).ToString();
        }

        public enum PolitiqueDeSaisie
        {
            Aucune,
            /// <summary>La réception est faite avec l'émission</summary>
            TransfertDirect
        }

        /// <summary>
        /// Saisie du prix d'une ligne (mvtdet.manuel)
        /// </summary>
        [Flags]
        public enum SaisiePrix
        {
            /// <summary>
            /// Transfers built here always write Auto into mvtdet.manuel.
            /// </summary>
            Auto = 0,
            FixePc = 1
        }

        /// <summary>
        /// Prix de cession d'un transfert (mvtent.politiqueprixcession)
        /// </summary>
        public enum PolitiquePrixCession
        {
            Aucune = 0,
            Coefficient = 1
        }

        /// <summary>
        /// Un écart sur un modèle : ce qui n'a pu être transféré ou contrôlé
        /// </summary>
        public class RefErreur
        {
            public string Message;
            public int Qte;
        }

        /// <summary>
        /// One size line of a transfer, shared by both bons. Paht is the emitter's cost and Pv the
        /// transfer price. ArticleE and ArticleR hold either the existing no_article or a
        /// MagicField that is filled when the queued article insert runs.
        /// </summary>
        private class Det
        {
            public long NoCritmod;
            public long NoLibtaille;
            public int Qte;
            public decimal Paht;
            public decimal Pv;
            public Field ArticleE;
            public Field ArticleR;
        }

        public long NoMagasinE;
        public long NoMagasinR;
        public TypeUniversalMvt SousType;
        public decimal CoefPa;
        public string Libelle;
        public DateTime DateTra;
        public long? NoCollection;
        public PolitiqueDeSaisie Politique;
        public long CodeEnt;
        /// <summary>
        /// Both start with an empty value and receive the bon numbers when the inserts built by
        /// _Bon run. An empty string means the bon has not been written.
        /// </summary>
        private MagicField _NoEmission = new MagicField("no_mvtmagasin", "");
        private MagicField _NoReception = new MagicField("no_mvtmagasin", "");
        private List<Det> _Dets = new List<Det>();
        /// <summary>
        /// Marks a transfer whose instructions were already sent, so later calls on the same
        /// dictionary skip it.
        /// </summary>
        private bool _Ecrit;

        public MetierMvt()
        {
        }

        /// <summary>
        /// Numéros des bons écrits (émission, réception)
        /// </summary>
        public List<long> GetNoMvtMagasins()
        {
            List<long> nos = new List<long>();
            // A number that has been filled in is no longer the string "", so only written bons
            // are returned, emission first.
            foreach (MagicField f in new[] { _NoEmission, _NoReception })
                if (f.Valeur as string != "")
                    nos.Add(Convert.ToInt64(f.Valeur));
            return nos;
        }

        private static Field _Article(ContexteMetier ContexteMetier, Instructions Instructions, long NoCritmod, long NoLibtaille, long NoMagasin, ref decimal Pamp)
        {
            long? no = null;
            decimal pamp = 0;
            // Takes the lowest-numbered article for the criterion, size and store. Its cost is
            // pamp, or pa when pamp is 0.
            ContexteMetier.SQLReader(string.Format("SELECT no_article, CASE WHEN pamp <> 0 THEN pamp ELSE pa END FROM article WHERE no_critmod = {0} AND no_libtaille = {1} AND no_magasin = {2} ORDER BY no_article LIMIT 1", NoCritmod, NoLibtaille, NoMagasin), delegate (SQLReaderResult data)
            {
                no = data.DataReader.GetInt64(0);
                pamp = data.DataReader.GetDecimal(1);
            });
            // When no article exists, the cost returned is 0.
            Pamp = pamp;
            if (no != null)
                return new Field("no_article", no.Value);
            // A missing article is queued for creation without a price. The MagicField returned
            // stands for its number in mvtdet and in the stock updates, which is why
            // ImportationTransfert sends these article instructions ahead of the transfers.
            InstArticleSansPrix article = new InstArticleSansPrix(NoCritmod.ToString(), NoMagasin.ToString(), NoLibtaille.ToString());
            MagicField magic = new MagicField("no_article", "");
            article.Fields.Add(magic);
            Instructions.Add(article);
            return magic;
        }

        /// <summary>
        /// Le numéro codé d'un bon : le code du magasin (préfixe, code >> 14) et le numéro du bon (code & 16383)
        /// </summary>
        internal static long CalculCodeEnt(ContexteMetier ContexteMetier, long NoMagasin, long No)
        {
            // Example: code_magasin 3 and number 20000 give (3 << 14) | (20000 & 16383) = 49152 |
            // 3616 = 52768. Numbers above 16383 wrap, and an unknown store gives the prefix 0.
            return (Convert.ToInt64(ContexteMetier.SQLReader($"SELECT code_magasin FROM magasin WHERE no_magasin = {NoMagasin}") ?? 0L) << 14) | (No & 16383);
        }

        private void _AjouteLigne(ContexteMetier ContexteMetier, LigneTra Ligne, Instructions Articles, bool Aucun)
        {
            // Sizes are taken in their Ordre, and zero quantities are skipped so that no empty
            // mvtdet is written.
            foreach (LigneTra.CTailles taille in Ligne.Tailles.Values.OrderBy(t => t.Ordre))
            {
                if (taille.Qte == 0)
                    continue;
                decimal pamp = 0, pampR = 0;
                Det det = new Det { NoCritmod = Ligne.No_CritMod, NoLibtaille = taille.No_LibTaille, Qte = taille.Qte };
                det.ArticleE = _Article(ContexteMetier, Articles, det.NoCritmod, det.NoLibtaille, NoMagasinE, ref pamp);
                det.ArticleR = _Article(ContexteMetier, Articles, det.NoCritmod, det.NoLibtaille, NoMagasinR, ref pampR);
                det.Paht = pamp;
                // The transfer price is the cost itself when Aucun is set or the line coefficient
                // is 0 or less. Otherwise it is the cost times the coefficient, rounded to the
                // configured decimals: 10 × 1.25 = 12.50 with two decimals. The line's Coef_Pa is
                // used here, while the bon only records CoefPa.
                det.Pv = Aucun || Ligne.Coef_Pa <= 0 ? pamp : Math.Round(pamp * Ligne.Coef_Pa, ContexteMetier.UserParams.LocalComportement.TailleDecimal);
                _Dets.Add(det);
            }
        }

        /// <summary>
        /// Builds one bon with a mvtlig per criterion and a mvtdet per size, all nested under it.
        /// Sens -1 (emission) uses the emitter's article with the cost as paht. Sens 1 (reception)
        /// uses the receiver's article with the transfer price as paht. In both cases pvht holds
        /// the transfer price and pcf the cost.
        /// </summary>
        private Instruction _Bon(MagicField No, long NoMagasin, long NoMagasinLien, TypeRealMvt Type, OpMaj Maj, int Sens)
        {
            InstructionInsert bon = new InstructionInsert("mvtmagasin", new Field[] { No, new Field("no_mvtent", ""), new Field("no_magasin", NoMagasin), new Field("no_magasinlien", NoMagasinLien),
                new Field("typeent", (int)Type), new Field("soustype", (int)SousType), new Field("maj", (int)Maj), new Field("annulation", false), new Field("datevaleur", DateTra.Date),
                new Field("coef_pa", CoefPa), new Field("no_collection", NoCollection), new Field("libelle", Libelle) });
            foreach (var critmod in _Dets.GroupBy(d => d.NoCritmod))
            {
                InstructionInsert lig = new InstructionInsert("mvtlig", new Field[] { new MagicField("no_mvtlig", ""), new Field("no_mvtmagasin", ""), new Field("no_critmod", critmod.Key) });
                foreach (Det d in critmod)
                {
                    decimal prix = Sens < 0 ? d.Paht : d.Pv;
                    lig.Instructions.Add(new InstructionInsert("mvtdet", new Field[] { new Field("no_mvtlig", ""), Sens < 0 ? d.ArticleE : d.ArticleR, new Field("qt_mvt", d.Qte), new Field("t_sens", Sens),
                        new Field("paht", prix), new Field("pvht", d.Pv), new Field("pcf", d.Paht), new Field("t_typeent", (int)Type), new Field("t_soustype", (int)SousType), new Field("t_maj", (int)Maj),
                        new Field("t_datevaleur", DateTra.Date), new Field("manuel", (int)SaisiePrix.Auto) }));
                }
                bon.Instructions.Add(lig);
            }
            return bon;
        }

        // Le transfert : ses articles manquants, l'émission (clôturée : le stock quitte l'émetteur), la réception (clôturée en transfert direct, sinon à contrôler)
        private Instructions _Instructions()
        {
            Instructions ins = new Instructions();
            // One mvtent holds both bons, with the emission first.
            InstructionInsert ent = new InstructionInsert("mvtent", new Field[] { new MagicField("no_mvtent", ""), new Field("no_collection", NoCollection), new Field("politiqueprixcession", (int)PolitiquePrixCession.Aucune) });
            ent.Instructions.Add(_Bon(_NoEmission, NoMagasinE, NoMagasinR, TypeRealMvt.EmissionStock, OpMaj.Cloture, -1));
            bool direct = Politique == PolitiqueDeSaisie.TransfertDirect;
            // In a direct transfer the reception is closed at once. Otherwise it waits as
            // ControleReussi until ImportationTransfertAJourTransfert closes it.
            ent.Instructions.Add(_Bon(_NoReception, NoMagasinR, NoMagasinE, TypeRealMvt.ReceptionStock, direct ? OpMaj.Cloture : OpMaj.ControleReussi, 1));
            ins.Add(ent);
            foreach (Det d in _Dets)
            {
                // The emitter's stock always drops by the quantity. The receiver's stock rises
                // here only in a direct transfer; otherwise the control adds it.
                ins.Add(new InstInsertToUpdateMagic("article", new[] { "no_article" }, d.ArticleE, new UField("stock", -d.Qte, "+")));
                if (direct)
                    ins.Add(new InstInsertToUpdateMagic("article", new[] { "no_article" }, d.ArticleR, new UField("stock", d.Qte, "+")));
            }
            return ins;
        }

        /// <summary>
        /// Écrit les transferts des lignes (un par couple de magasins), avec les instructions données (remises ensuite à vide)
        /// </summary>
        internal static void ImportationTransfert(ContexteMetier ContexteMetier, Dictionary<string, LigneTra> DicMouv, Dictionary<string, MetierMvt> DicMetierMvt, string Libelle, decimal CoefPa, TypeUniversalMvt TypeUniversalMvt, PolitiqueDeSaisie PolitiqueDeSaisie, Instructions Instructions, ULog ULog, bool Ecrire, bool Aucun)
        {
            Instructions articles = new Instructions();
            foreach (LigneTra ligne in DicMouv.Values)
            {
                // Lines missing either store are skipped.
                if (ligne.No_MagasinE == null || ligne.No_MagasinR == null)
                    continue;
                // There is one transfer per ordered pair, so 1-2 and 2-1 are separate transfers.
                // The first line of a pair sets its date and collection.
                string cle = $"{ligne.No_MagasinE}-{ligne.No_MagasinR}";
                MetierMvt mvt;
                // The dictionary may carry transfers from earlier calls, and new lines are added
                // to them.
                if (!DicMetierMvt.TryGetValue(cle, out mvt))
                {
                    mvt = new MetierMvt
                    {
                        NoMagasinE = ligne.No_MagasinE.Value,
                        NoMagasinR = ligne.No_MagasinR.Value,
                        SousType = TypeUniversalMvt,
                        CoefPa = CoefPa,
                        Libelle = Libelle,
                        DateTra = ligne.DateTra,
                        NoCollection = ligne.No_Collection,
                        Politique = PolitiqueDeSaisie
                    };
                    DicMetierMvt.Add(cle, mvt);
                }
                mvt._AjouteLigne(ContexteMetier, ligne, articles, Aucun);
            }

            Instructions ins = new Instructions();
            // Article creations go first so that their numbers exist before the transfers use
            // them. The caller's instructions go last, and the caller's list is then emptied.
            ins.Add(articles);
            foreach (MetierMvt mvt in DicMetierMvt.Values.Where(m => !m._Ecrit && m._Dets.Count > 0))
            {
                ins.Add(mvt._Instructions());
                // With Ecrire false the transfer stays unmarked, and a later call on the same
                // dictionary builds it again with all its accumulated lines.
                mvt._Ecrit = Ecrire;
            }
            ins.Add(Instructions);
            Instructions.Clear();
            ContexteMetier.SendToReplicateur(ins, RepPriorities.TransactionCur, JobTypes.Procedure);
            // Les numéros des bons : celui de l'émission, pour ses deux bons
            ins = new Instructions();
            // Runs after the send. CodeEnt 0 picks the transfers not yet coded whose emission
            // number is known, and both of their bons get the code built from the emitter's store
            // and the emission number.
            foreach (MetierMvt mvt in DicMetierMvt.Values.Where(m => m.CodeEnt == 0 && m._NoEmission.Valeur as string != ""))
            {
                mvt.CodeEnt = CalculCodeEnt(ContexteMetier, mvt.NoMagasinE, Convert.ToInt64(mvt._NoEmission.Valeur));
                foreach (long no in mvt.GetNoMvtMagasins())
                    ins.Add(new InsUpdateMagic("mvtmagasin", new Field("code_ent", mvt.CodeEnt.ToString()), no));
            }
            ContexteMetier.SendToReplicateur(ins, RepPriorities.TransactionCur, JobTypes.Procedure);
        }

        // Les quantités comptées par modèle, taille et magasin récepteur
        private static Dictionary<string, int> _Comptes(Dictionary<string, LigneTra> DicMouv)
        {
            // The key is critmod-libtaille-receiving store, and the quantities of lines that share
            // a key add up: 3 and 2 give 5. A null store leaves the key ending with a dash.
            Dictionary<string, int> comptes = new Dictionary<string, int>();
            foreach (LigneTra ligne in DicMouv.Values)
                foreach (LigneTra.CTailles taille in ligne.Tailles.Values)
                {
                    string cle = $"{ligne.No_CritMod}-{taille.No_LibTaille}-{ligne.No_MagasinR}";
                    comptes[cle] = (comptes.ContainsKey(cle) ? comptes[cle] : 0) + taille.Qte;
                }
            return comptes;
        }

        // Les lignes des bons : (no_mvtdet, no_mvtmagasin, no_article, no_critmod, no_libtaille, no_magasin, qt_mvt)
        private static List<object[]> _Lignes(ContexteMetier ContexteMetier, List<long> MvtMagasins)
        {
            // Each row also carries no_magasinlien, paht and pvht at indices 7 to 9. Rows come in
            // no_mvtdet order, which is the order in which counts are handed out.
            List<object[]> lignes = new List<object[]>();
            ContexteMetier.SQLReader(string.Format(@"SELECT d.no_mvtdet, e.no_mvtmagasin, d.no_article, l.no_critmod, a.no_libtaille, e.no_magasin, d.qt_mvt, e.no_magasinlien, d.paht, d.pvht
FROM mvtdet AS d LEFT JOIN mvtlig AS l USING(no_mvtlig) LEFT JOIN mvtmagasin AS e USING(no_mvtmagasin) LEFT JOIN article AS a USING(no_article)
WHERE e.no_mvtmagasin IN({0}) ORDER BY d.no_mvtdet", StringSQL.GenerationIN(MvtMagasins)), delegate (SQLReaderResult data)
            {
                lignes.Add(new object[] { data.DataReader.GetInt64(0), data.DataReader.GetInt64(1), data.DataReader.GetInt64(2), data.DataReader.GetInt64(3), data.DataReader.GetInt64(4), data.DataReader.GetInt64(5), data.DataReader.GetInt32(6), data.DataReader.GetInt64(7), data.DataReader.GetDecimal(8), data.DataReader.GetDecimal(9) });
            });
            return lignes;
        }

        /// <summary>
        /// Contrôle des bons de réception de transfert : chaque ligne prend la quantité comptée, le stock du récepteur la reçoit et le bon est clôturé ;
        /// avec Reliquat, ce qui n'a pas été compté reste à recevoir sur un nouveau bon ; les comptes hors bon sont des écarts
        /// </summary>
        internal static void ImportationTransfertAJourTransfert(ContexteMetier ContexteMetier, Dictionary<string, LigneTra> DicMouv, Dictionary<string, MetierMvt> DicMetierMvt, string Libelle, List<long> MvtMagasins, bool Reliquat, DateTime DateTra, Dictionary<string, RefErreur> DicModeleErreur, Instructions Instructions, ULog ULog)
        {
            Dictionary<string, int> comptes = _Comptes(DicMouv);
            Instructions ins = new Instructions();
            List<object[]> reliquats = new List<object[]>();
            foreach (object[] l in _Lignes(ContexteMetier, MvtMagasins))
            {
                // The key uses the bon's own store, which for a reception bon is the receiver,
                // matching the keys built by _Comptes.
                string cle = $"{l[3]}-{l[4]}-{l[5]}";
                int attendu = (int)l[6];
                int compte = comptes.ContainsKey(cle) ? comptes[cle] : 0;
                // Counts are used up line by line. With 5 counted and two lines expecting 3 and 4,
                // the first gets 3 and the second gets 2, with a gap of -2.
                int recu = Math.Min(compte, attendu);
                comptes[cle] = compte - recu;
                ins.Add(new InsUpdateMagic("mvtdet", new Field("qt_mvt", recu), new Field("t_maj", (int)OpMaj.Cloture), l[0]));
                // The receiver's stock rises only by what was received.
                ins.Add(new InsUpdateMagic("article", new UField("stock", recu, "+"), l[2]));
                if (recu < attendu)
                {
                    if (Reliquat)
                        reliquats.Add(new object[] { l[1], l[3], l[2], attendu - recu, l[8], l[9] });
                    // A shortfall is recorded with a negative quantity, and only the first message
                    // per key is kept.
                    _Ecart(DicModeleErreur, cle, LoadPack.StringFormat("Quantité reçue inférieure à l'émission ({0} sur {1})", recu, attendu), recu - attendu);
                }
            }
            // Counts that no line used up are reported as positive gaps.
            foreach (var c in comptes.Where(c => c.Value > 0))
                _Ecart(DicModeleErreur, c.Key, LoadPack.StringFormat("Quantité comptée hors du transfert : {0}", c.Value), c.Value);
            // Every listed bon is closed with the given date, whether or not it had gaps.
            foreach (long no in MvtMagasins)
                ins.Add(new InsUpdateMagic("mvtmagasin", new Field[] { new Field("maj", (int)OpMaj.Cloture), new Field("datevaleur", DateTra.Date) }, no));
            // Le reliquat : une copie du bon, à recevoir, avec les quantités manquantes
            foreach (var bon in reliquats.GroupBy(r => (long)r[0]))
            {
                List<Field> champs = new List<Field> { new MagicField("no_mvtmagasin", "") };
                // Header columns are copied from the source bon by name. The read runs before the
                // batch is sent, so it sees the bon as it was before this update, including its
                // datevaleur and code_ent.
                ContexteMetier.SQLReader($"SELECT no_mvtent, no_magasin, no_magasinlien, typeent, soustype, coef_pa, code_ent, no_collection, libelle, datevaleur FROM mvtmagasin WHERE no_mvtmagasin = {bon.Key}", delegate (SQLReaderResult data)
                {
                    for (int i = 0; i < data.DataReader.FieldCount; i++)
                        champs.Add(new Field(data.DataReader.GetName(i), data.DataReader.IsDBNull(i) ? null : data.DataReader.GetValue(i)));
                });
                // The copy stays open for the next control.
                champs.Add(new Field("maj", (int)OpMaj.ControleReussi));
                InstructionInsert copie = new InstructionInsert("mvtmagasin", champs.ToArray());
                foreach (var critmod in bon.GroupBy(r => (long)r[1]))
                {
                    InstructionInsert lig = new InstructionInsert("mvtlig", new Field[] { new MagicField("no_mvtlig", ""), new Field("no_mvtmagasin", ""), new Field("no_critmod", critmod.Key) });
                    foreach (object[] r in critmod)
                        lig.Instructions.Add(new InstructionInsert("mvtdet", new Field[] { new Field("no_mvtlig", ""), new Field("no_article", r[2]), new Field("qt_mvt", r[3]), new Field("t_sens", 1),
                            new Field("paht", r[4]), new Field("pvht", r[5]), new Field("t_typeent", (int)TypeRealMvt.ReceptionStock), new Field("t_maj", (int)OpMaj.ControleReussi) }));
                    copie.Instructions.Add(lig);
                }
                ins.Add(copie);
            }
            ins.Add(Instructions);
            Instructions.Clear();
            ContexteMetier.SendToReplicateur(ins, RepPriorities.TransactionCur, JobTypes.Procedure);
            ULog.Info(LoadPack.StringFormat("{0} bon(s) de transfert contrôlé(s)", MvtMagasins.Count));
        }

        /// <summary>
        /// Commandes internes : le comptage est émis en transfert de l'émetteur de la commande vers son demandeur ;
        /// la commande est soldée, ou avec Reliquat réduite de ce qui a été livré tant qu'il en reste
        /// </summary>
        internal static void ImportationTransfertAJourCommande(ContexteMetier ContexteMetier, Dictionary<string, LigneTra> DicMouv, Dictionary<string, MetierMvt> DicMetierMvt, string Libelle, int CoefPa, List<long> MvtMagasins, bool Reliquat, bool Direct, DateTime DateTra, Dictionary<string, RefErreur> DicModeleErreur, Instructions Instructions, ULog ULog)
        {
            Dictionary<string, int> comptes = _Comptes(DicMouv);
            Instructions ins = new Instructions();
            HashSet<long> ouvertes = new HashSet<long>();
            foreach (object[] l in _Lignes(ContexteMetier, MvtMagasins))
            {
                string cle = $"{l[3]}-{l[4]}-{l[5]}";
                int commande = (int)l[6];
                int compte = comptes.ContainsKey(cle) ? comptes[cle] : 0;
                // Counts are shared out over the order lines the same way as for transfers.
                int livre = Math.Min(compte, commande);
                comptes[cle] = compte - livre;
                if (Reliquat && livre < commande)
                    ouvertes.Add((long)l[1]);
                // With Reliquat, the line keeps what is still to deliver (5 ordered, 3 delivered
                // leaves 2) and its bon stays ControleReussi. Without Reliquat, the line is set to
                // what was delivered (3) and the bon is closed.
                ins.Add(new InsUpdateMagic("mvtdet", new Field("qt_mvt", Reliquat ? commande - livre : livre), l[0]));
            }
            foreach (long no in MvtMagasins)
                ins.Add(new InsUpdateMagic("mvtmagasin", new Field("maj", (int)(ouvertes.Contains(no) ? OpMaj.ControleReussi : OpMaj.Cloture)), no));
            foreach (var c in comptes.Where(c => c.Value > 0))
                _Ecart(DicModeleErreur, c.Key, LoadPack.StringFormat("Quantité livrée hors commande : {0}", c.Value), c.Value);
            // The order updates go into the caller's instructions, so ImportationTransfert sends
            // them in the same batch, after the transfer.
            Instructions.Add(ins);
            // The counted lines are then written as an emission transfer with coefficient 1 and
            // Aucun set, so prices equal cost, and the transfer is marked as written.
            ImportationTransfert(ContexteMetier, DicMouv, DicMetierMvt, Libelle, 1, TypeUniversalMvt.EmissionTra, Direct ? PolitiqueDeSaisie.TransfertDirect : PolitiqueDeSaisie.Aucune, Instructions, ULog, true, true);
        }

        private static void _Ecart(Dictionary<string, RefErreur> DicModeleErreur, string Cle, string Message, int Qte)
        {
            // The first message per key is kept, and later gaps for the same key are dropped.
            if (!DicModeleErreur.ContainsKey(Cle))
                DicModeleErreur.Add(Cle, new RefErreur { Message = Message, Qte = Qte });
        }

        /// <summary>
        /// Le journal après validation : les bons écrits, les écarts, les commandes, les articles en stock négatif
        /// </summary>
        internal static void EcritureJournal(ContexteMetier ContexteMetier, Dictionary<string, MetierMvt> DicMetierMvt, ULog ULog, List<long> MvtMagasins, bool Negatif, bool Cde, Dictionary<string, RefErreur> DicModeleErreur, List<long> LienNos)
        {
            // The bons passed in plus every bon the transfers wrote, used for the negative-stock
            // check.
            List<long> nos = new List<long>(MvtMagasins);
            foreach (MetierMvt mvt in DicMetierMvt.Values)
            {
                nos.AddRange(mvt.GetNoMvtMagasins());
                ULog.Info(LoadPack.StringFormat("Transfert n° {0} créé du magasin {1} vers le magasin {2} [{3}]", ProcedureFormatage.PCode(ContexteMetier.UserParams, null, mvt.CodeEnt), _NomMagasin(ContexteMetier, mvt.NoMagasinE), _NomMagasin(ContexteMetier, mvt.NoMagasinR), mvt.SousType));
            }
            foreach (var erreur in DicModeleErreur)
            {
                // Gap keys start with the criterion number, followed by the size; a key with no
                // size part looks up size 0. If the query finds no row, the raw key is printed.
                string[] cle = erreur.Key.Split('-');
                string modele = cle[0];
                ContexteMetier.SQLReader($"SELECT m.code_modele, lt.libelle FROM critmod AS c LEFT JOIN modele AS m USING(no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = {(cle.Length > 1 ? cle[1] : "0")}) WHERE c.no_critmod = {cle[0]}", delegate (SQLReaderResult data)
                {
                    modele = FormatString.SansChaineVide((data.DataReader.GetString(0) ?? "").ToUpper(), (data.DataReader.GetString(1) ?? "").ToUpper());
                });
                ULog.Warning(LoadPack.StringFormat("{0} : {1}", modele, erreur.Value.Message));
            }
            if (Cde && LienNos.Count > 0)
                ULog.Info(LoadPack.StringFormat("Bon(s) lié(s) mis à jour : {0}", string.Join(", ", LienNos)));
            if (Negatif && nos.Count > 0)
            {
                // Lists each article in these bons whose stock is below 0, once per distinct row.
                ContexteMetier.SQLReader($@"SELECT DISTINCT m.code_modele, lt.libelle, a.stock, a.no_magasin FROM mvtdet AS d LEFT JOIN mvtlig AS l USING(no_mvtlig)
LEFT JOIN article AS a USING(no_article) LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) LEFT JOIN modele AS m USING(no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille)
WHERE l.no_mvtmagasin IN({StringSQL.GenerationIN(nos)}) AND a.stock < 0 ORDER BY m.code_modele, lt.libelle", delegate (SQLReaderResult data)
                {
                    ULog.Warning(LoadPack.StringFormat("{0} {1}, magasin {3}, stock négatif : {2}", (data.DataReader.GetString(0) ?? "").ToUpper(), (data.DataReader.GetString(1) ?? "").ToUpper(), data.DataReader.GetInt32(2), _NomMagasin(ContexteMetier, data.DataReader.GetInt64(3))));
                });
            }
        }

        private static string _NomMagasin(ContexteMetier ContexteMetier, long NoMagasin)
        {
            // Falls back to the store number when the cache has no entry for the store.
            var magasin = ContexteMetier.UserParams.SystemCache.Magasins.GetByNo(NoMagasin, true);
            return magasin == null ? NoMagasin.ToString() : ProcedureFormatage.PMagasin(ContexteMetier.UserParams, null, magasin.Code, magasin.Nom, magasin.Ville, magasin.NomSociete);
        }

        internal static void MetierDiffErreur(List<MetierDiff> list, ULog ulog, string message)
        {
            // The list is optional, and the message is logged either way: as an error here and as
            // a warning in MetierDiffWarning.
            list?.Add(new MetierDiff(message, true));
            ulog.Error(message);
        }

        internal static void MetierDiffWarning(List<MetierDiff> list, ULog ulog, string message)
        {
            list?.Add(new MetierDiff(message, false));
            ulog.Warning(message);
        }
    }
}
