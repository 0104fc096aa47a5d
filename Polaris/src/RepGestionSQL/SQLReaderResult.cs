/*
 * What each DatasTraitment handler receives: the reader over one query's rows, usable only during
 * the handler, and that query.
 */
using System.Data;

namespace RepGestionSQL
{
	public class SQLReaderResult
	{
		public IDataReader DataReader { get; }
		public SQLQuery Query { get; }

		public SQLReaderResult(IDataReader DataReader, SQLQuery Query)
		{
			this.DataReader = DataReader;
			this.Query = Query;
		}
	}
}
