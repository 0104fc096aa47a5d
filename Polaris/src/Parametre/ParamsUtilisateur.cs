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
		// Le magasin de l'utilisateur (utilisateur.no_magasin)
		public readonly string No_Magasin;

		public ParamsUtilisateur(Polaris.Utilisateur Utilisateur)
		{
			No_Profil = Utilisateur.NoProfil;
			UserParams = new ContexteFrontEnd(null).UserParams;
			LocalComportement = new LocalComportement(UserParams);
			// current_user is the database login. A null store gives "".
			No_Magasin = System.Convert.ToString(new ContexteFrontEnd(null).SqlQueryScalar<long?>("SELECT no_magasin FROM utilisateur WHERE login = current_user"));
		}

		// Un paramètre entier (table parametre), 0 sans valeur
		public int GetInt32(string Nom)
		{
			int valeur;
			// A missing or non-integer value gives 0: "12" gives 12, "abc" gives 0.
			return int.TryParse(UserParams.GetParametre(Nom), out valeur) ? valeur : 0;
		}

		public object GetValue(string Nom)
		{
			// Always an int, through GetInt32.
			return GetInt32(Nom);
		}

		public string FormatDecimal(decimal Valeur)
		{
			// Two decimals, rounded, with the thread culture's separator: 3.456 gives 3.46.
			return Valeur.ToString("0.00");
		}
	}
}
