/*
 * A static class declaring no members, so it holds no constants.
 */
namespace ralrifen_Systeme
{
	public static class Constantes
	{
	}
}
