/*
 * Declares no named members, so only the value 0 exists.
 */
namespace ralrifen_Referencier.Common
{
	public enum TEncoding
	{
	}
}
