using PdfSharp.Pdf;

namespace CustomReports
{
	// Le document PDF où s'impriment des CustomReport, chaque page barrée de TexteSpecimen quand Specimen.
	public class CustomReportFormater
	{
		public bool Specimen { get; }
		public string TexteSpecimen { get; }
		/// <summary>
		/// Every report rendered into this formater ends up in this one document, which Save writes
		/// out.
		/// </summary>
		public PdfDocument Document { get; } = new PdfDocument();

		public CustomReportFormater(bool Specimen, string TexteSpecimen)
		{
			this.Specimen = Specimen;
			this.TexteSpecimen = TexteSpecimen;
		}

		public void Save(string Fichier)
		{
			Document.Save(Fichier);
		}
	}
}
