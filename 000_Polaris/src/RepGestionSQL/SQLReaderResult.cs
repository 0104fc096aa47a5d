using System.Data;

namespace RepGestionSQL
{
	public class SQLReaderResult
	{
		public IDataReader DataReader { get; }

		public SQLReaderResult(IDataReader DataReader)
		{
			this.DataReader = DataReader;
		}
	}
}
