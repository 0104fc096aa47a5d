/*
 * Builds stock-entry vouchers in memory and writes them through the replicator. AddEntete adds one
 * voucher per store, AddLigne adds the same model line to each voucher, and a line's AddDetail
 * adds per-article quantities and prices. Header values set through the SetAll methods are shared
 * by all vouchers. Sauvegarde sends only details not yet written and with a non-zero quantity,
 * inserting a voucher's header the first time it has such details. Cloture then reads the saved
 * vouchers that are not yet closed and adds their quantities to article stock. It needs Sauvegarde
 * first, since it only sees vouchers that have a number.
 */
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
    /// Bons d'entrée en stock (entmvt / ligmvt / detmvt) : un bon par magasin (AddEntete), les mêmes valeurs d'entête pour tous (SetAll…) ;
    /// le stock des articles suit à la clôture
    /// </summary>
    public class MetierEntrer
    {
        /// <summary>
        /// One article or size on a line, with its quantity and prices. Ecrit is set once
        /// Sauvegarde has queued the detail, so later saves skip it.
        /// </summary>
        public class Detail
        {
            internal Ligne Ligne;
            internal bool Ecrit;
            internal decimal Pvht;
            public long? NoArticle;
            public long NoLibTaille;
            public int Qte;
            public decimal PCF;
            public decimal PA;
            public decimal PV;

            /// <summary>
            /// Prix de vente TTC et HT
            /// </summary>
            public void SetPV(decimal pv, decimal pvht)
            {
                PV = pv;
                Pvht = pvht;
            }
        }

        public class Ligne
        {
            internal Entete Entete;
            /// <summary>
            /// The MagicField starts as "". Sauvegarde reads that value as "not yet inserted" and
            /// uses this field as the key of the ligmvt insert.
            /// </summary>
            internal MagicField No = new MagicField("no_ligmvt", "");
            internal List<Detail> Details = new List<Detail>();
            public long? NoCritMod;

            /// <summary>
            /// Le détail de l'article (celui de la ligne s'il y est déjà)
            /// </summary>
            public Detail AddDetail(ContexteMetier ContexteMetier, long? no_article)
            {
                // An existing detail is reused only for a non-null article. Each call with a null
                // article therefore adds a new detail.
                Detail detail = Details.FirstOrDefault(d => no_article != null && d.NoArticle == no_article);
                if (detail == null)
                {
                    detail = new Detail { Ligne = this, NoArticle = no_article };
                    // The size comes from the article row. With a null article the query asks for
                    // article 0, and when no row is found NoLibTaille stays 0.
                    ContexteMetier.SQLReader($"SELECT no_libtaille FROM article WHERE no_article = {no_article ?? 0}", data => detail.NoLibTaille = data.DataReader.GetInt64(0));
                    Details.Add(detail);
                }
                return detail;
            }

            /// <summary>
            /// Un détail d'une taille sans article dans le magasin
            /// </summary>
            public Detail AddDetail(ContexteMetier ContexteMetier, object Article, long no_libtaille, object Prix)
            {
                // Adds a new detail on every call, with no article and the given size. Sauvegarde
                // creates the article for it through InstArticleSansPrix. The Article and Prix
                // arguments are not read here.
                Detail detail = new Detail { Ligne = this, NoLibTaille = no_libtaille };
                Details.Add(detail);
                return detail;
            }
        }

        internal class Entete
        {
            public long NoMagasin;
            public long? NoEntCde;
            /// <summary>
            /// Holds "" until the header insert, and Sauvegarde and GetNoEntetes test that value to
            /// tell inserted vouchers from new ones.
            /// </summary>
            public MagicField No = new MagicField("no_entmvt", "");
            public List<Ligne> Lignes = new List<Ligne>();
        }

        /// <summary>
        /// One voucher per AddEntete call, in call order. Adding the same store twice gives two
        /// vouchers.
        /// </summary>
        private List<Entete> _Entetes = new List<Entete>();
        private string _Libelle;
        private string _Memo;
        /// <summary>
        /// These defaults stand when no SetAll call changes them: an entry type, a coefficient of
        /// 1, today's date and a full update that includes article prices.
        /// </summary>
        private TypeMvt _FlagType = TypeMvt.MvtEntrer;
        private decimal _CoefPa = 1;
        private long? _NoFournisseur;
        private DateTime _DateEnt = DateTime.Today;
        private long? _NoCollection;
        private long? _NoDoubleMonnaie;
        private OpMaj _FlagMaj = OpMaj.All;

        /// <summary>
        /// Une réception (bon d'entrée) à remplir
        /// </summary>
        public static MetierEntrer CreateReception(ContexteMetier ContexteMetier)
        {
            // Returns an empty builder. AddEntete must be called before AddLigne, since lines are
            // created only for the vouchers that exist at the time.
            return new MetierEntrer();
        }

        public void AddEntete(long no_magasin, long? no_entcde)
        {
            _Entetes.Add(new Entete { NoMagasin = no_magasin, NoEntCde = no_entcde });
        }

        public void SetAllLibelle(string Libelle) { _Libelle = Libelle; }
        public string GetAllLibelle() { return _Libelle; }
        public void SetAllMemo(string Memo) { _Memo = Memo; }
        public string GetAllMemo() { return _Memo; }
        public void SetAllFlagType(TypeMvt FlagType) { _FlagType = FlagType; }
        public TypeMvt GetAllMvtFlagType() { return _FlagType; }
        public void SetAllCoefPa(decimal CoefPa) { _CoefPa = CoefPa; }
        public decimal GetAllCoefPa() { return _CoefPa; }
        public void SetAllNoFournisseur(long? NoFournisseur) { _NoFournisseur = NoFournisseur; }
        public void SetAllDateEnt(DateTime DateEnt) { _DateEnt = DateEnt; }
        public DateTime GetAllDateEnt() { return _DateEnt; }
        public void SetAllNoCollection(long? NoCollection) { _NoCollection = NoCollection; }
        public long? GetAllNoCollection() { return _NoCollection; }
        public void SetAllNoDoubleMonnaie(long? NoDoubleMonnaie) { _NoDoubleMonnaie = NoDoubleMonnaie; }
        /// <summary>
        /// All : l'enregistrement met aussi à jour le prix d'achat des articles ; None : les quantités seules
        /// </summary>
        public void SetAllFlagMaj(OpMaj FlagMaj) { _FlagMaj = FlagMaj; }

        /// <summary>
        /// Une ligne du modèle pour chaque bon
        /// </summary>
        public List<Ligne> AddLigne(ContexteMetier ContexteMetier, object Ligne, long? no_critmod, object Prix, bool Fusion)
        {
            List<Ligne> lignes = new List<Ligne>();
            foreach (Entete entete in _Entetes)
            {
                // With Fusion, a line of the same model already on the voucher is reused, so
                // adding model 12 twice leaves one line. Two null models also count as equal.
                // Without Fusion a second line is added.
                Ligne ligne = Fusion ? entete.Lignes.FirstOrDefault(l => l.NoCritMod == no_critmod) : null;
                if (ligne == null)
                {
                    ligne = new Ligne { Entete = entete, NoCritMod = no_critmod };
                    entete.Lignes.Add(ligne);
                }
                // The returned list holds one line per voucher, in header order, so the caller
                // adds a detail to each line it wants filled.
                lignes.Add(ligne);
            }
            return lignes;
        }

        /// <summary>
        /// Numéros des bons écrits
        /// </summary>
        public IEnumerable<long> GetNoEntetes()
        {
            // Lists only vouchers already inserted, whose number is no longer "". Convert.ToInt64
            // expects the key that the insert put into the MagicField.
            return _Entetes.Where(e => e.No.Valeur as string != "").Select(e => Convert.ToInt64(e.No.Valeur)).ToList();
        }

        /// <summary>
        /// Écrit les bons et les détails qui ne le sont pas encore (dans la transaction du contexte s'il en a une)
        /// </summary>
        public void Sauvegarde(ContexteMetier ContexteMetier, bool Reload)
        {
            foreach (Entete entete in _Entetes)
            {
                // Details already written or with a zero quantity are skipped. A voucher with
                // nothing new is left untouched, not even inserted.
                List<Detail> details = entete.Lignes.SelectMany(l => l.Details).Where(d => !d.Ecrit && d.Qte != 0).ToList();
                if (details.Count == 0)
                    continue;
                Instructions ins = new Instructions();
                // The header is inserted only on the first save that has details for this voucher.
                if (entete.No.Valeur as string == "")
                {
                    ins.Add(new InstructionInsert("entmvt", new Field[] { entete.No, new Field("no_magasin", entete.NoMagasin), new Field("no_fournisseur", _NoFournisseur), new Field("no_entcde", entete.NoEntCde),
                        new Field("flag_type", (int)_FlagType), new Field("maj", (int)OpMaj.ControleReussi), new Field("annulation", false), new Field("date_ent", _DateEnt.Date), new Field("no_collection", _NoCollection),
                        new Field("libelle", _Libelle), new Field("memo", _Memo), new Field("coef_pa", _CoefPa), new Field("no_doublemonnaie", _NoDoubleMonnaie) }));
                    // The header insert is sent on its own first, so that its number exists when
                    // CalculCodeEnt needs it. The following batch then starts with the code_ent
                    // update.
                    ContexteMetier.SendToReplicateur(ins, RepPriorities.TransactionCur, JobTypes.Procedure);
                    // Le numéro du bon : le code du magasin (préfixe) et son numéro
                    ins = new Instructions { new InsUpdateMagic("entmvt", new Field("code_ent", Convert.ToString(MetierMvt.CalculCodeEnt(ContexteMetier, entete.NoMagasin, Convert.ToInt64(entete.No.Valeur)))), entete.No.Valeur) };
                }
                // Details are grouped by their line, so each ligmvt is inserted once, or updated
                // once when already saved, with its detmvt inserts nested under it.
                foreach (var ligne in details.GroupBy(d => d.Ligne))
                {
                    Instruction lig;
                    if (ligne.Key.No.Valeur as string == "")
                        lig = new InstructionInsert("ligmvt", new Field[] { ligne.Key.No, new Field("no_entmvt", entete.No.Valeur), new Field("no_critmod", ligne.Key.NoCritMod) });
                    else
                        lig = new InsUpdateMagic("ligmvt", new Field("no_critmod", ligne.Key.NoCritMod), ligne.Key.No.Valeur);
                    foreach (Detail d in ligne)
                    {
                        Field article = new Field("no_article", d.NoArticle);
                        // A detail without an article gets an InstArticleSansPrix built from the
                        // model, store and size. Its MagicField no_article replaces the plain
                        // field, so the detmvt insert refers to the article that this instruction
                        // creates.
                        if (d.NoArticle == null)
                        {
                            InstArticleSansPrix sansPrix = new InstArticleSansPrix(Convert.ToString(ligne.Key.NoCritMod), Convert.ToString(entete.NoMagasin), Convert.ToString(d.NoLibTaille));
                            sansPrix.Fields.Add(article = new MagicField("no_article", ""));
                            lig.Instructions.Add(sansPrix);
                        }
                        // The detail row is given no_ligmvt as "" and is nested under the line
                        // instruction. Its t_ fields repeat the voucher type, a ControleReussi
                        // state and the entry date.
                        lig.Instructions.Add(new InstructionInsert("detmvt", new Field[] { new Field("no_ligmvt", ""), article, new Field("qt_liv", d.Qte), new Field("pa", d.PA), new Field("pa_hc", d.PCF),
                            new Field("pv", d.PV), new Field("t_flag_type", (int)_FlagType), new Field("t_maj", (int)OpMaj.ControleReussi), new Field("t_datevaleur", _DateEnt.Date) }));
                        // With OpMaj.All and a non-zero purchase price, the article's pa and pa_hc
                        // are updated as well. With None, or a price of 0, only quantities are
                        // written.
                        if (_FlagMaj == OpMaj.All && d.PA != 0)
                            ins.Add(new InsUpdateMagic("article", new Field[] { new Field("pa", d.PA), new Field("pa_hc", d.PCF) }, d.NoArticle));
                        // The detail is marked as soon as its instructions are built, before the
                        // batch below is sent.
                        d.Ecrit = true;
                    }
                    // Inserting at index 0 puts every line instruction before the code_ent update
                    // and the price updates. The lines end up in reverse group order.
                    ins.Insert(0, lig);
                }
                ContexteMetier.SendToReplicateur(ins, RepPriorities.TransactionCur, JobTypes.Procedure);
            }
        }

        /// <summary>
        /// Clôture les bons écrits : le stock des articles reçoit leurs quantités
        /// </summary>
        public void Cloture(ContexteMetier ContexteMetier, bool Annulation, bool Force)
        {
            // Only vouchers that have a number are closed. With none, nothing is sent.
            List<long> nos = GetNoEntetes().ToList();
            if (nos.Count == 0)
                return;
            Instructions ins = new Instructions();
            // Reads every detail of those vouchers whose header is not yet closed. Each detail is
            // marked closed and its delivered quantity is added to the article's stock by a "+"
            // update, so qt_liv 5 adds 5.
            ContexteMetier.SQLReader($@"SELECT d.no_detmvt, d.no_article, d.qt_liv FROM detmvt AS d LEFT JOIN ligmvt AS l USING(no_ligmvt) LEFT JOIN entmvt AS e USING(no_entmvt)
WHERE e.no_entmvt IN({StringSQL.GenerationIN(nos)}) AND e.maj <> {(int)OpMaj.Cloture}", delegate (SQLReaderResult data)
            {
                ins.Add(new InsUpdateMagic("detmvt", new Field("t_maj", (int)OpMaj.Cloture), data.DataReader.GetInt64(0)));
                ins.Add(new InsUpdateMagic("article", new UField("stock", data.DataReader.GetInt32(2), "+"), data.DataReader.GetInt64(1)));
            });
            // Headers are marked closed in the same batch as their details. A second Cloture finds
            // no open header and so adds no stock twice. The Annulation and Force arguments are
            // not read here.
            foreach (long no in nos)
                ins.Add(new InsUpdateMagic("entmvt", new Field("maj", (int)OpMaj.Cloture), no));
            ContexteMetier.SendToReplicateur(ins, RepPriorities.TransactionCur, JobTypes.Procedure);
        }
    }
}
