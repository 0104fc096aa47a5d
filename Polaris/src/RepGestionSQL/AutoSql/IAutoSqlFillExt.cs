namespace RepGestionSQL.AutoSql
{
	// Objet que la lecture complète une fois ses champs remplis
	public interface IAutoSqlFillExt
	{
		/// <summary>
		/// Called by Remplit after every marked field has been set from the row.
		/// </summary>
		void PostFill();
	}
}
