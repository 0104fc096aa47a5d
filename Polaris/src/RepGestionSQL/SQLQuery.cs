/*
 * One SQL statement with an identifier that is handed back in each result.
 */
namespace RepGestionSQL
{
	public class SQLQuery
	{
		public SQLQuery(int UID, string SQL)
		{
			this.UID = UID;
			this.SQL = SQL;
		}

		public int UID { get; }
		public string SQL { get; }
	}
}
