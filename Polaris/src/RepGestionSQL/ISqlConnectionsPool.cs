using System.Data.Common;

namespace RepGestionSQL
{
	// Fournit aux lecteurs une connexion ouverte, qu'ils rendent après usage.
	public interface ISqlConnectionsPool
	{
		DbConnection GetConnection();
		/// <summary>
		/// SQLDirectReader gives each connection back here in a finally block, even when a query
		/// throws.
		/// </summary>
		void ReleaseConnection(DbConnection Connexion);
	}
}
