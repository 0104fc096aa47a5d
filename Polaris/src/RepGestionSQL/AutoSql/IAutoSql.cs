namespace RepGestionSQL.AutoSql
{
	// Objet lu par AutoSqlQuery : ses champs marqués AutoSqlAttribute
	public interface IAutoSql
	{
	}
}
