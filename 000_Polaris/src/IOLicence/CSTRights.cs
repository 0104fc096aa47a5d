namespace IOLicence
{
	public enum CSTRights
	{
		Access,
		SuppressionMagasinAlpine,
		Fonction_TachesAutomatisees,
		modifier_ordre_facture,
		modification_ordre_facture,
		CST_UNDETERMINED,
		Write,
		Fonction_Facturation
	}
}
