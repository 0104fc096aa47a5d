using LienSGBDM;
using TemplateObjet.ParamsControl;

namespace Parametre
{
	public class ParamsUtilisateur
	{
		public readonly string No_Profil;
		public readonly LocalComportement LocalComportement;

		public ParamsUtilisateur(Polaris.Utilisateur Utilisateur)
		{
			No_Profil = Utilisateur.NoProfil;
			LocalComportement = new LocalComportement(new ContexteFrontEnd(null).UserParams);
		}
	}
}
