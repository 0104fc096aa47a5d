using RepGestionBase;

namespace Ventes
{
    // Les paramètres de la vente, lus à l'ouverture de la caisse
    public static class ParamVente
    {
        /// <summary>
        /// Starts with the defaults, so code that reads it before Charge still gets options.
        /// </summary>
        public static OptionVente OptionVente { get; private set; } = new OptionVente();

        public static void Charge(ContexteMetier Contexte)
        {
            string xml = Contexte.UserParams.GetParametre("OptionVente");
            // An empty or missing parameter gives the default options instead of parsing empty
            // XML.
            OptionVente = string.IsNullOrEmpty(xml) ? new OptionVente() : (OptionVente)OptionVente.LoadFromXMLWithError(xml);
        }
    }
}
