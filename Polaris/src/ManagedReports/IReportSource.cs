using CustomReports;
using RepGestionBase;

namespace ManagedReports
{
	// Un objet qui se met en page pour un rapport nommé
	public interface IReportSource
	{
		/// <summary>
		/// Builds the formatter for the report that Param names, from the context and the call's
		/// parameters.
		/// </summary>
		CustomReportFormater Rapport(ContexteMetier Contexte, Objet.ReportParam Param, object[] Parametres);
	}
}
