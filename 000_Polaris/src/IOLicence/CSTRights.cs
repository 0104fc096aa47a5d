namespace IOLicence
{
	public enum CSTRights
	{
		Access,
		SuppressionMagasinAlpine
	}
}
