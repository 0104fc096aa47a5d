namespace logger
{
	// Codes d'erreur des traitements, par module.
	public static class UEG
	{
		/// <summary>
		/// Each value is a key of UEG_Exception._Messages, so a new member needs a message there.
		/// </summary>
		public enum TFSSAISON
		{
			COLLECTION_DATE = 0x06000001,
			COLLECTION_YEAR = 0x06000002
		}
	}
}
