using System.Data.Common;
using Npgsql;
using RepGestionSQL;

namespace LienSGBDM
{
	// Les connexions du poste de travail à sa base (celle de l'utilisateur connecté), ouvertes à la demande et rendues par Delock
	public class ListeConnexions : ISqlConnectionsPool
	{
		/// <summary>
		/// Each call opens a new connection; callers hand it back through ReleaseConnection or
		/// Delock.
		/// </summary>
		public DbConnection GetConnection()
		{
			return Polaris.Utilisateur.Courant.Connexion();
		}

		public void ReleaseConnection(DbConnection Connexion)
		{
			Delock(Connexion);
		}

		public void Delock(DbConnection Connexion)
		{
			// Once disposed, the connection cannot be used again.
			Connexion.Dispose();
		}

		// Réglages du planificateur de PostgreSQL pour la requête qui suit
		public void SetOptimisation(DbConnection Connexion, int Geqo_threshold, int Join_collapse_limit, int From_collapse_limit)
		{
			// The values are formatted as integers, so only numbers reach the SQL. The settings
			// last on this connection until RestaureOptimisation.
			Execute(Connexion, string.Format("SET geqo_threshold = {0}; SET join_collapse_limit = {1}; SET from_collapse_limit = {2}", Geqo_threshold, Join_collapse_limit, From_collapse_limit));
		}

		public void RestaureOptimisation(DbConnection Connexion)
		{
			// RESET returns each setting to the server default.
			Execute(Connexion, "RESET geqo_threshold; RESET join_collapse_limit; RESET from_collapse_limit");
		}

		private static void Execute(DbConnection Connexion, string SQL)
		{
			using (DbCommand command = Connexion.CreateCommand())
			{
				command.CommandText = SQL;
				command.ExecuteNonQuery();
			}
		}
	}
}
