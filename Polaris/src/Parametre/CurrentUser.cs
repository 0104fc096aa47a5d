/*
 * Caches the current user's parameters and preferences, rebuilding both whenever
 * Polaris.Utilisateur.Courant differs from the user they were built for.
 */
namespace Parametre
{
	// L'utilisateur du poste de travail : ses paramètres et ses préférences, lus à sa connexion
	public static class CurrentUser
	{
		private static Polaris.Utilisateur _Utilisateur;
		private static ParamsUtilisateur _Params;
		private static TemplateObjet.ConfortParams _ConfortParams;

		private static void Lit()
		{
			// The user is recorded last, so if either constructor throws, the next read tries
			// again.
			if (_Utilisateur != Polaris.Utilisateur.Courant)
			{
				_Params = new ParamsUtilisateur(Polaris.Utilisateur.Courant);
				_ConfortParams = new TemplateObjet.ConfortParams(Polaris.Utilisateur.Courant.Login);
				_Utilisateur = Polaris.Utilisateur.Courant;
			}
		}

		public static ParamsUtilisateur Params
		{
			get { Lit(); return _Params; }
		}

		public static TemplateObjet.ConfortParams ConfortParams
		{
			get { Lit(); return _ConfortParams; }
		}
	}
}
