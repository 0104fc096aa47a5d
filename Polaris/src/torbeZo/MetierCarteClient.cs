using System;
using System.Collections.Generic;
using System.Linq;
using RepCommon;
using RepCommon.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace torbeZo
{
    /// <summary>
    /// La carte de fidélité d'un client : ses codes, sa validité, ses points (ceux de la carte, et les points flottants
    /// datés, valables les mois_points mois de son type de carte) et ses compteurs depuis le dernier bonus.
    /// </summary>
    public class MetierCarteClient : CMetier
    {
        /// <summary>
        /// The card is loaded with its codecarte and pointcarte rows as child tables, and
        /// quarantaine is forced to read only.
        /// </summary>
        private class Ref_Carte : TRefTable
        {
            public Ref_Carte()
                : base("carte")
            {
                EvConstruction += delegate (object sender, EventArgsConstruction e)
                {
                    new TClassTables(e.Parent, new TRefTable("codecarte"));
                    new TClassTables(e.Parent, new TRefTable("pointcarte"));
                    e.Parent.Comportement.Force(TypeRW.R, "quarantaine");
                };
            }
        }

        /// <summary>
        /// Un code de la carte
        /// </summary>
        public class CodeCarte : MetierData
        {
            public CodeCarte(TClassTable CodeCarte)
                : base(CodeCarte)
            {
            }

            public string Code
            {
                get { return (string)Classe["code"]; }
            }
        }

        private TClassTable _Carte;
        // Les mois de validité des points flottants du type de la carte (null : toujours)
        private int? _MoisPoints;
        private bool _Facture;

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Carte = new TClassTable(Parent, new Ref_Carte(), ContexteCMetier);
            return new TClassTable[] { _Carte };
        }

        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            return new List<int>();
        }

        public static MetierCarteClient LoadFromCarte(ContexteMetier ctx, long no_carte)
        {
            MetierCarteClient carte = new MetierCarteClient();
            carte._Charge(ctx, no_carte);
            return carte;
        }

        /// <summary>
        /// Reloads the card, then reads facture and mois_points from its typecarte. A card with no
        /// type sends "= NULL", which no row matches. Then facture falls back to false and
        /// _MoisPoints stays null, so floating points never expire.
        /// </summary>
        private void _Charge(ContexteMetier ctx, long? no_carte)
        {
            Load(ctx, new ChampWhere("carte", string.Format("carte.no_carte = {0}", no_carte)));
            _Facture = ctx.SqlQueryScalar<bool?>(string.Format("SELECT facture FROM typecarte WHERE no_typecarte = {0}", _Carte["no_typecarte"] ?? "NULL")) ?? false;
            _MoisPoints = ctx.SqlQueryScalar<int?>(string.Format("SELECT mois_points FROM typecarte WHERE no_typecarte = {0}", _Carte["no_typecarte"] ?? "NULL"));
        }

        public long? GetCarteClientNoCarte()
        {
            return (long?)_Carte["no_carte"];
        }

        public long? GetCarteClientNoMembre()
        {
            return (long?)_Carte["no_membre"];
        }

        // Une carte qui permet de facturer (typecarte.facture)
        public bool IsFacture()
        {
            return _Facture;
        }

        public List<CodeCarte> GetCodes()
        {
            return _Carte.GetTables("codecarte").Select(c => new CodeCarte(c)).ToList();
        }

        public DateTime? GetMetaCarteDateValidite()
        {
            return (DateTime?)_Carte["date_validite"];
        }

        public DateTime? GetCarteClientDatePassage()
        {
            return (DateTime?)_Carte["date_passage"];
        }

        /// <summary>
        /// A null counter reads as zero, here and in the two getters below.
        /// </summary>
        public decimal GetMetaCarteVente()
        {
            return (decimal?)_Carte["vente"] ?? 0;
        }

        public int GetMetaCarteNArticle()
        {
            return (int?)_Carte["n_article"] ?? 0;
        }

        public int GetMetaCarteNPassage()
        {
            return (int?)_Carte["n_passage"] ?? 0;
        }

        /// <summary>
        /// Les points de la carte à la date, avec les points flottants acquis et encore valables ce jour-là
        /// </summary>
        public int GetMetaCartePointFlottantRestant(DateTime Date)
        {
            // A row counts from date_points up to, but not including, date_points plus mois
            // months. For example, points acquired on 15 January with mois_points 3 count through
            // 14 April and not on 15 April. Points dated after Date do not count yet.
            int? mois = _MoisPoints;
            int points = (int?)_Carte["n_point"] ?? 0;
            foreach (TClassTable p in _Carte.GetTables("pointcarte"))
            {
                // date_points is cast without a null check, so every pointcarte row needs a date.
                DateTime acquis = (DateTime)p["date_points"];
                if (acquis <= Date && (mois == null || acquis.AddMonths(mois.Value) > Date))
                    points += (int)p["n_point"];
            }
            return points;
        }

        /// <summary>
        /// Ajoute des points à la carte (ajoutés à ceux de la base), ou, datés, des points flottants ; puis relit la carte
        /// </summary>
        public void AddPoints(ContexteMetier ctx, int NbPoints, DateTime? DatePoints)
        {
            // Without a date, n_point is incremented on the stored value ("+") rather than
            // overwritten. With a date, a pointcarte row is inserted at that day, with the time
            // dropped.
            Instruction instruction = DatePoints == null ? new InsUpdateMagic("carte", new UField("n_point", NbPoints, "+"), GetCarteClientNoCarte())
                : (Instruction)new InstructionInsert("pointcarte", new[] { new Field("no_carte", GetCarteClientNoCarte()), new Field("date_points", DatePoints.Value.Date), new Field("n_point", NbPoints) });
            ctx.SendToReplicateur(instruction, RepPriorities.NormalPRO, JobTypes.Procedure);
            // The card and its types are read again from the base; the in-memory rows are not
            // patched.
            _Charge(ctx, GetCarteClientNoCarte());
        }
    }
}
