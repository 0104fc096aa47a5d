namespace RepCommon
{
	// Donnée de transformation que reçoivent les procédures de formatage des colonnes
	public interface IDonneeTransform
	{
	}
}
