namespace RepCommon.Constantes
{
	// Le genre de travail d'un envoi au réplicateur (un seul site ici : il est appliqué de même).
	public enum JobTypes
	{
		Procedure,
		PersonnalApiJob
	}
}
