namespace norteRo.Metier.Mouvement
{
	/// <summary>
	/// Un écart relevé par un contrôle : son message, erreur ou avertissement
	/// </summary>
	public class MetierDiff
	{
		public string Message;
		/// <summary>
		/// True for an error, false for a warning.
		/// </summary>
		public bool Erreur;

		public MetierDiff(string message, bool erreur)
		{
			Message = message;
			Erreur = erreur;
		}
	}
}
