using LoadResources;

namespace RepMetier.Gestion
{
	// Les bulles d'erreur d'une vente en gros
	public static class VenteEnGros
	{
		public static class HotSpotIndex
		{
			/// <summary>
			/// Each index reuses the message's number.
			/// </summary>
			public const long ETAT = (long)EnumMessages.DonneeInvalide;
			public const long REMISE_GLOBALE = (long)EnumMessages.InformationManquante;
		}
	}
}
