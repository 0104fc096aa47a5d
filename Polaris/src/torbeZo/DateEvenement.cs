using System.ComponentModel;

namespace torbeZo
{
    /// <summary>
    /// Date d'un évènement du client, dont chaque partie peut manquer (0 : inconnue)
    /// </summary>
    [Description("Date d'un évènement (jour, mois, année : chacun facultatif)")]
    public class DateEvenement
    {
        [Description("Jour")]
        public int? Jour;
        [Description("Mois")]
        public int? Mois;
        [Description("Année")]
        public int? Annee;

        /// <summary>
        /// Parts of zero or less become null. Example: (14, 7, 0) gives Jour 14, Mois 7 and no
        /// Annee.
        /// </summary>
        public DateEvenement(int Jour, int Mois, int Annee)
        {
            this.Jour = Jour > 0 ? Jour : (int?)null;
            this.Mois = Mois > 0 ? Mois : (int?)null;
            this.Annee = Annee > 0 ? Annee : (int?)null;
        }
    }
}
