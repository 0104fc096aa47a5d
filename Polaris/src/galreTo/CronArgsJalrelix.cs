/*
 * Holds a scheduled job's arguments as public fields, with the class passing itself as the type
 * argument to its SerializableXml base.
 */
using RepGestionBase.Classes;
using RepGestionBase.Personalisateur;
using System.Xml.Serialization;
using TemplateObjet;

namespace galreTo
{
    public class CronArgsJalrelix : SerializableXml<CronArgsJalrelix>
    {
        public bool SynchroTotal;
        /// <summary>
        /// Starts as a new instance, so a freshly constructed object never has a null URL.
        /// </summary>
        public NetworkLayer.Utilitaires.VNWURL URL = new NetworkLayer.Utilitaires.VNWURL();
        public string EmailSubject = "";
        public string EmailAddress = "";
        public AdherentSync AdherentSync = new AdherentSync();
    }
}
