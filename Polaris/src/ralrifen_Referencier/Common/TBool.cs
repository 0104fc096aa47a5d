/*
 * Two-valued flag in which Non is 0 and Oui is 1.
 */
namespace ralrifen_Referencier.Common
{
	public enum TBool
	{
		Non,
		Oui
	}
}
