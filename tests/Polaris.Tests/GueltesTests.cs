using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CronDesigner.CronDesign;
using cyvaVia;
using Npgsql;
using PlugIns;
using RepGestionBase;
using RepGestionBase.Replication;
using Xunit;

namespace Polaris.Tests
{
	// 005 Gueltes: the task "Résultats des plans d'intéressements" run by the daemon on the rows of Data/gueltes.sql, the plans' upkeep, the gain rules.
	public class GueltesTests
	{
		// A plan of the table, with its paliers (valeur, gain).
		static void AddPlan(TestDatabase db, string libelle, string debut, string fin, TypeDeclencheur declencheur, TypeGain gain, string filtre, params decimal[] paliers)
		{
			// Values go into the SQL unescaped, so labels and filters must not contain single
			// quotes. The enums are stored as their numbers.
			long no = (long)db.Execute(string.Format("INSERT INTO planguelte (libelle, datedebut, datefin, filtre, typedeclencheur, typegain) VALUES ('{0}', '{1}', '{2}', '{3}', {4}, {5}) RETURNING no_planguelte",
				libelle, debut, fin, filtre, (int)declencheur, (int)gain));
			// Paliers come as (valeur, gain) pairs: 100, 5, 300, 10 gives the rows (100, 5) and
			// (300, 10). An odd count makes paliers[i + 1] run past the end and throw. The
			// invariant culture keeps the decimal point in the SQL.
			for (int i = 0; i < paliers.Length; i += 2)
				db.Execute(string.Format(System.Globalization.CultureInfo.InvariantCulture, "INSERT INTO palierguelte (no_planguelte, valeur, gain) VALUES ({0}, {1}, {2})", no, paliers[i], paliers[i + 1]));
		}

		// The task configured as the screen of scheduled tasks does it, through the control its entry names; the PDFs are copied to the returned folder.
		static string AddTask(TestDatabase db, string options)
		{
			string copies = Path.Combine(db.Folder, "rapports");
			Directory.CreateDirectory(copies);
			// Exactly one plug-in entry must name CronTaskGueltesResults as its task, or Single
			// throws.
			PluginCronTache entry = Plugin.GetAllEntries().OfType<PluginCronTache>().Single(e => e.Tache == typeof(CronTaskGueltesResults));
			// The control type is looked up by the name in the entry, inside the task's own
			// assembly; passing true makes a missing type throw rather than return null.
			ICronConfControl control = (ICronConfControl)Activator.CreateInstance(entry.Tache.Assembly.GetType(entry.ConfControl, true));
			control.LoadFromString("<CronArgsGueltes><ReportOptions><EmailAddress>direction@example.com</EmailAddress><EmailSubject>Gueltes du mois</EmailSubject><FTP_URL>file://"
				+ copies + "</FTP_URL></ReportOptions>" + options + "</CronArgsGueltes>");
			control.PostData("1");
			// Single quotes in the saved arguments are doubled so they stay inside the SQL string
			// literal.
			db.Execute("INSERT INTO crontache (classe, arguments, planification) VALUES ('cyvaVia.CronTaskGueltesResults', '" + control.SaveToString().Replace("'", "''") + "', 1440)");
			return copies;
		}

		// Runs the due tasks; the text of each PDF copied, by plan label.
		static Dictionary<string, string> Run(TestDatabase db, int smtpPort, string copies)
		{
			// Runs every due task once. Every file in the copy folder is then taken to be a PDF
			// produced by that run.
			new RepDaemon.RepDaemon(db.Conf(smtpPort)).ExecuteTachesDues();
			Dictionary<string, string> rapports = new Dictionary<string, string>();
			foreach (string file in Directory.GetFiles(copies))
			{
				// With -layout and - as output, pdftotext keeps the column layout and writes the
				// text to stdout, which is read whole.
				ProcessStartInfo s = new ProcessStartInfo("pdftotext", "-layout \"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
				using (Process p = Process.Start(s))
					rapports[Path.GetFileName(file)] = p.StandardOutput.ReadToEnd();
			}
			return rapports;
		}

		static string Line(string text, string start)
		{
			// Finds the one line whose trimmed text starts with the prefix, and throws if there
			// are none or several. It then joins its words with single spaces, so "Paris
			// 15,00" becomes "Paris 15,00" whatever the padding.
			return string.Join(" ", text.Split('\n').Single(l => l.Trim().StartsWith(start)).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		}

		[Fact]
		public void Task_MailsOnePdfPerPlan_WithTheGainsOfEachSeller()
		{
			using (TestDatabase db = new TestDatabase("gueltes.sql"))
			using (TestSmtpServer smtp = new TestSmtpServer())
			{
				AddPlan(db, "ventes de janvier", "2024-01-01", "2024-01-31", TypeDeclencheur.CAVente, TypeGain.MontantFixe, "", 100, 5, 300, 10);
				AddPlan(db, "février", "2024-02-01", "2024-02-29", TypeDeclencheur.CAPeriode, TypeGain.PourcentCA, "", 1000, 2, 5000, 3);
				string copies = AddTask(db, "<GueltesOptions><Detailed>true</Detailed></GueltesOptions>");

				Dictionary<string, string> rapports = Run(db, smtp.Port, copies);

				// The task row is expected to record no error and an empty message.
				Assert.Equal("false|", db.Execute("SELECT erreur || '|' || message FROM crontache"));
				string janvier = rapports["Rapport intéressements «ventes de janvier».pdf"];
				Assert.Contains("Rapport du plan d'intéressement «ventes de janvier»", janvier);
				// The detailed option lists each sale; amounts use a decimal comma as French
				// formatting gives.
				Assert.Equal("Débit n°3-00001 Caisse n°3 320,00 10,00", Line(janvier, "Débit n°3-00001"));
				Assert.Equal("Total Alice Martin 520,00 15,00", Line(janvier, "Total Alice Martin"));
				// The space in 1 300,00 is a thousands separator and is kept when the words are
				// rejoined.
				Assert.Equal("Total Bruno Petit 1 300,00 26,00", Line(rapports["Rapport intéressements «février».pdf"], "Total Bruno Petit"));
				string mail = smtp.Messages();
				Assert.Contains("To: direction@example.com", mail);
				Assert.Contains("Subject: Gueltes du mois", mail);
				// Lower-casing makes the header match whatever its case; splitting on it yields
				// one more piece than occurrences, so 2 means two attachments, one per plan.
				Assert.Equal(2, mail.ToLower().Split(new[] { "content-disposition: attachment" }, StringSplitOptions.None).Length - 1);
				// The tmp folder under the database folder is expected to be empty after the run.
				Assert.Empty(Directory.GetFiles(Path.Combine(db.Folder, "tmp")));
			}
		}

		[Fact]
		public void PlanFilter_RestrictsTheSales_TaskFilter_ThePlans_StoresAsBeneficiaries_OnePagePerStore()
		{
			using (TestDatabase db = new TestDatabase("gueltes.sql"))
			using (TestSmtpServer smtp = new TestSmtpServer())
			{
				AddPlan(db, "paris", "2024-01-01", "2024-01-31", TypeDeclencheur.CAVente, TypeGain.MontantFixe,
					"<Filtre><Critere Table=\"magasin\" Champ=\"no_magasin\"><Valeur>1</Valeur></Critere></Filtre>", 100, 5, 300, 10);
				AddPlan(db, "tout", "2024-01-01", "2024-01-31", TypeDeclencheur.CAVente, TypeGain.MontantFixe, "", 100, 5, 300, 10);
				AddPlan(db, "non voulu", "2024-01-01", "2024-01-31", TypeDeclencheur.CAVente, TypeGain.MontantFixe, "", 100, 5);
				string copies = AddTask(db, "<GueltesOptions><UnePageParEntite>true</UnePageParEntite><Detailed>false</Detailed><Beneficiaire>Magasin</Beneficiaire></GueltesOptions>");
				// Places a task filter into the empty Filters element. The filter is XML stored as
				// text inside XML, so its tags appear as &lt; and &gt;, and its <> operator is
				// escaped twice, as &amp;lt;&amp;gt;. The filter excludes the plan labelled non
				// voulu.
				db.Execute("UPDATE crontache SET arguments = replace(arguments, '<Filters />', '<Filters>&lt;Filtre&gt;&lt;Critere Table=\"planguelte\" Champ=\"libelle\" Operateur=\"&amp;lt;&amp;gt;\"&gt;&lt;Valeur&gt;non voulu&lt;/Valeur&gt;&lt;/Critere&gt;&lt;/Filtre&gt;</Filters>')");

				Dictionary<string, string> rapports = Run(db, smtp.Port, copies);

				// Sorting the keys makes the check independent of the order in which files were
				// listed.
				Assert.Equal(new[] { "Rapport intéressements «paris».pdf", "Rapport intéressements «tout».pdf" }, rapports.Keys.OrderBy(k => k));
				string paris = rapports["Rapport intéressements «paris».pdf"];
				// With stores as beneficiaries and the non-detailed option, each store shows one
				// line with its gain.
				Assert.Equal("Paris 15,00", Line(paris, "Paris"));
				Assert.DoesNotContain("Lyon", paris);
				string tout = rapports["Rapport intéressements «tout».pdf"];
				Assert.Equal("Lyon 10,00", Line(tout, "Lyon"));
				Assert.Equal("Total général 25,00", Line(tout, "Total général"));
				// pdftotext ends each page with a form feed, so splitting on \f and counting
				// non-blank pieces counts pages: one per store here.
				Assert.Equal(2, tout.Split('\f').Count(page => page.Trim() != ""));
			}
		}

		[Fact]
		public void SaveDuplicateDelete_WriteThePlanAndItsPaliers()
		{
			using (TestDatabase db = new TestDatabase())
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				ManageGuelte plan = new ManageGuelte(ctx.UserParams)
				{
					LibellePlan = "Soldes (Hiver)", DateDebut = new DateTime(2024, 1, 10), DateFin = new DateTime(2000, 1, 1),
					TypeDeclencheur = TypeDeclencheur.NbArtVente, TypeGain = TypeGain.PointsFixe, FiltreXML = "<Filtre />",
					ListPaliers = { new Palier(2) { Gain = 1 }, new Palier(5) { Gain = 3.5m } }
				};
				Replicateur.Applique(connection, new Instructions { plan.SavePlanGueltes(ctx.ProgressTraitment) });
				// Expected: the label lower-cased, an end date earlier than the start stored as
				// empty, and both enums stored as numbers.
				Assert.Equal("1|soldes (hiver)|2024-01-10||<Filtre />|1|3", db.Execute("SELECT concat_ws('|', no_planguelte, libelle, datedebut, coalesce(datefin::text, ''), filtre, typedeclencheur, typegain) FROM planguelte"));
				Assert.Equal("1:2=1,1:5=3.5", db.Execute("SELECT string_agg(no_planguelte || ':' || valeur || '=' || gain, ',' ORDER BY valeur) FROM palierguelte"));

				ManageGuelte lu = new ManageGuelte(ctx.UserParams);
				lu.LoadFromNoPlanGuelte(ctx.ProgressTraitment, ctx.Pool, "1");
				// Marking the first palier deleted before duplicating is expected to leave it out
				// of the copy only. Plan 1 keeps both paliers until it is itself saved.
				lu.ListPaliers[0].Deleted = true;
				Replicateur.Applique(connection, new Instructions { lu.DuplicatePlanGueltes(ctx.ProgressTraitment, new DateTime(2025, 1, 31)) });
				// The copy is expected to get a " (2)" suffix on the label and the end date passed
				// in.
				Assert.Equal("soldes (hiver) (2)|2025-01-31", db.Execute("SELECT libelle || '|' || datefin FROM planguelte WHERE no_planguelte = 2"));
				Assert.Equal("1:2=1,1:5=3.5,2:5=3.5", db.Execute("SELECT string_agg(no_planguelte || ':' || valeur || '=' || gain, ',' ORDER BY no_planguelte, valeur) FROM palierguelte"));

				lu.ListPaliers[1].Gain = 4;
				lu.ListPaliers.Add(new Palier(9) { Gain = 6 });
				// Saving plan 1 again applies the deletion, the changed gain and the new palier in
				// one set of instructions. The copy's palier stays as it was.
				Replicateur.Applique(connection, new Instructions { lu.SavePlanGueltes(ctx.ProgressTraitment) });
				Assert.Equal("1:5=4,1:9=6,2:5=3.5", db.Execute("SELECT string_agg(no_planguelte || ':' || valeur || '=' || gain, ',' ORDER BY no_planguelte, valeur) FROM palierguelte"));

				// With "0" the plan is expected to stay and only its quarantaine flag to change.
				// With "1" the row and its paliers are expected to go, leaving only the copy.
				Replicateur.Applique(connection, new Instructions { ManageGuelte.DeletePlanGuelte("1", "0") });
				Assert.Equal("1,0", db.Execute("SELECT string_agg(quarantaine::text, ',' ORDER BY no_planguelte) FROM planguelte"));
				Replicateur.Applique(connection, new Instructions { ManageGuelte.DeletePlanGuelte("1", "1") });
				Assert.Equal("2|2:5=3.5", db.Execute("SELECT (SELECT string_agg(no_planguelte::text, ',') FROM planguelte) || '|' || (SELECT string_agg(no_planguelte || ':' || valeur || '=' || gain, ',') FROM palierguelte)"));
			}
		}

		[Fact]
		public void TriggerDescription_ForAStoredNumber()
		{
			// The trigger may be given as a plain int or as the enum, and the first two arguments
			// may be null. DBNull is expected to give an empty text.
			Assert.Equal("C.A. dépassé en une seule vente", ProcedureFormatageGueltes.PTypeDeclencheurGuelte(null, null, 3));
			Assert.Equal("% d'objectif par magasin dépassé", ProcedureFormatageGueltes.PTypeDeclencheurGuelte(null, null, TypeDeclencheur.PourcentObjMagasin));
			Assert.Equal("", ProcedureFormatageGueltes.PTypeDeclencheurGuelte(null, null, DBNull.Value));
		}

		[Fact]
		public void NoPlanNumber_NoSales_AnUnknownCulture()
		{
			using (TestDatabase db = new TestDatabase("gueltes.sql"))
			using (TestSmtpServer smtp = new TestSmtpServer())
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				// An empty plan number is expected to throw ArgumentException rather than load
				// nothing.
				Assert.Throws<ArgumentException>(() => new ManageGuelte(ctx.UserParams).LoadFromNoPlanGuelte(ctx.ProgressTraitment, ctx.Pool, ""));

				AddPlan(db, "mars", "2024-03-01", "2024-03-31", TypeDeclencheur.PanierMoyen, TypeGain.MontantFixe, "", 100, 5);
				string copies = AddTask(db, "");
				// The expected total here is zero, shown as 0,00.
				Assert.Equal("Total général 0,00", Line(Run(db, smtp.Port, copies)["Rapport intéressements «mars».pdf"], "Total général"));

				// Clearing derniere_execution makes the task due again. The culture code written
				// by the control is swapped for an unknown one, and the daemon is expected to
				// record an error whose message names that code.
				db.Execute("UPDATE crontache SET derniere_execution = NULL, arguments = replace(arguments, '<RenderCultureCode>fr-FR</RenderCultureCode>', '<RenderCultureCode>xx-inconnue</RenderCultureCode>')");
				new RepDaemon.RepDaemon(db.Conf(smtp.Port)).ExecuteTachesDues();
				Assert.Equal(true, db.Execute("SELECT erreur FROM crontache"));
				Assert.Contains("xx-inconnue", (string)db.Execute("SELECT message FROM crontache"));
			}
		}

		// The gains of each beneficiary for each trigger and gain type, on the sales of Data/gueltes.sql and the objectives below.
		[Theory]
		[InlineData(TypeDeclencheur.CAVente, TypeGain.MontantFixe, BeneficiaireGueltes.Vendeur, 1, "100=5 300=10", "10:15 12:10")]
		[InlineData(TypeDeclencheur.NbArtVente, TypeGain.PointsFixe, BeneficiaireGueltes.Vendeur, 1, "2=1 3=4", "10:1 12:4")]
		[InlineData(TypeDeclencheur.PanierMoyen, TypeGain.PourcentCA, BeneficiaireGueltes.Vendeur, 1, "100=10 200=20", "10:79 12:80")]
		[InlineData(TypeDeclencheur.CAPeriode, TypeGain.PourcentCA, BeneficiaireGueltes.Vendeur, 2, "1000=2 5000=3", "11:26")]
		[InlineData(TypeDeclencheur.NbArtPeriode, TypeGain.MontantFixe, BeneficiaireGueltes.Magasin, 2, "5=50 6=60", "1:50")]
		[InlineData(TypeDeclencheur.PourcentObjVendeur, TypeGain.PourcentMarge, BeneficiaireGueltes.Vendeur, 1, "100=10", "10:44 12:0")]
		[InlineData(TypeDeclencheur.PourcentObjVendeur, TypeGain.MontantFixe, BeneficiaireGueltes.Magasin, 1, "100=10", "1:10 2:0")]
		[InlineData(TypeDeclencheur.PourcentObjMagasin, TypeGain.MontantFixe, BeneficiaireGueltes.Magasin, 1, "50=100 150=300", "1:100 2:300")]
		[InlineData(TypeDeclencheur.PourcentObjMagasin, TypeGain.MontantFixe, BeneficiaireGueltes.Vendeur, 1, "50=100 150=300", "10:100 12:300")]
		public void Gains_FollowTheTriggerAndTheGainType(TypeDeclencheur declencheur, TypeGain gain, BeneficiaireGueltes beneficiaire, int mois, string paliers, string attendu)
		{
			using (TestDatabase db = new TestDatabase("gueltes.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				// Store and seller objectives read by the percentage-of-objective triggers; the
				// other cases ignore them.
				db.Execute("INSERT INTO objectif (no_objectif, no_magasin, date_vte, ca_prev) VALUES (1, 1, '2024-01-01', 600), (2, 1, '2024-01-15', 400), (3, 2, '2024-01-01', 200);"
					+ "INSERT INTO objectifs_vendeur (no_objectifs_vendeur, no_vendeur, date_vte, ca_prev) VALUES (1, 10, '2024-01-01', 400), (2, 12, '2024-01-01', 500)");
				ContexteMetier ctx = new ContexteMetier(connection);
				// The period starts on the first day of the chosen month and ends on its 28th.
				ManageGuelte plan = new ManageGuelte(ctx.UserParams) { TypeDeclencheur = declencheur, TypeGain = gain, DateDebut = new DateTime(2024, mois, 1), DateFin = new DateTime(2024, mois, 28) };
				foreach (string palier in paliers.Split(' '))
					plan.ListPaliers.Add(new Palier(int.Parse(palier.Split('=')[0])) { Gain = decimal.Parse(palier.Split('=')[1]) });

				GuelteResults results = plan.ComputeResult(ctx.ProgressTraitment, ctx.Pool, ctx.UserParams, "", new ResultsGueltesOptions { Beneficiaire = beneficiaire });

				// The result is compared as "number:gain" pairs sorted by beneficiary number.
				// "0.##" drops zero decimals, so 15.00 prints as 15 and 79.50 as 79.5.
				Assert.Equal(attendu, string.Join(" ", results.GetNoBeneficiaires().OrderBy(no => no).Select(no => no + ":" + results.GetGain(no).Gain.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture))));
			}
		}
	}
}
