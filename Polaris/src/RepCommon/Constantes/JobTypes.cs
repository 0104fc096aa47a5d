namespace RepCommon.Constantes
{
	// Nature d'un travail envoyé au réplicateur
	public enum JobTypes
	{
		/// <summary>
		/// Implicit values 0 to 3; inserting a member shifts the later ones.
		/// </summary>
		Default,
		FullPrty,
		Procedure,
		PersonnalApiJob
	}
}
