namespace RepMetier
{
	// Ce que reçoivent les lignes que crée NewClass : l'objet métier qui les tient.
	public class ContexteCMetier
	{
		/// <summary>
		/// The object that holds the rows, available to the lines NewClass creates.
		/// </summary>
		public CMetier Metier { get; }

		public ContexteCMetier(CMetier Metier)
		{
			this.Metier = Metier;
		}
	}
}
