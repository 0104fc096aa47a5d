/*
 * Options for the plan results report: a page per entity (off by default), a detailed view (on)
 * and the beneficiary, which defaults to Vendeur.
 */
using System.ComponentModel;

namespace cyvaVia
{
    public class ResultsGueltesOptions
    {
        public bool UnePageParEntite = false;
        public bool Detailed = true;
        public BeneficiaireGueltes Beneficiaire = BeneficiaireGueltes.Vendeur;
    }

    public enum BeneficiaireGueltes { 
        [Description("Le magasin est le bénéficiaire de la guelte")]
        Magasin,
        [Description("Le vendeur est le bénéficiaire de la guelte")]
        Vendeur
    }
    
}
