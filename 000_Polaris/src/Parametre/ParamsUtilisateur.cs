using LienSGBDM;
using TemplateObjet.ParamsControl;

namespace Parametre
{
	public class ParamsUtilisateur
	{
		public readonly string No_Profil;
		public readonly LocalComportement LocalComportement;
		// Les paramètres (table parametre) que les formats des colonnes lisent
		public readonly IParamsValues UserParams;
		// Le jeton de licence du profil : aucun sans licence
		public IOLicence.TokenKind? ProfilToken { get; }

		public ParamsUtilisateur(Polaris.Utilisateur Utilisateur)
		{
			No_Profil = Utilisateur.NoProfil;
			UserParams = new ContexteFrontEnd(null).UserParams;
			LocalComportement = new LocalComportement(UserParams);
		}
	}
}
