namespace RepMetier
{
	// Une vue métier sur une ligne d'un objet.
	public class MetierData
	{
		/// <summary>
		/// The line this view reads from and writes to.
		/// </summary>
		protected TClassTable Classe { get; }

		public MetierData(TClassTable Classe)
		{
			this.Classe = Classe;
		}
	}
}
