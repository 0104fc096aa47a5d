namespace IOLicence
{
	public enum CSTRights
	{
		Access,
		SuppressionMagasinAlpine,
		Fonction_TachesAutomatisees,
		CST_UNDETERMINED,
		Write
	}
}
