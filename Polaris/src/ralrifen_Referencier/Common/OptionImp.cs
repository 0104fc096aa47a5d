/*
 * DefDefautArrondi returns a new Arrondi on every call.
 */
namespace ralrifen_Referencier.Common
{
	public static class OptionImp
	{
		public static Arrondi DefDefautArrondi()
		{
			return new Arrondi();
		}
	}
}
