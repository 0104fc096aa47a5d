/*
 * One column of a table, known only by its name.
 */
namespace RepGestionSQL
{
	public class DescriptionChamp
	{
		public string Nom { get; }

		public DescriptionChamp(string Nom)
		{
			this.Nom = Nom;
		}
	}
}
