/*
 * Reads the workstation's behaviour settings from an IParamsValues by parameter name, on every
 * property access, with no caching in this class. Integers go through Entier with a default value.
 * Flags are true only for the exact text "true". Labels fall back to a default text. OptionClient
 * and CodeBarresParams are new objects on each read, built from the same values, so changing them
 * changes no parameter.
 */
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

		/// <summary>
		/// A missing name or unparsable text gives Defaut: with TailleDefaut set to abc, the result
		/// is 30.
		/// </summary>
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
			// Compared exactly, so True, TRUE or 1 all read as false.
			get { return _Valeurs.GetParametre("ActiveLimiteDeBrowse") == "true"; }
		}

		public string PaysDefaut
		{
			// Gives empty text rather than null when PaysDefaut is missing.
			get { return _Valeurs.GetParametre("PaysDefaut") ?? ""; }
		}

		// Lecture des codes-barres : Partiel (sans la clé de contrôle), PrologBase (codage calcodage)
		public CodeBarresParams ParamCodeBarres
		{
			// Both flags are read on each access into a fresh object.
			get { return new CodeBarresParams { Partiel = _Valeurs.GetParametre("CodeBarresPartiel") == "true", PrologBase = _Valeurs.GetParametre("CodeBarresPrologBase") == "true" }; }
		}

		public class CodeBarresParams
		{
			public bool Partiel;
			public bool PrologBase;
		}

		// Les transferts entre magasins passent par le dépôt (magasin.code_depot) de l'émetteur
		public bool OptionsRRTParDepot
		{
			get { return _Valeurs.GetParametre("OptionsRRTParDepot") == "true"; }
		}

		public int TaxeDefault
		{
			get { return Entier("TaxeDefault", 1); }
		}

		public int EtiquetteDefault
		{
			get { return Entier("EtiquetteDefault", 1); }
		}

		// Décimales des prix calculés
		public int TailleDecimal
		{
			get { return Entier("TailleDecimal", 2); }
		}

		// Les noms des catégories des articles (paramètres Categorie1..4) et des niveaux de la classification (PClassifications)
		public string Categorie1 { get { return Categorie(1); } }
		public string Categorie2 { get { return Categorie(2); } }
		public string Categorie3 { get { return Categorie(3); } }
		public string Categorie4 { get { return Categorie(4); } }
		public string Niveau1 { get { return Niveau(1); } }
		public string Niveau2 { get { return Niveau(2); } }
		public string Niveau3 { get { return Niveau(3); } }
		public string Niveau4 { get { return Niveau(4); } }

		private string Categorie(int No)
		{
			// Without a Categorie2 parameter, the label is Catégorie 2.
			return _Valeurs.GetParametre("Categorie" + No) ?? "Catégorie " + No;
		}

		private string Niveau(int No)
		{
			// The classification levels are fetched again on each call.
			ralrifen_Systeme.PolarisParam.PClassifications.Niveau[] niveaux = ralrifen_Systeme.PolarisParam.PClassifications.GetParametreClassification(_Valeurs).ParametreClassification;
			// Index No itself is used when it is below the array length; with three entries,
			// Niveau3 falls back to Niveau 3.
			return No < niveaux.Length ? niveaux[No].Nom : "Niveau " + No;
		}

		public OptionClient OptionClient
		{
			// Shares the same IParamsValues, so client options read the same parameter values.
			get { return new OptionClient(_Valeurs); }
		}

		/// <summary>
		/// Fonts are set in code, one ThemeParams per instance, and are not taken from the
		/// parameters.
		/// </summary>
		public readonly ThemeParams Theme = new ThemeParams();

		public class ThemeParams
		{
			public Font ParamsFontFenetre = new Font("Microsoft Sans Serif", 8.25F);
			public Font ParamsFontEntete = new Font("Microsoft Sans Serif", 8.25F);
			public Font ParamsFontLigne = new Font("Microsoft Sans Serif", 8.25F);
		}

		// Libellés et affichage (TypeUtilisation) des classifications, niveaux et tarifs : paramètres du poste
		public enum TypeUtilisation
		{
			/// <summary>
			/// visible is the first member, so its int value 0 equals the default of the U*
			/// properties below.
			/// </summary>
			visible,
			invisible,
			non_visible
		}

		private string Libelle(string Nom, string Defaut)
		{
			// Unlike Entier, any text that is present is used, even an empty one.
			return _Valeurs.GetParametre(Nom) ?? Defaut;
		}

		public string TarificationA { get { return Libelle("TarificationA", "Tarif A"); } }
		public string TarificationB { get { return Libelle("TarificationB", "Tarif B"); } }
		public string TarificationC { get { return Libelle("TarificationC", "Tarif C"); } }
		public string TarificationD { get { return Libelle("TarificationD", "Tarif D"); } }
		public string TarificationE { get { return Libelle("TarificationE", "Tarif E"); } }
		public string TarificationF { get { return Libelle("TarificationF", "Tarif F"); } }
		public int TypeMagasin { get { return Entier("TypeMagasin", 0); } }
		public int TypeMembre { get { return Entier("TypeMembre", 0); } }
		public int TypeVendeur { get { return Entier("TypeVendeur", 0); } }
		public int UCategorie1 { get { return Entier("UCategorie1", 0); } }
		public int UCategorie2 { get { return Entier("UCategorie2", 0); } }
		public int UCategorie3 { get { return Entier("UCategorie3", 0); } }
		public int UCategorie4 { get { return Entier("UCategorie4", 0); } }
		public int UNiveau1 { get { return Entier("UNiveau1", 0); } }
		public int UNiveau2 { get { return Entier("UNiveau2", 0); } }
		public int UNiveau3 { get { return Entier("UNiveau3", 0); } }
		public int UNiveau4 { get { return Entier("UNiveau4", 0); } }
		public int ULibCritere { get { return Entier("ULibCritere", 0); } }
		public int ULibModeles { get { return Entier("ULibModeles", 0); } }
		public int USous_Famille { get { return Entier("USous_Famille", 0); } }
		public int UTarificationA { get { return Entier("UTarificationA", 0); } }
		public int UTarificationB { get { return Entier("UTarificationB", 0); } }
		public int UTarificationC { get { return Entier("UTarificationC", 0); } }
		public int UTarificationD { get { return Entier("UTarificationD", 0); } }
		public int UTarificationE { get { return Entier("UTarificationE", 0); } }
		public int UTarificationF { get { return Entier("UTarificationF", 0); } }
	}
}
