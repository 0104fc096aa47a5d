using LienSGBDM;
using TemplateObjet.ParamsControl;

namespace Parametre
{
	public class ParamsUtilisateur
	{
		public readonly string No_Profil;
		public readonly LocalComportement LocalComportement;
		// Le jeton de licence du profil : aucun sans licence
		public IOLicence.TokenKind? ProfilToken { get; }

		public ParamsUtilisateur(Polaris.Utilisateur Utilisateur)
		{
			No_Profil = Utilisateur.NoProfil;
			LocalComportement = new LocalComportement(new ContexteFrontEnd(null).UserParams);
		}
	}
}
