/*
 * Kinds of parameter value, numbered from TexteLibre at 0 to TTypeMvt at 9.
 */
namespace ralrifen_Referencier.Common
{
	public enum TypeParam
	{
		TexteLibre,
		ChampBrut,
		Oui_Non,
		Separateur,
		Bouton,
		Encoding,
		TypeDate,
		NormeEDI,
		TTypeBon,
		TTypeMvt
	}
}
