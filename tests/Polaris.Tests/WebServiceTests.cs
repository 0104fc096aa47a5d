/*
 * Runs the daemon as a child process on a test database and calls its web service over HTTP, with
 * arguments from the query string or a JSON body, and through ContexteMetier's WebAPI once a
 * parametre row points to it. Other tests drive MetierSaison saving and the AutoSql layer directly
 * on an open connection, checking conversions, sorting and paging row by row. StartDaemon and Http
 * are shared helpers, and each started daemon is killed in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using norteRo.Metier.BaseSetup;
using Npgsql;
using RepGestionBase;
using RepGestionSQL.AutoSql;
using WebServiceCore.SQL;
using Xunit;

namespace Polaris.Tests
{
	// The daemon's web service (Class.Method, arguments by name) and the AutoSql layer under 009's and 007's web objects.
	public class WebServiceTests
	{
		/// <summary>
		/// The tests rely on these rows getting no_saison 1 to 4 in this order; only été is in
		/// quarantine.
		/// </summary>
		const string Saisons = "INSERT INTO saison (libelle, t_lastmodif, quarantaine) VALUES ('printemps', '2026-03-01', 0), ('été', '2026-06-01', 1), ('automne', '2026-09-01', 0), ('hiver', '2026-12-01', 0)";

		// Polaris.exe conf=FILE with <WebService><Port>, once it answers.
		internal static Process StartDaemon(TestDatabase db, int port)
		{
			// The SMTP port given to Conf is a separate free port; the conf text is then rewritten
			// to put a WebService section just before the closing RepDaemon tag.
			string conf = db.Conf(TestSmtpServer.FreePort());
			File.WriteAllText(conf, File.ReadAllText(conf).Replace("</RepDaemon>", "<WebService><Port>" + port + "</Port></WebService></RepDaemon>"));
			Process daemon = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(RepDaemon.RepDaemon).Assembly.Location + "\" conf=" + conf) { UseShellExecute = false });
			// Polls the port every 100 ms; once i reaches 300 (about 30 s) the filter no longer
			// matches and the SocketException ends the test.
			for (int i = 0; ; i++)
			{
				try
				{
					new TcpClient("127.0.0.1", port).Close();
					return daemon;
				}
				catch (SocketException) when (i < 300)
				{
					Thread.Sleep(100);
				}
			}
		}

		/// <summary>
		/// Sends a GET when body is null, otherwise a POST of body.
		/// </summary>
		internal static string Http(string url, string body = null)
		{
			using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
			{
				try
				{
					return body == null ? client.DownloadString(url) : client.UploadString(url, body);
				}
				catch (WebException ex) when (ex.Response != null)
				{
					using (StreamReader reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
					{
						// Error replies that carry a body come back as text such as "400 {...}",
						// so tests compare them like successes; a WebException with no response is
						// still thrown.
						return (int)((HttpWebResponse)ex.Response).StatusCode + " " + reader.ReadToEnd();
					}
				}
			}
		}

		// WebConnectSaison.Load pages the seasons, filtered by numbers and last change, called by path
		// with its arguments from the query string or the JSON body; the front end calls it at the URL of parametre WebServiceURI.
		[Fact]
		public void Seasons_ServedByPath_ArgumentsFromQueryOrBody_FrontEndCallsIt()
		{
			using (TestDatabase db = new TestDatabase())
			{
				db.Execute(Saisons);
				int port = TestSmtpServer.FreePort();
				string url = "http://127.0.0.1:" + port + "/";
				Process daemon = StartDaemon(db, port);
				try
				{
					// Filter 1,3,4 changed since 2026-05-01 keeps automne and hiver (TotalItems
					// 2); sorted -Nom gives hiver, automne; one per page, page 2 is automne.
					Assert.Equal("{\"Items\":[{\"No\":3,\"Nom\":\"automne\",\"DerniereModification\":\"2026-09-01T00:00:00\",\"Quarantaine\":false}],\"Page\":2,\"Nb\":1,\"TotalItems\":2}",
						Http(url + "WebConnectSaison.Load?noSite=7&filtreNoSaison=1,3,4&depuisDerniereModification=2026-05-01&pager=" + Uri.EscapeDataString("{\"Nb\":1,\"Page\":2,\"Sort\":\"-Nom\"}")));
					// The fully qualified name also resolves, and a null noSite is accepted; pager
					// TI false leaves TotalItems null, and the result shows Nb 0.
					Assert.Equal("{\"Items\":[{\"No\":2,\"Nom\":\"été\",\"DerniereModification\":\"2026-06-01T00:00:00\",\"Quarantaine\":true}],\"Page\":1,\"Nb\":0,\"TotalItems\":null}",
						Http(url + "norteRo.Metier.BaseSetup.MetierSaison.WebConnectSaison.Load", "{\"noSite\":null,\"filtreNoSaison\":\"2\",\"pager\":{\"TI\":false}}"));

					// A missing argument gives 400, an unknown method 404, a sort on an unknown
					// field 500.
					Assert.Equal("400 {\"Erreur\":\"WebConnectSaison.Load : arguments manquants (noSite)\"}", Http(url + "WebConnectSaison.Load?filtreNoSaison=1"));
					Assert.Equal("404 {\"Erreur\":\"Pas de méthode publique statique WebConnectSaison.Charge\"}", Http(url + "WebConnectSaison.Charge?noSite=1"));
					Assert.StartsWith("500 {\"Erreur\":\"WebConnectSaison n'a pas de champ Libelle\"", Http(url + "WebConnectSaison.Load?noSite=1&filtreNoSaison=1&pager={\"Sort\":\"Libelle\"}"));

					db.Execute("INSERT INTO parametre VALUES ('WebServiceURI', '" + url + "')");
					using (NpgsqlConnection connection = db.Open())
					{
						ContexteMetier ctx = new ContexteMetier(connection);
						// An empty noSite passes; filter 4,1 sorted by Nom gives hiver, printemps.
						JObject saisons = ctx.WebAPI.Get<JObject>(ctx.ProgressTraitment, "WebConnectSaison.Load?noSite=&filtreNoSaison=4,1&pager={\"Sort\":\"Nom\"}", null);
						Assert.Equal(new[] { "hiver", "printemps" }, saisons["Items"].Select(s => (string)s["Nom"]));
						Assert.Throws<WebException>(() => ctx.WebAPI.Get<JObject>(ctx.ProgressTraitment, "Rien.Du", null));
						// A failed call is also written to the ProgressTraitment logs.
						Assert.Contains("Pas de méthode publique statique Rien.Du", ctx.ProgressTraitment.Logs.ToString());
					}
				}
				finally
				{
					// Waiting for exit ensures the process is gone before the database is
					// disposed.
					daemon.Kill();
					daemon.WaitForExit();
				}
			}
		}

		// MetierSaison saves its label trimmed and in lower case (its last change follows), and refuses an empty one (error 1).
		[Fact]
		public void Season_SavedInLowerCase_AnEmptyLabelIsError1()
		{
			using (TestDatabase db = new TestDatabase())
			using (NpgsqlConnection connection = db.Open())
			{
				db.Execute(Saisons);
				ContexteMetier ctx = new ContexteMetier(connection);
				List<int> erreurs;
				MetierSaison saison = new MetierSaison();
				// "  Mi-Saison " is stored as "mi-saison".
				saison.SetSaisonLibelle("  Mi-Saison ");
				Assert.True(saison.CheckData(ctx, out erreurs));
				saison.Sauvegarde(ctx);
				saison = MetierSaison.LoadFromSaison(ctx, "1", null);
				saison.SetSaisonLibelle("PRINTEMPS 2027");
				saison.Sauvegarde(ctx);

				// Since 2026-12-02 excludes every inserted season (hiver is 2026-12-01), leaving
				// only the two saves: season 1 then the new one.
				PagedResult<MetierSaison.WebConnectSaison> changees = MetierSaison.WebConnectSaison.Load(ctx, null, null, new DateTime(2026, 12, 2), new PagerConfig { Sort = "No" });
				Assert.Equal(new[] { "printemps 2027", "mi-saison" }, changees.Items.Select(s => s.Nom));

				saison.SetSaisonLibelle(" ");
				Assert.False(saison.CheckData(ctx, out erreurs));
				Assert.Equal(new[] { 1 }, erreurs);
			}
		}

		public enum Etat { Aucun, Ouvert, Clos }

		// The shapes of 009's and 007's web objects: keys read as numbers or text, a flag as a number, a state, link pairs...
		public class Ligne : IAutoSql, IAutoSqlFillExt
		{
			/// <summary>
			/// Id and Texte read the same column, one as a number, one as text.
			/// </summary>
			[AutoSqlAttribute("{saison}.no_saison", PK = true)] public long? Id;
			[AutoSqlAttribute("{saison}.no_saison")] public string Texte;
			[AutoSqlAttribute("{magasin}.code_magasin")] public int Code;
			[AutoSqlAttribute("{magasin}.code_magasin", L: "Code du magasin")] public int? CodeOuNull;
			[AutoSqlAttribute("{saison}.quarantaine")] public bool Quarantaine;
			/// <summary>
			/// A boolean expression read into a decimal gives 1 or 0.
			/// </summary>
			[AutoSqlAttribute("{magasin}.no_magasin is not null")] public decimal IsExist;
			/// <summary>
			/// The remainder maps to the enum: 4 % 3 = 1 is Ouvert, 3 % 3 = 0 is Aucun.
			/// </summary>
			[AutoSqlAttribute("{saison}.no_saison % 3")] public Etat Etat;
			[AutoSqlAttribute("ARRAY[ARRAY[{saison}.no_saison::text, {saison}.libelle]]")] public string[,] Liens;
			[AutoSqlAttribute("string_to_array({saison}.libelle, 'e')")] public string[] Parties;
			/// <summary>
			/// Not mapped; PostFill counts calls, and the test expects 1 per row.
			/// </summary>
			public int Remplie;

			public void PostFill()
			{
				Remplie++;
			}
		}

		// {table} gives its alias in the FROM text, @@Field its expression; values take the fields' types; the pager sorts and pages.
		[Fact]
		public void AutoSql_AliasesFieldsConversionsAndPaging()
		{
			using (TestDatabase db = new TestDatabase())
			using (NpgsqlConnection connection = db.Open())
			{
				db.Execute(Saisons + "; INSERT INTO magasin (no_magasin, code_magasin) VALUES (3, 33)");
				// s and m are the aliases {saison} and {magasin} resolve to; @@Quarantaine becomes
				// that field's expression, so été is filtered out.
				AutoSqlQuery<Ligne> query = new AutoSqlQuery<Ligne>("saison AS s LEFT JOIN magasin m ON (m.no_magasin = s.no_saison)", "@@Quarantaine = 0");
				PagedResult<Ligne> page = PagedQuery<Ligne>.Run(new ContexteMetier(connection), query, new PagerConfig { Nb = 2, Sort = "-Id" });

				// Three rows remain (1, 3, 4); -Id sorts descending, two per page.
				Assert.Equal(3, page.TotalItems);
				Assert.Equal(new long?[] { 4, 3 }, page.Items.Select(l => l.Id));
				Ligne hiver = page.Items[0], automne = page.Items[1];
				// Only magasin 3 exists, so hiver joins none: Code 0, CodeOuNull null, IsExist 0.
				Assert.Equal(("4", 0, (int?)null, false, 0m, Etat.Ouvert, 1), (hiver.Texte, hiver.Code, hiver.CodeOuNull, hiver.Quarantaine, hiver.IsExist, hiver.Etat, hiver.Remplie));
				// "hiver" split on 'e' gives "hiv" and "r".
				Assert.Equal(new[] { "hiv", "r" }, hiver.Parties);
				Assert.Equal(("3", 33, (int?)33, 1m, Etat.Aucun), (automne.Texte, automne.Code, automne.CodeOuNull, automne.IsExist, automne.Etat));
				Assert.Equal(new string[,] { { "3", "automne" } }, automne.Liens);
				// Page 2 holds the one remaining row.
				Assert.Equal(new long?[] { 1 }, PagedQuery<Ligne>.Run(new ContexteMetier(connection), query, new PagerConfig { Nb = 2, Page = 2, Sort = "-Id" }).Items.Select(l => l.Id));
			}
		}
	}
}
