using System.ComponentModel;

namespace ralrifen_Referencier.Common
{
	// Les champs d'un fichier importé ; <CatN>, <NivN> : les noms des catégories et niveaux du poste
	public enum TypeChamp
	{
		/// <summary>
		/// Values follow declaration order, Categorie1 = 0 to Niveau4 = 7; inserting a member
		/// shifts those after it.
		/// </summary>
		[Description("<Cat1>")]
		Categorie1,
		[Description("<Cat2>")]
		Categorie2,
		[Description("<Cat3>")]
		Categorie3,
		[Description("<Cat4>")]
		Categorie4,
		[Description("<Niv1>")]
		Niveau1,
		[Description("<Niv2>")]
		Niveau2,
		[Description("<Niv3>")]
		Niveau3,
		[Description("<Niv4>")]
		Niveau4
	}
}
