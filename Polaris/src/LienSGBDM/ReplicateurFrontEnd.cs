using Npgsql;
using TemplateObjet.API;

namespace LienSGBDM
{
	// Le lien du poste de travail à son serveur (SGBDM.Replicateur) : son hôte, le service web et sa session, l'utilisateur et les droits de son profil
	public class ReplicateurFrontEnd
	{
		private Polaris.Utilisateur _Utilisateur;
		private WebAPI _WebAPI;

		public string Host
		{
			// Read again from the current user's connection string on every access.
			get { return new NpgsqlConnectionStringBuilder(Polaris.Utilisateur.Courant.ChaineConnexion).Host; }
		}

		// Le service web du paramètre WebServiceURI, une session par utilisateur
		public WebAPI WebAPI
		{
			get
			{
				// Rebuilt when the current user changes, compared by reference, and also on the
				// first read, since _Utilisateur starts null.
				if (_Utilisateur != Polaris.Utilisateur.Courant)
				{
					_WebAPI = new ContexteFrontEnd(null).WebAPI;
					_Utilisateur = Polaris.Utilisateur.Courant;
				}
				return _WebAPI;
			}
		}

		// Le service du poste : il n'est jamais isolé de son serveur ici
		public ReplicateurFrontEnd CurrentService
		{
			get { return this; }
		}

		public bool IsolatedMode
		{
			get { return false; }
		}

		// Sans clé de licence : le moins que le code permet, un magasin
		public IOLicence.Licence CurrentLicence { get; } = new IOLicence.Licence();

		public Parametre.ParamsUtilisateur CurrentUser
		{
			// Read from Parametre on every access; nothing is cached here.
			get { return Parametre.CurrentUser.Params; }
		}

		// CurrentRights[droit] : le profil a ce droit
		public Polaris.Utilisateur CurrentRights
		{
			get { return Polaris.Utilisateur.Courant; }
		}
	}
}
