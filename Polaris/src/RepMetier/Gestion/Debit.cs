using LoadResources;

namespace RepMetier.Gestion
{
	// Les bulles d'erreur d'un débit
	public static class Debit
	{
		public static class HotSpotIndex
		{
			/// <summary>
			/// The index reuses the message's number.
			/// </summary>
			public const long NUMERO_DEBIT = (long)EnumMessages.AucuneLigneAFacturer;
		}
	}
}
