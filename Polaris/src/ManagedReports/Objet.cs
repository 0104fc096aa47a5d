namespace ManagedReports
{
	// Les documents édités : leur titre et le rapport qui les met en page
	public static class Objet
	{
		public enum TitreObjetDef
		{
			TITRE_TICKET_ZENBEVAN
		}

		public class ReportParam
		{
			public TitreObjetDef Titre { get; private set; }
			// Le nom du rapport (.rpt)
			public string Rapport { get; private set; }
			public string[] Options { get; private set; } = new string[0];

			public static ReportParam EditionObjetDefToReportParam(TitreObjetDef Titre)
			{
				// Only the title is set. Rapport stays null and Options empty.
				return new ReportParam { Titre = Titre };
			}

			public static ReportParam AddParam(ReportParam Param, string Rapport, object Filtre, string[] Options)
			{
				// Returns a new instance and leaves Param unchanged.
				return new ReportParam { Titre = Param.Titre, Rapport = Rapport, Options = Options };
			}
		}
	}
}
