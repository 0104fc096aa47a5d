using System;
using NetworkLayer.Utilitaires;
using TemplateObjet;

namespace galreTo
{
    public class CronArgsAGFSFD : TemplateObjet.SerializableXml<CronArgsAGFSFD>
    {

		public VNWURL URL = new VNWURL();

		public string EmailSubject = "";
		public string EmailAddress = "";
		/// <summary>
		/// Defaults to DateTime.MaxValue, a date the current time never reaches.
		/// </summary>
		public DateTime SynchroTotal = DateTime.MaxValue;
        public string NoAdherent = "";
        /// <summary>
        /// Created here, so it is not null by default.
        /// </summary>
        public AdherentSync AdherentSync = new AdherentSync();


        // Parametres par defaut des couleurs, matieres et taille pour la creation des Articles 
        public int Couleur = 2;
        public int Matiere = 1;
        public int TailleBis = 4;

    }
}
