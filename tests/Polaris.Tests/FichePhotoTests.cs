/*
 * Exercises the photo card list end to end. Each test seeds a database, starts the daemon process
 * with its web service on a free port, opens the example window and waits for its page. The tests
 * then act as the user would: they choose cards, set the page title the way its scripts do and
 * click the window's buttons. They check the saved user settings, the list's state and the
 * database rows. Exemple owns the database, daemon and window for one test and releases them in
 * Dispose, while WaitFor pumps messages as it polls a condition.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Browse;
using FichePhoto;
using Gecko;
using Xunit;

namespace Polaris.Tests
{
	// 002's UFichePhoto as the example hosts it (examples/FichePhoto): the companies' cards, a page of the daemon's web service
	// (/fichephoto) kept by the browser's stand-in; the page's events are its title, as its scripts would set it.
	public class FichePhotoTests
	{
		/// <summary>
		/// Seed rows shared by every test: a user with write rights, the browse definition for
		/// companies (table, key, name, photo subquery, quarantine column), one photo linked to
		/// company 1 through sequence 10, a default country, and four companies, of which number 5
		/// is in quarantine. The sequence is set to 10 so the next company created gets 11, as the
		/// button test expects.
		/// </summary>
		const string Donnees = "INSERT INTO utilisateur VALUES ('polaris', 7); INSERT INTO droitprofil VALUES (7, 'Write');"
			+ "INSERT INTO browseweb VALUES ('{8E0F3A52-6C1D-4B7E-9A43-2F5D7C1B0E61}', 'societe s', 'societe', 's.no_societe', 's.nom',"
			+ " '(SELECT p.image FROM listesequencephoto l JOIN photo p ON p.no_photo = l.no_photo WHERE l.no_sequencephoto = s.no_sequencephoto)', 's.quarantaine');"
			+ "INSERT INTO photo (no_photo, image) VALUES (1, '\\xffd8ff'); INSERT INTO listesequencephoto VALUES (100, 10, 1);"
			+ "INSERT INTO pays (no_pays) VALUES (250); INSERT INTO parametre VALUES ('PaysDefaut', '250');"
			+ "INSERT INTO societe (no_societe, nom, ville, no_pays, no_sequencephoto, quarantaine) VALUES (1, 'Alpine Sports', 'Grenoble', 250, 10, 0),"
			+ " (2, 'Boutique du Lac', 'Annecy', 250, NULL, 0), (3, 'Cimes et Neige', 'Chamonix', 250, NULL, 0), (5, 'Ancienne Société', 'Lyon', 250, NULL, 1);"
			+ "SELECT setval(pg_get_serial_sequence('societe', 'no_societe'), 10)";

		static FichePhotoTests()
		{
			// Only a request for BaseSetup is answered, with the assembly holding Utilisateur; any
			// other name gets null and resolves as usual.
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "BaseSetup" ? typeof(Utilisateur).Assembly : null;
		}

		// The daemon with its web service, and the example's window once its page is there
		sealed class Exemple : IDisposable
		{
			public readonly TestDatabase Db;
			public readonly FenetreFichePhoto Fenetre;
			public readonly UFichePhoto Liste;
			readonly Process _Daemon;

			/// <summary>
			/// The extra SQL runs after the shared seed in the same batch, so it can refer to the
			/// seeded rows.
			/// </summary>
			public Exemple(string donnees = "")
			{
				Db = new TestDatabase();
				// The same port goes into WebServiceURI, which the client reads, and into the
				// daemon's configuration, so both sides agree; a second free port is handed to
				// Db.Conf.
				int port = TestSmtpServer.FreePort();
				Db.Execute(Donnees + ";" + donnees + "; INSERT INTO parametre VALUES ('WebServiceURI', 'http://127.0.0.1:" + port + "')");
				string conf = Db.Conf(TestSmtpServer.FreePort());
				// Inserts the WebService element just before the closing RepDaemon tag of the
				// generated configuration.
				File.WriteAllText(conf, File.ReadAllText(conf).Replace("</RepDaemon>", "<WebService><Port>" + port + "</Port></WebService></RepDaemon>"));
				_Daemon = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(RepDaemon.RepDaemon).Assembly.Location + "\" conf=" + conf) { UseShellExecute = false });
				// Polls until a TCP connection succeeds: up to 300 failures with 100 ms pauses,
				// about 30 s; on the 301st the filter is false and the SocketException fails the
				// test.
				for (int i = 0; ; i++)
				{
					try
					{
						new TcpClient("127.0.0.1", port).Close();
						break;
					}
					catch (SocketException) when (i < 300)
					{
						Thread.Sleep(100);
					}
				}
				Utilisateur.Courant = new Utilisateur(Db.ConnectionString());
				Fenetre = new FenetreFichePhoto();
				AvForm.WindowsManager.Manager.MainWindow = Fenetre;
				// Searches all nested controls; Single throws unless exactly one control is named
				// uFichePhoto.
				Liste = (UFichePhoto)Fenetre.Controls.Find("uFichePhoto", true).Single();
				Fenetre.Show();
				WaitFor(() => Liste.Document != null);
			}

			public Button Bouton(string nom)
			{
				return (Button)Fenetre.Controls.Find(nom, true).Single();
			}

			public bool Carte(long no)
			{
				// A card exists when the page has an element whose id is "item" plus the company
				// number, e.g. item5 for company 5.
				return Liste.Document.GetElementById("item" + no) != null;
			}

			public string Confort(string nom)
			{
				// Matches on the setting's name only, not on login or guid.
				return (string)Db.Execute("SELECT valeur FROM confortparam WHERE nom = '" + nom + "'");
			}

			// The page's title set as by its script; the page is loaded again when the control refreshes
			public void Titre(string titre, bool recharge = true)
			{
				GeckoDomDocument avant = Liste.Document;
				avant.Title = titre;
				// The wait expects the title to be cleared to empty once the event is handled, and
				// with recharge also a new document; events that don't reload pass false, or the
				// wait would time out.
				WaitFor(() => avant.Title == "" && (!recharge || Liste.Document != avant));
			}

			public void Dispose()
			{
				// The daemon is killed and waited for before the database is disposed.
				Fenetre.Dispose();
				_Daemon.Kill();
				_Daemon.WaitForExit();
				Db.Dispose();
			}
		}

		static void WaitFor(Func<bool> condition)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				// Fails after 20 s in all; DoEvents runs pending messages so the window and
				// browser on this thread can advance between checks.
				Assert.True(watch.ElapsedMilliseconds < 20000, "timeout");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}


		// The definition asked, the page posted with the user's saved filter, view and photo size; its cards are the rows
		[Fact]
		public void Load_PostsTheSavedState_TheCardsAreTheFilteredRows()
		{
			using (Exemple e = new Exemple("INSERT INTO confortparam (login, guid, nom, valeur) VALUES ('polaris', '{8E0F3A52-6C1D-4B7E-9A43-2F5D7C1B0E61}', 'XMLFilter', '<Filtre Quarantaine=\"OnlyNormal\" />'),"
				+ " ('polaris', '{8E0F3A52-6C1D-4B7E-9A43-2F5D7C1B0E61}', 'IndiceVue', '1'), ('polaris', '{8E0F3A52-6C1D-4B7E-9A43-2F5D7C1B0E61}', 'AffichePhoto', 'False')"))
			{
				// The saved OnlyNormal filter becomes the where clause on the quarantine column,
				// so company 5 (quarantaine 1) has no card while 1, 2 and 3 do.
				Assert.Equal("s.quarantaine = 0", e.Liste.ComAPIBrowser.SQLWhere);
				Assert.Equal(1, e.Liste.ComAPIBrowser.IndiceVue);
				Assert.False(e.Liste.ComAPIBrowser.AffichePhoto);
				Assert.Equal(new[] { true, true, true, false }, new long[] { 1, 2, 3, 5 }.Select(e.Carte));
				// No card has been chosen yet, so Modifier is disabled.
				Assert.False(e.Bouton("vButtonModifier").Enabled);
			}
		}

		// The page's events
		[Fact]
		public void PageEvents_SelectView_PhotoSize_Page_Filter()
		{
			using (Exemple e = new Exemple("INSERT INTO mr_filtre (nom, xml_def, no_profil, concerned_tables) VALUES ('Annecy', '<Filtre><Critere Table=\"societe\" Champ=\"ville\"><Valeur>Annecy</Valeur></Critere></Filtre>', 7, ',societe,')"))
			{
				// Two cards chosen; once the selection holds both, Modifier is enabled.
				e.Fenetre.Choisit(2, 3);
				WaitFor(() => e.Liste.NoSelects.Count == 2);
				Assert.Equal(new long[] { 2, 3 }, e.Liste.NoSelects);
				Assert.True(e.Bouton("vButtonModifier").Enabled);

				// onVue and onTaillePhoto save their value in confortparam and reload the page; a
				// photo size of 0 is stored as False. onPage only changes the page number, without
				// a reload.
				e.Titre("onVue=1");
				Assert.Equal("1", e.Confort("IndiceVue"));
				e.Titre("onTaillePhoto=0");
				Assert.Equal("False", e.Confort("AffichePhoto"));
				Assert.False(e.Liste.ComAPIBrowser.AffichePhoto);
				e.Titre("onPage=2", false);
				Assert.Equal(2, e.Liste.ComAPIBrowser.Page);

				// onFiltre opens the filters' box as a form owned by the window; the one seeded
				// filter belongs to profile 7, the user's profile, and concerns societe.
				e.Titre("onFiltre", false);
				Listes.BListView filtres = (Listes.BListView)e.Fenetre.OwnedForms.Single().Controls.Find("bListView", true).Single();
				WaitFor(() => filtres.Items.Count == 1);
				GeckoDomDocument avant = e.Liste.Document;
				filtres.Selected = 0;
				// OnClick is protected on Control, so reflection stands in for the user's click on
				// the selected filter.
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(filtres, new object[] { EventArgs.Empty });
				WaitFor(() => e.Liste.Document != avant);
				Assert.Equal("s.ville = 'Annecy'", e.Liste.ComAPIBrowser.SQLWhere);
				Assert.False(e.Carte(1));
				// onselectall selects only the cards of the current filter: company 2, the one row
				// in Annecy.
				e.Titre("onselectall");
				Assert.Equal(new long[] { 2 }, e.Liste.NoSelects);

				// onFiltreClear empties the saved filter and reloads every row, so company 1 is
				// back.
				e.Titre("onFiltreClear");
				Assert.Equal("", e.Confort("XMLFilter"));
				Assert.True(e.Carte(1));

				// The filters' box closed by the user opens again
				e.Titre("onFiltre", false);
				e.Fenetre.OwnedForms.Single().Close();
				e.Titre("onFiltre", false);
				// After the box is closed, a second onFiltre gives exactly one owned form again.
				Assert.Single(e.Fenetre.OwnedForms);
			}
		}

		// The buttons open 001's window of a company; a row in quarantine is not modified; Supprimer puts the row in quarantine
		[Fact]
		public void Buttons_CreateFiltersOnTheNewRow_QuarantineRefused_DeleteQuarantines()
		{
			using (Exemple e = new Exemple())
			{
				// Company 5 is in quarantine; Reponse answers the message box with OK and keeps
				// its title.
				e.Fenetre.Choisit(5);
				WaitFor(() => e.Liste.IsSelect);
				using (Reponse boite = new Reponse(DialogResult.OK))
				{
					e.Bouton("vButtonModifier").PerformClick();
					Assert.Equal("Demande impossible", boite.Titre);
				}
				Assert.Empty(e.Fenetre.OwnedForms.OfType<TemplateRecord.FenetreFiche>());

				// Créer opens the company's record window; saving inserts company 11, and the list
				// reloads filtered on that key with the new row selected.
				e.Bouton("vButtonCreer").PerformClick();
				Form fiche = e.Fenetre.OwnedForms.OfType<TemplateRecord.FenetreFiche>().Single();
				((TextBox)fiche.Controls.Find("vTextBoxRaisonSociale", true).Single()).Text = "Nouvelle Société";
				GeckoDomDocument avant = e.Liste.Document;
				((Button)fiche.Controls.Find("vButtonEnregistrer", true).Single()).PerformClick();
				WaitFor(() => e.Liste.Document != avant);
				Assert.Equal(11L, e.Db.Execute("SELECT no_societe FROM societe WHERE nom = 'Nouvelle Société'"));
				Assert.Equal(new long[] { 11 }, e.Liste.NoSelects);
				Assert.Equal("s.no_societe = '11'", e.Liste.ComAPIBrowser.SQLWhere);

				// Cloner writes a new company from the chosen one, which stays as it was
				e.Fenetre.Choisit(11);
				WaitFor(() => e.Liste.IsSelect);
				e.Bouton("vButtonCloner").PerformClick();
				fiche = e.Fenetre.OwnedForms.OfType<TemplateRecord.FenetreFiche>().Last();
				((TextBox)fiche.Controls.Find("vTextBoxRaisonSociale", true).Single()).Text = "Société clonée";
				avant = e.Liste.Document;
				((Button)fiche.Controls.Find("vButtonEnregistrer", true).Single()).PerformClick();
				WaitFor(() => e.Liste.Document != avant);
				// The clone takes number 12 and company 11 keeps its name.
				Assert.Equal("11:Nouvelle Société,12:Société Clonée", e.Db.Execute("SELECT string_agg(no_societe || ':' || nom, ',' ORDER BY no_societe) FROM societe WHERE no_societe >= 11"));

				// Clearing the filter brings company 3 back so it can be chosen.
				e.Titre("onFiltreClear");
				e.Fenetre.Choisit(3);
				WaitFor(() => e.Liste.IsSelect && e.Liste.ReturnLastSelect == 3);
				using (Reponse boite = new Reponse(DialogResult.Yes))
				{
					e.Bouton("vButtonSupprimer").PerformClick();
					Assert.Equal("Attention", boite.Titre);
				}
				// Answering Yes to Supprimer sets quarantaine to 1; the row stays in the table.
				Assert.Equal(1, e.Db.Execute("SELECT quarantaine FROM societe WHERE no_societe = 3"));
			}
		}

		// AppelApi's URLs carry the state as the server reads it
		[Fact]
		public void AppelApi_TheUrlsCarryTheState()
		{
			using (Exemple e = new Exemple())
			{
				e.Titre("onVue=1");
				string post;
				// Returns the service URL and, through the out parameter, a form body whose comapi
				// field is the state's JSON.
				string url = AppelApi.UriConnect(e.Liste.ComAPIBrowser, out post);
				Assert.EndsWith("/fichephoto", url);
				Assert.Equal(e.Liste.ComAPIBrowser.ToJSON(), HttpUtility.ParseQueryString(post)["comapi"]);
				using (WebClient client = new WebClient { Encoding = System.Text.Encoding.UTF8 })
				{
					// UriBrowse carries the state in a GET URL; with no filter, both a normal and
					// a quarantined company appear, their names HTML-encoded (é as &#233;).
					string page = client.DownloadString(AppelApi.UriBrowse(e.Liste.ComAPIBrowser));
					Assert.Contains("<div class=\"liste\">", page);
					Assert.Equal(new[] { true, true }, new[] { "Alpine Sports", "Ancienne Soci&#233;t&#233;" }.Select(page.Contains));

					// The page's rows are those of the filter the state carries
					RepDaemon.WebService2.ConnecteurWebFrom.ComAPIBrowser etat = new RepDaemon.WebService2.ConnecteurWebFrom.ComAPIBrowser { Guid = e.Liste.ComAPIBrowser.Guid, IndiceVue = 1,
						Height = 400, Width = 600, XMLFilter = "<Filtre><Critere Table=\"societe\" Champ=\"ville\"><Valeur>Lyon</Valeur></Critere></Filtre>" };
					// A state built from the daemon's own class with a Lyon filter leaves only
					// company 5.
					page = client.DownloadString(AppelApi.UriBrowse(etat));
					Assert.Equal(new[] { false, true }, new[] { "Alpine Sports", "Ancienne Soci&#233;t&#233;" }.Select(page.Contains));
				}
			}
		}

		// A line that the host refuses to modify: alone, the click ends there; after another, the other one opens
		[Fact]
		public void ModifyAndClone_ARefusedLine()
		{
			using (Exemple e = new Exemple())
			{
				// The host refuses to modify company 2 alone.
				e.Liste.EventCanModif += (sender, args) => args.CanModify = args.NoRef != 2;
				foreach (string bouton in new[] { "vButtonModifier", "vButtonCloner" })
				{
					e.Fenetre.Choisit(2);
					WaitFor(() => e.Liste.IsSelect && e.Liste.ReturnLastSelect == 2);
					// With company 2 alone chosen, the click opens no window; with 1 and 2 chosen,
					// the window opens on company 1.
					e.Bouton(bouton).PerformClick();
					Assert.Empty(e.Fenetre.OwnedForms.OfType<TemplateRecord.FenetreFiche>());
					e.Fenetre.Choisit(1, 2);
					WaitFor(() => e.Liste.IsSelectMulti);
					e.Bouton(bouton).PerformClick();
					Form fiche = e.Fenetre.OwnedForms.OfType<TemplateRecord.FenetreFiche>().Single();
					Assert.Equal("Alpine Sports", ((TextBox)fiche.Controls.Find("vTextBoxRaisonSociale", true).Single()).Text);
					// Disposed so that on the next loop turn the check for no record window holds
					// again.
					fiche.Dispose();
				}
			}
		}
	}
}
