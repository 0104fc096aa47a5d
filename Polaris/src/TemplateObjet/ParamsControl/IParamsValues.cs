namespace TemplateObjet.ParamsControl
{
	public interface IParamsValues
	{
		/// <summary>
		/// Returns null when the parameter is absent. Callers apply their own default.
		/// </summary>
		string GetParametre(string Nom);
		// Filtre imposé à l'utilisateur (XML de Filters.UserFilterComponent), "" s'il n'en a pas
		string XmlFilter { get; }
		LocalComportement LocalComportement { get; }
		SystemCaches.SystemCache SystemCache { get; }
	}
}
