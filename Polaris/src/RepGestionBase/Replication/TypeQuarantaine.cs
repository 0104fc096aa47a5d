namespace RepGestionBase.Replication
{
	/// <summary>
	/// InstructionQuarantaine treats any value other than Quarantaine or Restauration as a delete
	/// of a row in quarantine.
	/// </summary>
	public enum TypeQuarantaine
	{
		// La ligne passe en quarantaine (quarantaine = 1) : elle est supprimée pour l'utilisateur.
		Quarantaine,
		// La ligne en quarantaine est jetée : supprimée de la base.
		JeterQuarantaine,
		// La ligne sort de quarantaine (quarantaine = 0)
		Restauration
	}
}
