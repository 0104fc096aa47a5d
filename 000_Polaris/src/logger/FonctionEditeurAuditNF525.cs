namespace logger
{
	public enum FonctionEditeurAuditNF525
	{
		Maintenance
	}
}
