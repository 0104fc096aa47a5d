using System.Data.Common;

namespace RepGestionSQL
{
	// Tient lieu du pool donné en servant toujours la connexion ouverte d'un traitement, que les lecteurs ne ferment pas.
	public class SqlDirectConnection : ISqlConnectionsPool
	{
		private DbConnection _Connexion;

		public SqlDirectConnection(ISqlConnectionsPool Pool, DbConnection Connexion)
		{
			_Connexion = Connexion;
		}

		public DbConnection GetConnection()
		{
			return _Connexion;
		}

		/// <summary>
		/// Does nothing, so the connection stays open for the rest of the work. Whoever owns it
		/// closes it.
		/// </summary>
		public void ReleaseConnection(DbConnection Connexion)
		{
		}
	}
}
