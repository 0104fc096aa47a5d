using System.ComponentModel;
using System.Linq;

namespace torbeZo
{
    /// <summary>
    /// Un numéro de téléphone, tel que saisi ; Numero le donne sans séparateurs
    /// </summary>
    [Description("Numéro de téléphone")]
    public class Telephone
    {
        private string _Saisi;
        private string _Numero;

        public Telephone(string Numero)
        {
            _Saisi = Numero;
        }

        /// <summary>
        /// Les chiffres du numéro, précédés de « + » s'il est international
        /// </summary>
        [Description("Numéro (chiffres, « + » initial pour un numéro international)")]
        public string Numero
        {
            get
            {
                // Computed on first read and then cached; a null entry stays null. "+" counts only
                // as the first non-blank character. For example, " +33 (0)1 23" gives "+330123".
                if (_Numero == null && _Saisi != null)
                    _Numero = (_Saisi.Trim().StartsWith("+") ? "+" : "") + new string(_Saisi.Where(char.IsDigit).ToArray());
                return _Numero;
            }
        }
    }
}
