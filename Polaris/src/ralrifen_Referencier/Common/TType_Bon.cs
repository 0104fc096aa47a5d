/*
 * An empty enum; default 0 is its only value.
 */
namespace ralrifen_Referencier.Common
{
	public enum TType_Bon
	{
	}
}
