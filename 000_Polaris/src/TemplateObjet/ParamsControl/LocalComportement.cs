using System.Drawing;

namespace TemplateObjet.ParamsControl
{
	// Le comportement du poste de travail : les paramètres (table parametre) des listes et des fiches, et sa présentation
	public class LocalComportement
	{
		private IParamsValues _Valeurs;

		public LocalComportement(IParamsValues Valeurs)
		{
			_Valeurs = Valeurs;
		}

		private int Entier(string Nom, int Defaut)
		{
			int valeur;
			return int.TryParse(_Valeurs.GetParametre(Nom), out valeur) ? valeur : Defaut;
		}

		public int TailleDefaut
		{
			get { return Entier("TailleDefaut", 30); }
		}

		public int NombreMaxTaille
		{
			get { return Entier("NombreMaxTaille", 30); }
		}

		public int LimteDeBrowse
		{
			get { return Entier("LimteDeBrowse", 1000); }
		}

		public bool ActiveLimiteDeBrowse
		{
			get { return _Valeurs.GetParametre("ActiveLimiteDeBrowse") == "true"; }
		}

		public string PaysDefaut
		{
			get { return _Valeurs.GetParametre("PaysDefaut") ?? ""; }
		}

		public OptionClient OptionClient
		{
			get { return new OptionClient(_Valeurs); }
		}

		public readonly ThemeParams Theme = new ThemeParams();

		public class ThemeParams
		{
			public Font ParamsFontFenetre = new Font("Microsoft Sans Serif", 8.25F);
			public Font ParamsFontEntete = new Font("Microsoft Sans Serif", 8.25F);
			public Font ParamsFontLigne = new Font("Microsoft Sans Serif", 8.25F);
		}
	}
}
