/*
 * Loads one adresses row through the CMetier table framework. It returns the row's text fields as
 * strings, using an empty string when a field is null, and returns the country number as a
 * nullable long.
 */
using System.Collections.Generic;
using RepGestionBase;
using RepMetier;

namespace torbeZo
{
    /// <summary>
    /// Une adresse (adresses), choisie pour une facture
    /// </summary>
    public class MetierAdresses : CMetier
    {
        TClassTable _Adresses;

        protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
        {
            _Adresses = new TClassTable(Parent, new TRefTable("adresses"), ContexteCMetier);
            return new TClassTable[] { _Adresses };
        }

        /// <summary>
        /// No check is applied, so the list of data errors is always empty.
        /// </summary>
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            return new List<int>();
        }

        public static MetierAdresses LoadFromAdresses(ContexteMetier Contexte, long No_Adresses)
        {
            MetierAdresses adresses = new MetierAdresses();
            // No_Adresses is a long, so the condition text holds only a number.
            adresses.Load(Contexte, new ChampWhere("adresses", "adresses.no_adresses = " + No_Adresses));
            return adresses;
        }

        /// <summary>
        /// A null column gives an empty string, so these getters never return null text, unlike
        /// GetAdressesNoPays.
        /// </summary>
        string _Texte(string Champ) { return (string)_Adresses[Champ] ?? ""; }

        public string GetAdressesAdresse1() { return _Texte("adresse1"); }
        public string GetAdressesAdresse2() { return _Texte("adresse2"); }
        public string GetAdressesAdresse3() { return _Texte("adresse3"); }
        public string GetAdressesCodePostal() { return _Texte("code_postal"); }
        public string GetAdressesVille() { return _Texte("ville"); }
        public long? GetAdressesNoPays() { return (long?)_Adresses["no_pays"]; }
    }
}
