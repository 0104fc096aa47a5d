namespace RepGestionBase.Replication
{
	// Clé d'une ligne qu'une autre instruction du lot écrit : vide ("") jusqu'à ce que celle qui écrit la ligne de sa table la renseigne.
	public class MagicField : Field
	{
		/// <summary>
		/// Pass "" to have the number filled in; any other value is written as it is.
		/// </summary>
		public MagicField(string Nom, string Valeur) : base(Nom, Valeur)
		{
		}
	}
}
