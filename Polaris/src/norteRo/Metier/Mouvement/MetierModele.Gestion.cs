/*
 * Builds and saves a product model as a tree of rows: the modele row, its critmod rows, and under
 * each critmod its dispotaille and article rows, linked through the construction events of the
 * reference-table classes. Callers fill the tree through the setters and the CritMod wrapper.
 * Labels given without a number are only recorded, and gencods are only queued in a Gencods
 * collector. Sauvegarde then works in a fixed order: it turns labels into numbers on the rows,
 * lets the base class save the tree, and only then attaches the queued gencods, because they need
 * the critmod numbers the save assigns.
 */
using RepCommon;
using RepCommon.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;
using System;
using System.Collections.Generic;
using System.Linq;

namespace norteRo.Metier.Mouvement
{
    /// <summary>
    /// Modèle (modele), ses critères (critmod), leurs tailles (dispotaille), leurs articles par magasin (article) et leurs gencods (code / critcode)
    /// </summary>
    public partial class MetierModele
    {
        /// <summary>
        /// SetModeleTypeModeles stores the member's int value in the typemodele column.
        /// </summary>
        public enum TypeModeles
        {
            Standard = 0,
            Service = 1,
            Kit = 2
        }

        /// <summary>
        /// Reference for the modele table: when a table is built from it, the construction event
        /// hangs a critmod child collection under the new row, so a model row can hold criteria.
        /// </summary>
        private class Ref_Modele : TRefTable
        {
            public Ref_Modele()
                : base("modele")
            {
                EvConstruction += delegate (object sender, EventArgsConstruction e)
                {
                    new TClassTables(e.Parent, new Ref_CritMod());
                };
            }
        }

        /// <summary>
        /// Reference for critmod rows: its construction event gives a criterion two child
        /// collections, dispotaille and article, which AddArticle fills.
        /// </summary>
        private class Ref_CritMod : TRefTable
        {
            public Ref_CritMod()
                : base("critmod")
            {
                EvConstruction += delegate (object sender, EventArgsConstruction e)
                {
                    new TClassTables(e.Parent, new TRefTable("dispotaille"));
                    new TClassTables(e.Parent, new TRefTable("article"));
                };
            }
        }

        public partial class Modele
        {
            /// <summary>
            /// One size of a Modele: its libtaille number, the gencods it carries and two prices.
            /// </summary>
            public class Taille
            {
                public long? NoLibTaille;
                public List<string> Gencods = new List<string>();
                public decimal PCF;
                public decimal PVA;
            }

            public long? NoModele;
            public string CodeModele;
            public string LibelleModele;
            public string LibelleCritere;
            public string Categorie1, Categorie2, Categorie3, Categorie4;
            public string Niveau1, Niveau2, Niveau3, Niveau4;
            public long? NoMarque;
            public long? NoClassification;
            public long? NoGrilleTaille;
            public long? NoCollection;
            public long? NoPays;
            public string Saison;
            public TypeModeles? TypeModele;
            public decimal? Encombrement;
            public decimal? Poids;
            public decimal[] volume;
            public string Codedouane;
            public int? Unite;
            public decimal? TailleEnVente;
            public decimal? TailleEnAchat;
            public bool? PM;
            public List<Taille> Tailles = new List<Taille>();

            // Correspondances des identifiants centraux (tag) vers les numéros locaux, gardées d'un import à l'autre
            private static Dictionary<string, long> _Marque = new Dictionary<string, long>();
            private static Dictionary<string, long> _Classification = new Dictionary<string, long>();
            private static Dictionary<string, long> _GrilleTaille = new Dictionary<string, long>();
            private static Dictionary<string, long> _Pays = new Dictionary<string, long>();
            private static Correspondances _Saison = new Correspondances();
            private static Correspondances _Collection = new Correspondances();
            private static Correspondances _Tailles = new Correspondances();

            // La clé null (un modèle sans saison ou sans collection, une taille sans numéro) y est lue comme "", qui cherche la même ligne
            private class Correspondances : Dictionary<string, long>
            {
                /// <summary>
                /// Only these hiding members map null to "". Because they are declared with new, a
                /// call made through a Dictionary&lt;string, long&gt; reference goes to the base
                /// members, and a null key throws there.
                /// </summary>
                public new bool ContainsKey(string Cle) { return base.ContainsKey(Cle ?? ""); }
                public new long this[string Cle] { get { return base[Cle ?? ""]; } }
                public new void Add(string Cle, long No) { base.Add(Cle ?? "", No); }
            }

            /// <summary>
            /// A null code is read as "" and upper-cased before it is joined with the label and the
            /// four levels.
            /// </summary>
            public override string ToString()
            {
                return FormatString.SansChaineVide((CodeModele ?? "").ToUpper(), LibelleModele, Niveau1, Niveau2, Niveau3, Niveau4);
            }
        }

        /// <summary>
        /// Un critère du modèle : niveaux, saison, collection, prix différenciés par taille, articles
        /// </summary>
        public class CritMod
        {
            /// <summary>
            /// _CritMod is the critmod row this wrapper edits. _Modele is the owning business
            /// object, whose _Libelles receives labels to resolve at save.
            /// </summary>
            internal TClassTable _CritMod;
            private MetierModele _Modele;

            internal CritMod(MetierModele Modele, TClassTable Critmod)
            {
                _Modele = Modele;
                _CritMod = Critmod;
            }

            public long? No_CritMod
            {
                get { return (long?)_CritMod["no_critmod"]; }
            }

            /// <summary>
            /// A known number is written straight into no_niveauN. Otherwise the label is parked in
            /// the owner's _Libelles under (row, "niveauN"), and Sauvegarde later looks it up in
            /// table niveauN and writes no_niveauN. For example, SetNiveau(2, null, "Robe") ends
            /// with no_niveau2 holding the number of "robe".
            /// </summary>
            public void SetNiveau(int Niveau, long? No, string Libelle)
            {
                if (No != null)
                    _CritMod["no_niveau" + Niveau] = No;
                else
                    _Modele._Libelles[new Tuple<TClassTable, string>(_CritMod, "niveau" + Niveau)] = Libelle;
            }

            public void SetLibelle(string Libelle) { _CritMod["libelle"] = Libelle; }
            public void SetSaison(long? NoSaison) { _CritMod["no_saison"] = NoSaison; }
            public void SetCollection(long? NoCollection) { _CritMod["no_collection"] = NoCollection; }
            public void SetPrixDif(bool PrixDif) { _CritMod["pm"] = PrixDif; }

            /// <summary>
            /// L'article de la taille dans le magasin (créé s'il manque) et ses prix
            /// </summary>
            public void AddArticle(ContexteMetier ContexteMetier, long NoMagasin, long NoLibTaille, decimal PA, decimal PCF, decimal PVA)
            {
                // The size must exist in dispotaille before an article uses it. The row is added
                // only when no dispotaille has this libtaille yet, so repeated calls do not
                // duplicate it.
                TClassTables dispos = _CritMod.GetTables("dispotaille");
                if (!dispos.Any(d => Equals(d["no_libtaille"], NoLibTaille)))
                    dispos.AddNewClassTable()["no_libtaille"] = NoLibTaille;
                TClassTables articles = _CritMod.GetTables("article");
                // An article is keyed by store and size. An existing one is reused and only its
                // prices change, so a second call for the same pair just rewrites pa, pa_hc and
                // pva.
                TClassTable article = articles.FirstOrDefault(a => Equals(a["no_magasin"], NoMagasin) && Equals(a["no_libtaille"], NoLibTaille));
                if (article == null)
                {
                    article = articles.AddNewClassTable();
                    article["no_magasin"] = NoMagasin;
                    article["no_libtaille"] = NoLibTaille;
                }
                article["pa"] = PA;
                article["pa_hc"] = PCF;
                article["pva"] = PVA;
            }
        }

        /// <summary>
        /// Les gencods à donner aux tailles des critères, écrits à la sauvegarde (un gencod existant est déplacé)
        /// </summary>
        public class Gencods
        {
            /// <summary>
            /// Each entry is (criterion, libtaille number, gencod). Entries keep their order,
            /// duplicates are kept, and each one is processed in turn at save.
            /// </summary>
            internal List<Tuple<CritMod, long, string>> _Liste = new List<Tuple<CritMod, long, string>>();

            /// <summary>
            /// Returns the same collector, so calls can be chained.
            /// </summary>
            public Gencods AddGencod(CritMod CritMod, long NoLibTaille, string Gencod)
            {
                _Liste.Add(new Tuple<CritMod, long, string>(CritMod, NoLibTaille, Gencod));
                return this;
            }
        }

        private TClassTable _Modele;
        /// <summary>
        /// The criterion that GetCritMod() works on. AddCritMod and LoadFromCritMod set it; when it
        /// is null, the first criterion is used.
        /// </summary>
        private TClassTable _Courant;
        /// <summary>
        /// Created by the first AddGencod and dropped once Sauvegarde has sent the gencods.
        /// </summary>
        private Gencods _Gencods;
        /// <summary>
        /// Labels waiting for a number, keyed by the row to update and the table to search. Each
        /// one ends up as no_&lt;table&gt; on that row.
        /// </summary>
        private Dictionary<Tuple<TClassTable, string>, string> _Libelles = new Dictionary<Tuple<TClassTable, string>, string>();
        /// <summary>
        /// Écrit par l'import des modèles du serveur central
        /// </summary>
        public bool _Importation;

        public MetierModele()
            : base()
        {
            TransactionClient = true;
        }

        /// <summary>
        /// Called by the base class to build the root. Building it with Ref_Modele is what brings
        /// in the critmod, dispotaille and article collections.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Modele = new TClassTable(Parent, new Ref_Modele(), ContexteCMetier);
            return new TClassTable[] { _Modele };
        }

        /// <summary>
        /// Every failed rule is listed, so codes 1 and 2 can come back together. An empty list
        /// means the model passes.
        /// </summary>
        [ErreurAttribut("1 : Le code du modèle est vide\r\n 2 : La marque est manquante")]
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            List<int> er = new List<int>();
            if (string.IsNullOrEmpty(GetModeleCode_Modele()))
                er.Add(1);
            if (_Modele["no_marque"] == null)
                er.Add(2);
            return er;
        }

        public static MetierModele LoadFromCritMod(ContexteMetier ContexteMetier, long No_CritMod)
        {
            // A critmod number that matches no row reads as null, which becomes 0, so the model
            // numbered 0 is loaded.
            MetierModele metier = LoadFromModeleOnly(ContexteMetier, Convert.ToInt64(ContexteMetier.SQLReader($"SELECT no_modele FROM critmod WHERE no_critmod = {No_CritMod}") ?? 0L), false);
            // Makes the loaded criterion current. If it is not in the loaded tree, _Courant stays
            // null and GetCritMod falls back to the first criterion.
            metier._Courant = metier._Modele.GetTables("critmod").FirstOrDefault(c => Equals(c["no_critmod"], No_CritMod));
            return metier;
        }

        public static MetierModele LoadFromModeleOnly(ContexteMetier ContexteMetier, long No_Modele, bool Verrou)
        {
            MetierModele metier = new MetierModele();
            metier.Load(ContexteMetier, new ChampWhere("modele", $"modele.no_modele = {No_Modele}"));
            return metier;
        }

        /// <summary>
        /// Un nouveau critère du modèle
        /// </summary>
        public TClassTable AddCritMod()
        {
            // The new row becomes the current criterion, so the following GetCritMod() calls edit
            // it.
            _Courant = _Modele.GetTables("critmod").AddNewClassTable();
            return _Courant;
        }

        public CritMod GetCritMod()
        {
            // Returns null when the model has no criterion at all.
            return GetCritMod(_Courant ?? _Modele.GetTables("critmod").FirstOrDefault());
        }

        public CritMod GetCritMod(TClassTable CritMod)
        {
            return CritMod == null ? null : new CritMod(this, CritMod);
        }

        public long GetTaille(long NoLibTaille)
        {
            return NoLibTaille;
        }

        public Gencods AddGencod(ContexteMetier ContexteMetier, bool Type1, bool Supprime)
        {
            // Every call returns the same collector until Sauvegarde clears it, so gencods added
            // across several calls are saved together.
            return _Gencods ?? (_Gencods = new Gencods());
        }

        public long? GetModeleNoModele() { return (long?)_Modele["no_modele"]; }
        public string GetModeleCode_Modele() { return (string)_Modele["code_modele"]; }
        /// <summary>
        /// Stored trimmed and lower-cased (" AB12 " becomes "ab12"). Null stays null, which
        /// ListCheckData reports as error 1.
        /// </summary>
        public void SetModeleCode_Modele(string Code) { _Modele["code_modele"] = Code?.Trim().ToLower(); }
        public long? GetModeleGrilleTaille() { return (long?)_Modele["no_grille_taille"]; }
        public void SetModeleGrilleTaille(long? No) { _Modele["no_grille_taille"] = No; }
        public void SetModeleMarque(long? No) { _Modele["no_marque"] = No; }
        public void SetModeleClassification(long? No) { _Modele["no_classification"] = No; }
        public void SetModeleLibelle(string Libelle) { _Modele["libelle"] = Libelle; }
        public void SetModelePays(long? No) { _Modele["no_pays"] = No; }
        public void SetModeleGroupeTaxe(long No) { _Modele["no_groupe_taxe"] = No; }
        public void SetModeleEtiquette(long No) { _Modele["no_etiquette"] = No; }
        public void SetModeleTypeModeles(TypeModeles Type) { _Modele["typemodele"] = (int)Type; }
        public void SetModeleEncombrement(decimal Encombrement) { _Modele["encombrement"] = Encombrement; }
        /// <summary>
        /// Only kg is converted: 1.5 kg is stored as 1500. Any other unit is stored as given.
        /// </summary>
        public void SetModelePoids(decimal Poids, UnitePoid Unite) { _Modele["poids"] = Unite == UnitePoid.kg ? Poids * 1000 : Poids; }
        /// <summary>
        /// The array needs at least three values. A shorter one throws partway through, after
        /// volume1 (and perhaps volume2) has already been written.
        /// </summary>
        public void SetModeleVolume(decimal[] Volume) { _Modele["volume1"] = Volume[0]; _Modele["volume2"] = Volume[1]; _Modele["volume3"] = Volume[2]; }
        public void SetModeleCodeDouane(string Code) { _Modele["codedouane"] = Code; }
        public void SetModeleUnite(int Unite) { _Modele["unite"] = Unite; }
        public int? GetModeleUnite() { return (int?)_Modele["unite"]; }
        public void SetModeleTailleEnVente(decimal Taille, int? Unite) { _Modele["tailleenvente"] = Taille; }
        public void SetModeleTailleEnAchat(decimal Taille, int? Unite) { _Modele["tailleenachat"] = Taille; }

        /// <summary>
        /// Works the same way as CritMod.SetNiveau: a missing number parks the label, which
        /// Sauvegarde resolves in table categorieN.
        /// </summary>
        public void SetModeleCategorie(int Niveau, long? No, string Libelle)
        {
            if (No != null)
                _Modele["no_categorie" + Niveau] = No;
            else
                _Libelles[new Tuple<TClassTable, string>(_Modele, "categorie" + Niveau)] = Libelle;
        }

        // Le numéro du libellé (en minuscules) dans sa table, la ligne créée s'il n'y est pas
        private static long _Reference(ContexteMetier ContexteMetier, string Table, string Libelle)
        {
            // The label is trimmed and lower-cased before both lookup and insert, so " Robe " and
            // "robe" reach the same row. AddSlash escapes it for the SQL text.
            string libelle = StringSQL.AddSlash((Libelle ?? "").Trim().ToLower());
            // ORDER BY 1 LIMIT 1 picks the smallest number when several rows share the label.
            string sql = $"SELECT no_{Table} FROM {Table} WHERE libelle = '{libelle}' ORDER BY 1 LIMIT 1";
            object no = ContexteMetier.SQLReader(sql);
            if (no == null)
            {
                // A missing label is inserted through the replicator, and the same query is run
                // again to read the new number. If that still finds nothing, Convert.ToInt64 of
                // null returns 0.
                ContexteMetier.SendToReplicateur(new InstInsertToUpdateMagic(Table, new[] { "libelle" }, new Field("libelle", (Libelle ?? "").Trim().ToLower())), RepPriorities.Normal, JobTypes.Default);
                no = ContexteMetier.SQLReader(sql);
            }
            return Convert.ToInt64(no);
        }

        /// <summary>
        /// Écrit le modèle, ses critères, tailles et articles, puis les gencods
        /// </summary>
        public override void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
        {
            // Labels are resolved before the base save, so the no_ columns they fill are written
            // together with the rows.
            foreach (var libelle in _Libelles)
                libelle.Key.Item1["no_" + libelle.Key.Item2] = _Reference(ContexteMetier, libelle.Key.Item2, libelle.Value);
            _Libelles.Clear();
            // Gencods are handled after this save because new criteria only get their no_critmod
            // here.
            base.Sauvegarde(ContexteMetier, Reload);
            if (_Gencods == null)
                return;
            Instructions ins = new Instructions();
            foreach (var g in _Gencods._Liste)
            {
                // Finds the dispotaille row for the gencod's criterion and size. If there is none,
                // the field carries null.
                object no_dispotaille = ContexteMetier.SQLReader($"SELECT no_dispotaille FROM dispotaille WHERE no_critmod = {g.Item1.No_CritMod} AND no_libtaille = {g.Item2}");
                Field[] critcode = { new Field("no_critmod", g.Item1.No_CritMod), new Field("no_libtaille", g.Item2), new Field("no_dispotaille", no_dispotaille) };
                // Only codes of type 1 are looked up, and new codes are created with type 1.
                object no_code = ContexteMetier.SQLReader($"SELECT no_code FROM code WHERE code = '{StringSQL.AddSlash(g.Item3)}' AND type = 1");
                // For a code that already exists, critcode is written with no_code as its key, so
                // the code's link is carried over to this criterion and size rather than added a
                // second time.
                if (no_code != null)
                    ins.Add(new InstInsertToUpdateMagic("critcode", new[] { "no_code" }, critcode.Concat(new[] { new Field("no_code", no_code) }).ToArray()));
                else
                {
                    // A new code is inserted with its critcode row nested under it. The nested row
                    // carries an empty no_code, the same way the nested rows in these files leave
                    // their parent key empty.
                    InstructionInsert code = new InstructionInsert("code", new Field[] { new Field("code", g.Item3), new Field("type", 1) });
                    code.Instructions.Add(new InstructionInsert("critcode", critcode.Concat(new[] { new Field("no_code", "") }).ToArray()));
                    ins.Add(code);
                }
            }
            // Cleared before sending, so a later Sauvegarde does not send these gencods again.
            _Gencods = null;
            ContexteMetier.SendToReplicateur(ins, RepPriorities, JobTypes.Procedure);
        }
    }
}
