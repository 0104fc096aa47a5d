using System.Globalization;
using LoadResources;
using NetworkLayer.Utilitaires;
using VReport.Formaters;
using VReport.Renderer;

namespace ManagedReports.Cron
{
	// La sortie d'un rapport d'une tâche planifiée : sa culture, le filtre de ce qu'il couvre, où l'envoyer.
	public class CronArgsReport
	{
		// {y}, {m}, {d}, {h}, {i} : année, mois, jour, heure et minute de l'édition
		public string Name = "";
		/// <summary>
		/// Defaults to the name of LoadPack.CurrentCulture, "fr-FR".
		/// </summary>
		public string RenderCultureCode = LoadPack.CurrentCulture.Name;
		// Filtre XML (Filters.UserFilterComponent) de ce que couvre le rapport
		public string Filters = "";
		public string EmailSubject = "";
		public VNWURL FTP_URL = new VNWURL();
		public string EmailAddress = "";
		public string NoDestinataire = "";
		public string Destinataires = "";

		public void ApplyOptions(VReport.VReport Report)
		{
			// RenderCultureCode must be a valid IETF tag. An unknown one makes
			// GetCultureInfoByIetfLanguageTag throw.
			Report.RenderCulture = CultureInfo.GetCultureInfoByIetfLanguageTag(RenderCultureCode);
		}

		// Ces arguments n'ont pas d'options de mise en page : le PDF garde la sienne.
		public void AdvFormat(PDF Renderer, PrintableFormater Formater)
		{
		}
	}
}
