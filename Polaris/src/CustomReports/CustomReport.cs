using RepGestionBase;
using VReport.Formaters;
using VReport.ReportDatas;
using VReport.Renderer;

namespace CustomReports
{
	// Un document imprimé : ses lignes (jeu de données VReport) et les lignes libres de son en-tête et de son pied.
	public class CustomReport
	{
		public string Nom { get; }
		public DataSet Datas { get; }
		public string[] EnTete { get; }
		public string[] PiedDePage { get; }

		public CustomReport(string Nom, DataSet Datas, string[] EnTete, string[] PiedDePage)
		{
			this.Nom = Nom;
			this.Datas = Datas;
			this.EnTete = EnTete;
			this.PiedDePage = PiedDePage;
		}

		// Ajoute ses pages au document du formateur (en spécimen si le formateur l'est).
		public void RenderInto(ContexteMetier ctx, CustomReportFormater Formater)
		{
			// Data are consolidated, then linearized with the context's progress, before
			// PrintableFormater turns them into lines.
			Datas.ConsolidateData(ctx);
			Datas.Linearize(ctx.ProgressTraitment);
			PrintableFormater lignes = new PrintableFormater();
			lignes.Render(Datas);
			// The watermark is set only when the formater is a specimen. Otherwise it stays null.
			PDF pdf = new PDF(lignes) { EnTete = EnTete, PiedDePage = PiedDePage, Filigrane = Formater.Specimen ? Formater.TexteSpecimen : null };
			pdf.RenderInto(Formater.Document);
		}
	}
}
