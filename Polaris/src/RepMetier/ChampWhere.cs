namespace RepMetier
{
	// Une condition SQL sur une table (nommée sans alias : "saison.no_saison = 5").
	public class ChampWhere
	{
		public string Table { get; }
		/// <summary>
		/// Inserted into the SQL as is, with no alias on the table.
		/// </summary>
		public string Where { get; }

		public ChampWhere(string Table, string Where)
		{
			this.Table = Table;
			this.Where = Where;
		}
	}
}
