namespace RepCommon
{
	// Comportement forcé d'une colonne d'un objet métier.
	public enum TypeRW
	{
		// Lue, jamais écrite par l'objet
		R,
		// Écrite directement en base par d'autres (la quarantaine) : ni lue ni écrite par l'objet
		eAccesDirect
	}
}
