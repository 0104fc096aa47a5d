/*
 * Receives goods against supplier orders. The lines still open on the chosen orders are loaded,
 * and received quantities are summed per model and size. Sauvegarde then spreads each sum over the
 * matching order lines in order-then-line number, putting any surplus on the last matching line.
 * Each order that gets a quantity has its own receipt (MetierEntrer), created lazily in _Detail
 * from the settings stored by the Set methods, so those setters must run before Sauvegarde.
 * Sauvegarde also queues qt_liv increments on detcde and entcde for the replicator. Cloture then
 * closes every receipt and marks the served orders whose delivered quantity covers ordered minus
 * cancelled.
 */
using LoadResources;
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
    /// Réception sur commandes fournisseur : les quantités reçues sont réparties sur les lignes commandées (dans l'ordre des commandes),
    /// un bon d'entrée par commande ; ce qui dépasse va à la première commande du modèle
    /// </summary>
    public class MetierRecCde
    {
        /// <summary>
        /// One open order detail line as read by AddEntCde. Reste is ordered minus cancelled minus
        /// already delivered, so it is negative when more was delivered than was still due.
        /// </summary>
        private class LigneCde
        {
            public long NoEntCde;
            public long NoFournisseur;
            public long NoDetCde;
            public long NoCritmod;
            public long NoLibtaille;
            public int Reste;
            /// <summary>
            /// Order purchase price, copied to the receipt detail as PCF and, multiplied by
            /// _CoefPa, as PA.
            /// </summary>
            public decimal PA;
        }

        private List<long> _NoEntCdes = new List<long>();
        /// <summary>
        /// Open lines in the order the query returns them (order number, then detail number);
        /// Sauvegarde distributes quantities in this order.
        /// </summary>
        private List<LigneCde> _Lignes = new List<LigneCde>();
        /// <summary>
        /// Received quantity per "critmod-libtaille" key, summed by Add.
        /// </summary>
        private Dictionary<string, int> _Recus = new Dictionary<string, int>();
        /// <summary>
        /// One receipt per order number, created only when a quantity is allocated to that order.
        /// </summary>
        private Dictionary<long, MetierEntrer> _Entrees = new Dictionary<long, MetierEntrer>();
        private long? _NoMagasin;
        private string _Memo;
        private string _Libelle;
        private DateTime _DateEnt = DateTime.Today;
        private long _NoCollection;
        /// <summary>
        /// A coefficient of 1 leaves the receipt PA equal to the order price.
        /// </summary>
        private decimal _CoefPa = 1;
        private TypeMvt _FlagType = TypeMvt.MvtEntrerCdeSolde;

        /// <summary>
        /// Cancelled orders are filtered out by the query. Each call appends to _Lignes, so orders
        /// from several calls are merged, and an order passed in two calls has its lines added
        /// twice.
        /// </summary>
        public void AddEntCde(ContexteMetier ContexteMetier, List<long> NoEntCdes)
        {
            _NoEntCdes.AddRange(NoEntCdes);
            // The remaining quantity is computed in SQL: ordered 10, cancelled 2, delivered 3
            // gives Reste 5.
            ContexteMetier.SQLReader($@"SELECT e.no_entcde, e.no_fournisseur, d.no_detcde, l.no_critmod, a.no_libtaille, d.qt_cde - d.qt_ann - d.qt_liv, d.pa
FROM detcde AS d LEFT JOIN ligcde AS l USING(no_ligcde) LEFT JOIN entcde AS e USING(no_entcde) LEFT JOIN article AS a USING(no_article)
WHERE e.no_entcde IN({StringSQL.GenerationIN(NoEntCdes)}) AND e.annulation = false ORDER BY e.no_entcde, d.no_detcde", delegate (SQLReaderResult data)
            {
                _Lignes.Add(new LigneCde { NoEntCde = data.DataReader.GetInt64(0), NoFournisseur = data.DataReader.GetInt64(1), NoDetCde = data.DataReader.GetInt64(2), NoCritmod = data.DataReader.GetInt64(3),
                    NoLibtaille = data.DataReader.GetInt64(4), Reste = data.DataReader.GetInt32(5), PA = data.DataReader.GetDecimal(6) });
            });
        }

        public void SetMagasinReception(long? NoMagasin) { _NoMagasin = NoMagasin; }
        public void SetAllMemo(string Memo) { _Memo = Memo; }
        public void SetAllLibelle(string Libelle) { _Libelle = Libelle; }
        public void SetAllDateEnt(DateTime DateEnt) { _DateEnt = DateEnt; }
        public void SetDefautNoCollection(long NoCollection) { _NoCollection = NoCollection; }
        public void SetAllCoefPa(decimal CoefPa) { _CoefPa = CoefPa; }
        public void SetAllFlagType(TypeMvt FlagType) { _FlagType = FlagType; }

        /// <summary>
        /// Quantities for the same model and size accumulate: Add(7, 3, 2) then Add(7, 3, 4) leaves
        /// 6 under key "7-3", and a negative qte lowers the sum.
        /// </summary>
        public void Add(long no_critmod, long no_libtaille, int qte)
        {
            string cle = $"{no_critmod}-{no_libtaille}";
            _Recus[cle] = (_Recus.ContainsKey(cle) ? _Recus[cle] : 0) + qte;
        }

        /// <summary>
        /// Concatenates the header numbers of every receipt; the result is empty until Sauvegarde
        /// has created receipts.
        /// </summary>
        public IEnumerable<long> GetNoEntetes()
        {
            return _Entrees.Values.SelectMany(e => e.GetNoEntetes()).ToList();
        }

        /// <summary>
        /// Un bon d'entrée par commande servie, les commandes mises à jour de ce qui est livré
        /// </summary>
        public void Sauvegarde(ContexteMetier ContexteMetier, object Progression)
        {
            Instructions ins = new Instructions();
            foreach (var recu in _Recus)
            {
                // Rebuilds the two ids from the key written by Add.
                string[] cle = recu.Key.Split('-');
                long no_critmod = long.Parse(cle[0]), no_libtaille = long.Parse(cle[1]);
                // Matching lines keep _Lignes order, so lower order numbers are served first. With
                // no matching line the received quantity is booked nowhere.
                List<LigneCde> lignes = _Lignes.Where(l => l.NoCritmod == no_critmod && l.NoLibtaille == no_libtaille).ToList();
                int reste = recu.Value;
                // A received sum of zero or less allocates nothing, and the loop ends as soon as
                // the sum is used up.
                for (int i = 0; i < lignes.Count && reste > 0; i++)
                {
                    // Each line takes at most its remaining quantity, with negative remainders
                    // counted as 0, and the last matching line takes everything left. Example: 10
                    // received over remainders 4, 3, 2 gives 4, 3, then 3. Receiving 6 over
                    // remainders 4, -1, 5 gives 4, then 0 (skipped), then 2.
                    int qte = i == lignes.Count - 1 ? reste : Math.Min(reste, Math.Max(lignes[i].Reste, 0));
                    if (qte == 0)
                        continue;
                    reste -= qte;
                    // Adds the quantity to that order's receipt before the order counters are
                    // queued.
                    _Detail(ContexteMetier, lignes[i], qte);
                    // The "+" field adds qte to qt_liv instead of overwriting it; the order header
                    // gets the same amount as its line.
                    ins.Add(new InsUpdateMagic("detcde", new UField("qt_liv", qte, "+"), lignes[i].NoDetCde));
                    ins.Add(new InsUpdateMagic("entcde", new UField("qt_liv", qte, "+"), lignes[i].NoEntCde));
                }
            }
            // Receipts are saved first, then all order updates go to the replicator as one batch.
            foreach (MetierEntrer entree in _Entrees.Values)
                entree.Sauvegarde(ContexteMetier, true);
            ContexteMetier.SendToReplicateur(ins, RepPriorities.TransactionCur, JobTypes.Procedure);
        }

        /// <summary>
        /// Allocates Qte of one order line to the receipt of its order. On first use the receipt is
        /// created with the stored store, label, memo, date, collection, coefficient and type, plus
        /// the line's supplier. _NoMagasin must be set by then, since .Value throws on null.
        /// </summary>
        private void _Detail(ContexteMetier ContexteMetier, LigneCde Ligne, int Qte)
        {
            MetierEntrer entree;
            if (!_Entrees.TryGetValue(Ligne.NoEntCde, out entree))
            {
                entree = MetierEntrer.CreateReception(ContexteMetier);
                entree.AddEntete(_NoMagasin.Value, Ligne.NoEntCde);
                entree.SetAllLibelle(_Libelle);
                entree.SetAllMemo(_Memo);
                entree.SetAllDateEnt(_DateEnt);
                entree.SetAllNoCollection(_NoCollection);
                entree.SetAllCoefPa(_CoefPa);
                entree.SetAllFlagType(_FlagType);
                entree.SetAllNoFournisseur(Ligne.NoFournisseur);
                _Entrees.Add(Ligne.NoEntCde, entree);
            }
            // Looks up the store's article for that model and size, keeping the first row.
            long? no_article = (long?)ContexteMetier.SQLReader($"SELECT no_article FROM article WHERE no_critmod = {Ligne.NoCritmod} AND no_libtaille = {Ligne.NoLibtaille} AND no_magasin = {_NoMagasin} LIMIT 1");
            MetierEntrer.Detail detail = entree.AddLigne(ContexteMetier, null, Ligne.NoCritmod, null, true)[0].AddDetail(ContexteMetier, no_article);
            detail.Qte += Qte;
            detail.PCF = Ligne.PA;
            // Example: an order price of 10.00 with coefficient 1.2 gives PA 12.00 while PCF stays
            // 10.00.
            detail.PA = Ligne.PA * _CoefPa;
        }

        /// <summary>
        /// Clôture les bons d'entrée (le stock suit) et solde les commandes entièrement livrées
        /// </summary>
        public string Cloture(ContexteMetier ContexteMetier)
        {
            foreach (MetierEntrer entree in _Entrees.Values)
                entree.Cloture(ContexteMetier, false, false);
            Instructions ins = new Instructions();
            // An order counts as fully delivered when qt_liv >= qt_cde - qt_ann, e.g. ordered 10,
            // cancelled 2, delivered 8. Only orders that received something in this object are
            // checked.
            List<long> soldees = ContexteMetier.SqlQueryListInt64($"SELECT no_entcde FROM entcde WHERE no_entcde IN({StringSQL.GenerationIN(_Entrees.Keys)}) AND qt_liv >= qt_cde - qt_ann");
            foreach (long no in soldees)
                ins.Add(new InsUpdateMagic("entcde", new Field("maj", (int)OpMaj.Cloture), no));
            ContexteMetier.SendToReplicateur(ins, RepPriorities.TransactionCur, JobTypes.Procedure);
            // The message gives the number of orders received on and how many of them were closed.
            return LoadPack.StringFormat("Réception sur {0} commande(s), {1} soldée(s)", _Entrees.Count, soldees.Count);
        }
    }
}
