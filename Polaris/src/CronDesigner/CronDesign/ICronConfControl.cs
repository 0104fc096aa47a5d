namespace CronDesigner.CronDesign
{
	// Contrôle d'édition des arguments XML d'une tâche planifiée, nommé par son PluginCronTache.
	public interface ICronConfControl
	{
		void LoadFromString(string XML);
		string SaveToString();
		/// <summary>
		/// Called only after the task row has been written.
		/// </summary>
		void PostData(string NoProfil);
	}
}
