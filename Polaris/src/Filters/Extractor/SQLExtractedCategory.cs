namespace Filters.Extractor
{
	// Une colonne d'une table de la requête, sur laquelle un critère peut porter
	public class SQLExtractedCategory
	{
		public readonly string Table;
		public readonly string Champ;

		/// <summary>
		/// Champ is the column name without its "table." prefix.
		/// </summary>
		public SQLExtractedCategory(string Table, string Champ)
		{
			this.Table = Table;
			this.Champ = Champ;
		}
	}
}
