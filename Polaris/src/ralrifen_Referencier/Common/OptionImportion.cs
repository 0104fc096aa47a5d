using System.ComponentModel;

namespace ralrifen_Referencier.Common
{
	// Les options d'une importation que l'on règle par un bouton (TagBouton) ; <CatN> : le nom de la catégorie N du poste
	public enum OptionImportion
	{
		/// <summary>
		/// The first eleven names must match TBouton names, since TagBouton.Return maps by name;
		/// LigneDebut, ChampNiveau1 and Separateur have no button.
		/// </summary>
		[Description("Arrondi des prix")]
		Arrondi,
		[Description("Correspondance des <Cat1>")]
		Categorie1,
		[Description("Correspondance des <Cat2>")]
		Categorie2,
		[Description("Correspondance des <Cat3>")]
		Categorie3,
		[Description("Correspondance des <Cat4>")]
		Categorie4,
		[Description("Correspondance des collections")]
		Collection,
		[Description("Correspondance des magasins")]
		Magasin,
		[Description("Correspondance des marques")]
		Marque,
		[Description("Correspondance des saisons")]
		Saison,
		[Description("Correspondance des RFS")]
		RFS,
		[Description("Paramétrage EDI")]
		EDI,
		[Description("Première ligne des données")]
		LigneDebut,
		[Description("Champ brut des <Niv1>")]
		ChampNiveau1,
		[Description("Séparateur des colonnes")]
		Separateur
	}
}
