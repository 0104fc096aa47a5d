/*
 * Names equal OptionImportion's Arrondi to EDI, because TagBouton.Return parses by name.
 */
namespace ralrifen_Referencier.Common
{
	public enum TBouton
	{
		Arrondi,
		Categorie1,
		Categorie2,
		Categorie3,
		Categorie4,
		Collection,
		Magasin,
		Marque,
		Saison,
		RFS,
		EDI
	}
}
