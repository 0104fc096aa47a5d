using System;
using System.Data.Common;

namespace RepGestionSQL
{
	// Le pool d'un contexte : des copies ouvertes de sa connexion (le fournisseur garde les connexions rendues en réserve).
	public class SqlConnectionsPool : ISqlConnectionsPool
	{
		private DbConnection _Modele;
		private BaseSchema _BaseSchema;

		// Le schéma de la base, lu à la première demande.
		public BaseSchema BaseSchema
		{
			// Reads the schema over the model connection itself, which must be open by then.
			get { return _BaseSchema ?? (_BaseSchema = new BaseSchema(_Modele)); }
		}

		public SqlConnectionsPool(DbConnection Modele)
		{
			_Modele = Modele;
		}

		public DbConnection GetConnection()
		{
			// The provider's connection must implement ICloneable. Each call opens a new copy, and
			// ReleaseConnection disposes it.
			DbConnection connexion = (DbConnection)((ICloneable)_Modele).Clone();
			connexion.Open();
			return connexion;
		}

		public void ReleaseConnection(DbConnection Connexion)
		{
			Connexion.Dispose();
		}
	}
}
