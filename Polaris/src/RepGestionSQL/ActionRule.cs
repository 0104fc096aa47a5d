namespace RepGestionSQL
{
	// Règle de suppression d'une clé étrangère (RESTRICT se lit comme NO ACTION).
	public enum ActionRule
	{
		/// <summary>
		/// RESTRICT is also read as Nothing.
		/// </summary>
		Nothing,
		Cascade,
		SetToNull,
		SetToDefault
	}
}
