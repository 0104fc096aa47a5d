namespace TemplateObjet.API
{
	// Les données d'un appelant du service web, gardées d'un appel à l'autre ; null efface la clé.
	public interface IWebServiceSession
	{
		/// <summary>
		/// DefaultValue is returned when Key holds nothing.
		/// </summary>
		T GetData<T>(string Key, T DefaultValue);
		void SetData<T>(string Key, T Value);
	}
}
