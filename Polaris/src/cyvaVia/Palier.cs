/*
 * A plan tier: a threshold in Valeur paired with the Gain it earns, plus a deletion flag and an
 * identifier.
 */
namespace cyvaVia
{
    public class Palier
    {
        /// <summary>
        /// Comparison delegate for List.Sort that orders tiers by ascending Valeur and treats equal
        /// thresholds as ties.
        /// </summary>
        public static int SortByQte(Palier x, Palier y) { if (x.Valeur < y.Valeur) return -1; if (x.Valeur > y.Valeur) return 1; return 0; }

        public int Valeur;
        public decimal Gain;
        public string NoPalier = "";

        public bool Deleted = false;

        public Palier(int Valeur)
        {
            this.Valeur = Valeur;
        }
    }

}
