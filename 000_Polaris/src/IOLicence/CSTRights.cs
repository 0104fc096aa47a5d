namespace IOLicence
{
	public enum CSTRights
	{
		Access,
		SuppressionMagasinAlpine,
		Fonction_TachesAutomatisees,
		CST_UNDETERMINED,
		Write,
		modifier_ordre_facture,
		modification_ordre_facture
	}
}
