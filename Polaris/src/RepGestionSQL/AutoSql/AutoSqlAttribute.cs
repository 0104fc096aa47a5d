using System;

namespace RepGestionSQL.AutoSql
{
	// Expression SQL d'un champ ({table} : l'alias de la table dans le FROM de la requête), son libellé, s'il est la clé.
	[AttributeUsage(AttributeTargets.Field)]
	public class AutoSqlAttribute : Attribute
	{
		public string SQL { get; }
		public string L { get; }
		/// <summary>
		/// Set only by name, for example [AutoSql("{table}.no", PK = true)].
		/// </summary>
		public bool PK { get; set; }

		public AutoSqlAttribute(string SQL, string L = null)
		{
			this.SQL = SQL;
			this.L = L;
		}
	}
}
