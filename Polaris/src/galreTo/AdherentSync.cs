/*
 * Holds one adherent's synchronisation settings as public fields with defaults: endpoint,
 * credentials, store list, register number and flags for importing references and orders or
 * exporting orders.
 */
using System.Collections.Generic;

namespace galreTo 
{
    public class AdherentSync
    {
        public long No_Reglement = 0;
        public long No_Port = 0;
        public long No_Vendeur = 0;
        public bool ImportationCde = false;

        public string URL = "https://tests.service.example:8443";
        public string UserName = "";
        public string Password = "";
        public string Code_Adherent = "";
        /// <summary>
        /// Starts as an empty list, not null, so stores can be added without creating it first.
        /// </summary>
        public List<string> Magasins = new List<string>();
        public string No_Param_Referencier = "";
        public int Caisse = 99;
        public bool ImportationRef = true;
        public bool ExportationCde = true;
        public long No_Magasin = 16384;
    }
}
