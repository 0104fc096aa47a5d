/*
 * Holds the settings for the scheduled task in TacheTFS, which hands them to Clean and checks
 * GeneralResyncAfterTraitment once cleaning ends. The list and filter start non-null and Annee
 * starts at 10.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using TemplateObjet;

namespace solreVo
{
    public class CronArgsTFS : SerializableXml<CronArgsTFS>
    {
        public bool TraitementArticle;
        public bool TraitementTableArticle;
        public bool GeneralResyncAfterTraitment;
        public bool RelicatCde;

        public bool TraitementBon;
        public int MoisBon;
        public bool TraitementCarteP;
        public int MoisCarteP;

        public bool TraiementClient;
        public bool Photo;

        public bool Barres;
        public int MoisBarres;

        public bool Journaux;
        public int MoisJournaux;

        public bool Historique;

        public List<string> ListeDesCollection = new List<string>();
        public string FiltreXMLClient = "";
        public int Annee = 10;
    }
}
