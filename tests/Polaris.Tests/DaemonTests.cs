/*
 * Runs the daemon two ways. As a separate mono process it is started with bad arguments, a missing
 * configuration or a refused login, and the test expects a non-zero exit and a message on standard
 * error. In process, ExecuteTachesDues runs crontache rows the test inserts. A further test checks
 * how ContexteMetier.SQLReader's data reader converts SQL types and NULLs.
 */
using System;
using System.Diagnostics;
using RepGestionBase;
using Xunit;

namespace Polaris.Tests
{
	// Polaris.exe's start and the daemon's rules, on a database of the test's own.
	public class DaemonTests
	{
		/// <summary>
		/// Runs the daemon's assembly under mono with the given arguments and captures stderr.
		/// Stderr is read to the end before WaitForExit, so a full pipe cannot stall the child. The
		/// 60-second limit fails the test instead of hanging it.
		/// </summary>
		static int RunPolaris(string args, out string error)
		{
			ProcessStartInfo s = new ProcessStartInfo("mono", "\"" + typeof(RepDaemon.RepDaemon).Assembly.Location + "\" " + args) { UseShellExecute = false, RedirectStandardError = true };
			using (Process p = Process.Start(s))
			{
				error = p.StandardError.ReadToEnd();
				Assert.True(p.WaitForExit(60000));
				return p.ExitCode;
			}
		}

		[Fact]
		public void Start_EndsWithAMessage_OnAMissingArgument_AWrongConf_ARefusedLogin()
		{
			using (TestDatabase db = new TestDatabase())
			{
				string error;
				// Connection keys but no conf argument: the test expects the usage text.
				Assert.NotEqual(0, RunPolaris("host=127.0.0.1 port=5432", out error));
				Assert.Contains("Usage", error);

				// A path to a configuration that does not exist; the message must name it.
				Assert.NotEqual(0, RunPolaris("conf=" + db.Folder + "/none.conf", out error));
				Assert.Contains(db.Folder + "/none.conf", error);

				// The configuration is built with "wrong" as Conf's second argument. The message
				// names the database whose login was refused.
				Assert.NotEqual(0, RunPolaris("conf=" + db.Conf(TestSmtpServer.FreePort(), "wrong"), out error));
				Assert.Contains("Connexion impossible à la base " + db.Name, error);
			}
		}

		[Fact]
		public void Reader_GivesStrings_AndNullAsNullOrDefault()
		{
			using (TestDatabase db = new TestDatabase())
			using (Npgsql.NpgsqlConnection connection = db.Open())
			{
				int rows = 0;
				// One row of mixed types. Bigint and numeric are expected to read as strings.
				// NULLs read as null for strings and as the type's default for the others (0,
				// DateTime.MinValue, 0, false). Integer 1 reads as true.
				new ContexteMetier(connection).SQLReader("SELECT 42::bigint, NULL::text, NULL::numeric, 2.50::numeric, NULL::timestamp, 1, NULL::integer, NULL::boolean", data =>
				{
					rows++;
					Assert.Equal("42", data.DataReader.GetString(0));
					Assert.Null(data.DataReader.GetString(1));
					Assert.Equal(0m, data.DataReader.GetDecimal(2));
					Assert.Equal("2.50", data.DataReader.GetString(3));
					Assert.Equal(DateTime.MinValue, data.DataReader.GetDateTime(4));
					Assert.True(data.DataReader.GetBoolean(5));
					Assert.Equal(0, data.DataReader.GetInt32(6));
					Assert.False(data.DataReader.GetBoolean(7));
				});
				// The callback ran exactly once, so the asserts inside it were all reached.
				Assert.Equal(1, rows);
			}
		}

		// A task never run is due at once; one run within its interval waits; a class no plugin declares is an error.
		[Fact]
		public void OnlyDueTasksRun_AnUndeclaredClassIsAnError()
		{
			using (TestDatabase db = new TestDatabase())
			{
				// Task 1 names a class no plugin declares, so it is due at once. Task 2 ran ten
				// minutes ago with planification 60, so it is not due yet.
				db.Execute("INSERT INTO crontache (classe, arguments, planification) VALUES ('galreTo.Inconnue', '', 60);"
					+ "INSERT INTO crontache (classe, arguments, planification, derniere_execution) VALUES ('galreTo.TacheAGFSFD', '', 60, now() - interval '10 minutes')");

				// Each run reads the task rows and records its result on them.
				new RepDaemon.RepDaemon(db.Conf(TestSmtpServer.FreePort())).ExecuteTachesDues();

				Assert.Equal("true|La tâche galreTo.Inconnue n'est déclarée par aucun plugin.", db.Execute("SELECT erreur || '|' || message FROM crontache WHERE no_crontache = 1"));
				Assert.Equal("false|", db.Execute("SELECT erreur || '|' || COALESCE(message, '') FROM crontache WHERE no_crontache = 2"));
			}
		}
	}
}
