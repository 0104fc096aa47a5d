/*
 * Runs the TacheAGFSFD export through the daemon on depot.sql. AddTask writes a crontache row
 * whose XML arguments carry the destination and options, ExecuteTachesDues runs it, and ReadZip
 * opens the zip left in the export folder into data lines per record type. ReadZip deletes the zip
 * after reading, so a second run in the same test again finds a single file. The tests cover the
 * CSV content, the mailed copy, runs limited by derniere_execution_ok and SynchroTotal, and one
 * task's failure not stopping the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Polaris.Tests
{
	// 008_DEPOT: TacheAGFSFD run by the daemon on the rows of Data/depot.sql.
	public class DepotTests
	{
		/// <summary>
		/// The eleven record types, one CSV each in every export. This order is the one the
		/// per-type count arrays follow.
		/// </summary>
		static readonly string[] Types = { "FOU", "MOD", "ART", "VEN", "LIG", "CCL", "PAI", "FLX", "COM", "LIV", "CLI" };

		/// <summary>
		/// Every task gets member a42, the one store in Magasins and planification 1440. args is
		/// spliced raw into both the XML and the SQL literal, so it must be well-formed XML and
		/// hold no single quote.
		/// </summary>
		static void AddTask(TestDatabase db, string args)
		{
			db.Execute("INSERT INTO crontache (classe, arguments, planification) VALUES ('galreTo.TacheAGFSFD', '<CronArgsAGFSFD>" + args
				+ "<NoAdherent>a42</NoAdherent><AdherentSync><Magasins><string>16384</string></Magasins></AdherentSync></CronArgsAGFSFD>', 1440)");
		}

		static string Export(TestDatabase db)
		{
			string export = Path.Combine(db.Folder, "export");
			Directory.CreateDirectory(export);
			return export;
		}

		// The data lines of each CSV of the one zip in the folder, by type; the zip is removed.
		static Dictionary<string, string[]> ReadZip(string folder)
		{
			// Single fails the test if the run left no zip or more than one.
			string file = Directory.GetFiles(folder).Single();
			Dictionary<string, string[]> csv = new Dictionary<string, string[]>();
			using (ZipFile zip = new ZipFile(file))
			{
				foreach (ZipEntry entry in zip)
				{
					// Entry names carry the NoAdherent value in upper case, then the type, then a
					// 14-digit stamp.
					Assert.Matches(@"^VEGA-A42-[A-Z]{3}-\d{14}\.csv$", entry.Name);
					using (StreamReader reader = new StreamReader(zip.GetInputStream(entry)))
					{
						// Characters 9 to 11 are the type, right after "VEGA-A42-". Both line
						// endings split, blank lines drop and the header is skipped, so a CSV with
						// no changes gives an empty array.
						csv[entry.Name.Substring(9, 3)] = reader.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
					}
				}
			}
			// Removing the zip leaves the folder empty for the next run's Single.
			File.Delete(file);
			return csv;
		}

		[Fact]
		public void Export_IsMailedAndCopiedToTheUrl()
		{
			using (TestDatabase db = new TestDatabase("depot.sql"))
			using (TestSmtpServer smtp = new TestSmtpServer())
			{
				string export = Export(db);
				AddTask(db, "<URL>file://" + export + "</URL><EmailAddress>achats@example.com</EmailAddress>");

				new RepDaemon.RepDaemon(db.Conf(smtp.Port)).ExecuteTachesDues();

				// No error, no message, and derniere_execution_ok set.
				Assert.Equal("false||false", db.Execute("SELECT erreur || '|' || COALESCE(message, '') || '|' || (derniere_execution_ok IS NULL) FROM crontache"));
				string zip = Directory.GetFiles(export).Single();
				Assert.Matches(@"/VEGA-A42-EXP-\d{14}\.zip$", zip);
				string mail = smtp.Messages();
				Assert.Contains("To: achats@example.com", mail);
				// Captures the base64 body after the attachment's filename up to the next MIME
				// boundary. Decoded, it must match the zip on disk byte for byte.
				Match attachment = Regex.Match(mail, "filename=" + Path.GetFileName(zip) + "\\s+([A-Za-z0-9+/=\\s]+?)\\s+--");
				Assert.Equal(File.ReadAllBytes(zip), Convert.FromBase64String(attachment.Groups[1].Value));

				Dictionary<string, string[]> csv = ReadZip(export);
				// All eleven types are present, even those with no rows.
				Assert.Equal(Types.OrderBy(t => t), csv.Keys.OrderBy(t => t));
				// Text fields are quoted, with inner quotes escaped by a backslash; numbers and
				// dates are not quoted.
				Assert.Equal(new[] { "100;01/03/2024 09:00:00;\"Tissages \\\"du Nord\\\"\";\"3012345000007\";\"12345678900011\"" }, csv["FOU"]);
				Assert.Equal(new[] { "800;01/03/2024 09:00:00;\"Pull col roulé\";100;\"Nordik\";\"Hiver 2024\";\"PCR-01\";0.2000;\"Rouge\";\"Laine\";Univers;\"Prêt-à-porter\";Famille;\"Pulls\";;;;;;;;;;;;;;;;;" }, csv["MOD"]);
				Assert.Equal(new[] { "1300;01/03/2024 09:00:00;800;\"12-3760001000011\";\"3760001000011\";\"03760001000011\";\"PCR-01\";5;true;20.00;21.50;41.67;50.00;\"M\";\"Long\"" }, csv["ART"]);
				Assert.Equal(new[] { "2000;02/03/2024 15:30:00;\"VEN\";1600;\"59000\";42;02/03/2024 15:30:00;1;41.67;50.00;21.50;8.33;0.00;28.50;false" }, csv["VEN"]);
				Assert.Equal(new[] { "2100;02/03/2024 15:30:00;\"VEN\";2000;1300;1;1;50.00;41.67;20.00;21.50;0.2000;8.33;0.00;28.50;false;false" }, csv["LIG"]);
				Assert.Equal(new[] { "1800;02/03/2024 15:30:00;1600;\"Fidélité\";15/01/2024;;02/03/2024;3;true;\"120\"" }, csv["CCL"]);
				Assert.Equal(new[] { "2300;02/03/2024 15:30:00;2000;\"EUR\";50.00;50.00;\"Carte bancaire\"" }, csv["PAI"]);
				// Sorted because the export's order of these two movement lines is not fixed.
				Assert.Equal(new[] { "2900;10/02/2024 14:00:00;\"RCF\";10/02/2024;1300;2700;10;200.00", "T3200;20/02/2024 10:00:00;\"DEP\";20/02/2024;1300;T3000;-2;-40.00" }, csv["FLX"].OrderBy(l => l));
				Assert.Equal(new[] { "2400;01/02/2024 11:00:00;\"ENV\";100;01/02/2024;\"BC-2024-7\";10;200.00;240.00" }, csv["COM"]);
				Assert.Equal(new[] { "2700;10/02/2024 14:00:00;\"REC\";2400;100;10/02/2024;10;200.00;240.00" }, csv["LIV"]);
				Assert.Equal(new[] { "1600;10/01/2024 10:00:00;\"59000\";\"Lille\";\"FRA\"" }, csv["CLI"]);
			}
		}

		[Fact]
		public void SecondRun_ExportsOnlyWhatChanged()
		{
			using (TestDatabase db = new TestDatabase("depot.sql"))
			{
				string export = Export(db);
				// A SynchroTotal in the past; the first run exports the one supplier row.
				AddTask(db, "<URL>file://" + export + "</URL><SynchroTotal>2020-01-01T00:00:00</SynchroTotal>");
				RepDaemon.RepDaemon daemon = new RepDaemon.RepDaemon(db.Conf(TestSmtpServer.FreePort()));
				daemon.ExecuteTachesDues();
				// Reading this zip also deletes it, leaving room for the second run's file.
				Assert.Single(ReadZip(export)["FOU"]);

				// Changes the supplier and its modification stamp, and clears derniere_execution
				// so the task is due again at once.
				db.Execute("UPDATE fournisseur SET nom = 'Tissages du Sud', t_lastmodif = now(); UPDATE crontache SET derniere_execution = NULL");
				daemon.ExecuteTachesDues();

				Dictionary<string, string[]> csv = ReadZip(export);
				Assert.StartsWith("100;", csv["FOU"].Single());
				Assert.Contains(";\"Tissages du Sud\";", csv["FOU"].Single());
				// Every other type is empty: the second run exports only what changed.
				Assert.All(Types.Where(t => t != "FOU"), t => Assert.Empty(csv[t]));
			}
		}

		// A partial run takes what changed since 15 days before the last run without error; SynchroTotal later than that run takes everything.
		[Fact]
		public void PartialRun_ReachesBack15Days_SynchroTotalTakesAll()
		{
			using (TestDatabase db = new TestDatabase("depot.sql"))
			{
				string export = Export(db);
				RepDaemon.RepDaemon daemon = new RepDaemon.RepDaemon(db.Conf(TestSmtpServer.FreePort()));
				AddTask(db, "<URL>file://" + export + "</URL><SynchroTotal>2024-03-09T00:00:00</SynchroTotal>");
				// derniere_execution_ok is set a day after SynchroTotal, so this run is partial
				// and reaches back 15 days before that run.
				db.Execute("UPDATE crontache SET derniere_execution_ok = '2024-03-10'");
				daemon.ExecuteTachesDues();

				Dictionary<string, string[]> csv = ReadZip(export);
				// Seven types have rows inside that 15-day window; the last four have none.
				Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0 }, Types.Select(t => csv[t].Length));

				// SynchroTotal moved to a day after the last good run, which now forces a full
				// export.
				db.Execute("UPDATE crontache SET derniere_execution = NULL, derniere_execution_ok = '2024-03-10', arguments = replace(arguments, '2024-03-09', '2024-03-11')");
				daemon.ExecuteTachesDues();

				csv = ReadZip(export);
				// The full run adds FLX's two movements and one row each for COM, LIV and CLI.
				Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 2, 1, 1, 1 }, Types.Select(t => csv[t].Length));
			}
		}

		[Fact]
		public void FailingSend_MarksTheTaskInError_AndTheNextTaskRuns()
		{
			using (TestDatabase db = new TestDatabase("depot.sql"))
			{
				string export = Export(db);
				// Task 1 only mails, and no TestSmtpServer is started, so its send fails. Task 2
				// only copies to the folder.
				AddTask(db, "<EmailAddress>achats@example.com</EmailAddress>");
				AddTask(db, "<URL>file://" + export + "</URL>");

				new RepDaemon.RepDaemon(db.Conf(TestSmtpServer.FreePort())).ExecuteTachesDues();

				// The failed task is marked in error and keeps no successful run date.
				Assert.Equal("true|true", db.Execute("SELECT erreur || '|' || (derniere_execution_ok IS NULL) FROM crontache WHERE no_crontache = 1"));
				Assert.NotEqual("", db.Execute("SELECT message FROM crontache WHERE no_crontache = 1"));
				Assert.Equal("false|false", db.Execute("SELECT erreur || '|' || (derniere_execution_ok IS NULL) FROM crontache WHERE no_crontache = 2"));
				// Task 2 still ran and wrote its zip after task 1 failed.
				Assert.Single(Directory.GetFiles(export));
			}
		}
	}
}
