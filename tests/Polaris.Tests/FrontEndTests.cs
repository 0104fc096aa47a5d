/*
 * Drives the program's front end in-process the way its start-up does: each test seeds a throwaway
 * database with a user on profile 7 and a list of rights, sets that user as current, shows the
 * main window, then reaches the scheduled-task screen through the menu. From there it clicks
 * buttons and edits task arguments, and checks the crontache rows. Some tests then run the daemon
 * once and look at the folders it wrote. The wrong-password case instead starts the program under
 * mono in its own process and answers its message box with xdotool.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CronDesigner.CronDesign;
using Xunit;

namespace Polaris.Tests
{
	// The front end as the start joins it: the login's profile and rights, the main window and its menu, the screen of tasks (Xvfb gives the display).
	public class FrontEndTests
	{
		/// <summary>
		/// Writes the user row with profile 7 and one droitprofil row per right in a single batch,
		/// then makes that user current before the window is built and shown.
		/// </summary>
		static FenetrePrincipale Start(TestDatabase db, params string[] droits)
		{
			db.Execute("INSERT INTO utilisateur VALUES ('polaris', 7);" + string.Concat(droits.Select(d => "INSERT INTO droitprofil VALUES (7, '" + d + "');")));
			Utilisateur.Courant = new Utilisateur(db.ConnectionString());
			FenetrePrincipale fenetre = new FenetrePrincipale();
			fenetre.Show();
			return fenetre;
		}

		static ToolStripMenuItem Item(ToolStripItemCollection items, string text)
		{
			// Compares the raw Text, so the leading & of a mnemonic must be included. Returns null
			// when no item matches, which the rights test depends on. Throws if two items share
			// the text.
			return items.OfType<ToolStripMenuItem>().SingleOrDefault(i => i.Text == text);
		}

		static TachesAutomatisees OpenTaches(FenetrePrincipale fenetre)
		{
			Item(Item(fenetre.MainMenuStrip.Items, "&Outils").DropDownItems, "&Tâches automatisées").PerformClick();
			// The task screen is expected as a form owned by the main window, and exactly one of
			// them.
			return fenetre.OwnedForms.OfType<TachesAutomatisees>().Single();
		}

		static T Find<T>(Form form, string name) where T : Control
		{
			// Searches child controls recursively; Single throws unless exactly one control has
			// that name.
			return (T)form.Controls.Find(name, true).Single();
		}

		static string Folder(TestDatabase db, string name)
		{
			// CreateDirectory also returns the folder when it already exists, so calling it twice
			// with one name is harmless.
			return Directory.CreateDirectory(Path.Combine(db.Folder, name)).FullName;
		}

		static void AddTask(TestDatabase db, string url)
		{
			// The task is stored under profile 1, not the test user's profile 7, and its URL
			// points at the given folder.
			db.Execute("INSERT INTO crontache (classe, arguments, planification, no_profil) VALUES ('galreTo.TacheAGFSFD', '<CronArgsAGFSFD><URL>file://" + url
				+ "</URL><NoAdherent>a42</NoAdherent><AdherentSync><Magasins><string>16384</string></Magasins></AdherentSync></CronArgsAGFSFD>', 1440, 1)");
		}

		[Fact]
		public void MainWindow_OpensUnderTheLogin_ItsMenuOpensTheTasks()
		{
			using (TestDatabase db = new TestDatabase())
			{
				AddTask(db, "/nowhere");
				using (FenetrePrincipale fenetre = Start(db, "Access", "Fonction_TachesAutomatisees"))
				{
					Assert.Equal("Polaris - polaris", fenetre.Text);
					ListView liste = Find<ListView>(OpenTaches(fenetre), "vListeTaches");
					// Expected columns of the first row: number, task label, kind, planification,
					// then two empty cells.
					Assert.Equal(new[] { "1", "Exportation de données AGFSFD", "Editions", "1440", "", "" }, liste.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
				}
			}
		}

		// The message box, closed with Enter as a user does; then the program ends with 1.
		[Fact]
		public void WrongPassword_ShowsTheMessage_ThenEnds()
		{
			// A separate process is needed because a failed login ends the program; stderr is
			// captured for the message it writes.
			ProcessStartInfo s = new ProcessStartInfo("mono", "\"" + typeof(FenetrePrincipale).Assembly.Location + "\" host=127.0.0.1 port=5432 user=polaris pass=wrong") { UseShellExecute = false, RedirectStandardError = true };
			using (Process p = Process.Start(s))
			using (Process box = Process.Start(new ProcessStartInfo("timeout", "60 xdotool search --sync --name ^Polaris$ windowfocus --sync key Return") { UseShellExecute = false }))
			{
				// Waits for the key press first, then gives the program up to 60 seconds to exit.
				// If it is still running it is killed, so ReadToEnd cannot block on a live
				// process.
				box.WaitForExit();
				bool ended = p.WaitForExit(60000);
				if (!ended)
				{
					p.Kill();
				}
				string error = p.StandardError.ReadToEnd();
				// A zero exit from timeout means xdotool found the box and sent Return before the
				// limit.
				Assert.Equal(0, box.ExitCode);
				Assert.True(ended);
				Assert.Equal(1, p.ExitCode);
				Assert.Contains("Connexion impossible à la base polaris : 28P01: password authentication failed", error);
			}
		}

		[Fact]
		public void CreateAnExportTask_TheDaemonRunsIt()
		{
			using (TestDatabase db = new TestDatabase("depot.sql"))
			using (FenetrePrincipale fenetre = Start(db, "Access", "Fonction_TachesAutomatisees"))
			{
				string export = Folder(db, "export");
				TachesAutomatisees taches = OpenTaches(fenetre);
				// New tasks are made from the Créer button's context menu: the kind submenu, then
				// the task type.
				Item(Item(Find<Button>(taches, "vButtonCreer").ContextMenuStrip.Items, "Editions").DropDownItems, "Exportation de données AGFSFD").PerformClick();
				EditionTache edition = taches.OwnedForms.OfType<EditionTache>().Single();
				TextBox arguments = Find<TextBox>(edition, "vTextBoxArguments");
				// Fills the empty URL, NoAdherent and Magasins elements of the generated argument
				// template by text replacement.
				arguments.Text = arguments.Text.Replace("<URL></URL>", "<URL>file://" + export + "</URL>").Replace("<NoAdherent />", "<NoAdherent>a42</NoAdherent>").Replace("<Magasins />", "<Magasins><string>16384</string></Magasins>");
				Find<NumericUpDown>(edition, "vNumericPlanification").Value = 60;
				Find<Button>(edition, "vButtonEnregistrer").PerformClick();

				// A task created from the screen is expected to be stored under the current user's
				// profile 7.
				Assert.Equal("galreTo.TacheAGFSFD|60|7", db.Execute("SELECT classe || '|' || planification || '|' || no_profil FROM crontache"));
				Assert.Single(Find<ListView>(taches, "vListeTaches").Items);
				new RepDaemon.RepDaemon(db.Conf(TestSmtpServer.FreePort())).ExecuteTachesDues();
				Assert.Equal("false|", db.Execute("SELECT erreur || '|' || COALESCE(message, '') FROM crontache"));
				// The file name is expected to carry the member code in upper case, although the
				// arguments give it in lower case.
				Assert.Matches(@"/VEGA-A42-EXP-\d{14}\.zip$", Directory.GetFiles(export).Single());
			}
		}

		[Fact]
		public void EditATask_TheDaemonsNextRunUsesTheNewArguments()
		{
			using (TestDatabase db = new TestDatabase("depot.sql"))
			using (FenetrePrincipale fenetre = Start(db, "Access", "Fonction_TachesAutomatisees"))
			{
				string avant = Folder(db, "avant"), apres = Folder(db, "apres");
				AddTask(db, avant);
				TachesAutomatisees taches = OpenTaches(fenetre);
				Find<ListView>(taches, "vListeTaches").Items[0].Selected = true;
				Find<Button>(taches, "vButtonModifier").PerformClick();
				EditionTache edition = taches.OwnedForms.OfType<EditionTache>().Single();
				TextBox arguments = Find<TextBox>(edition, "vTextBoxArguments");
				arguments.Text = arguments.Text.Replace(avant, apres);
				Find<Button>(edition, "vButtonEnregistrer").PerformClick();

				// Saving the edit is expected to keep the planification and to move the task from
				// profile 1 to the editor's profile 7.
				Assert.Equal("1440|7", db.Execute("SELECT planification || '|' || no_profil FROM crontache"));
				new RepDaemon.RepDaemon(db.Conf(TestSmtpServer.FreePort())).ExecuteTachesDues();
				// Only the new folder is expected to receive the daemon's file, which shows it
				// read the edited arguments.
				Assert.Empty(Directory.GetFiles(avant));
				Assert.Single(Directory.GetFiles(apres));
			}
		}

		// An entry, a kind of task or a task whose rights the profile lacks stays closed.
		[Fact]
		public void Rights_CloseWhatTheProfileLacks()
		{
			using (TestDatabase db = new TestDatabase())
			{
				AddTask(db, "/nowhere");
				using (FenetrePrincipale fenetre = Start(db, "Access"))
				{
					Assert.Null(Item(fenetre.MainMenuStrip.Items, "&Outils"));
				}
				// Clears the first login's rows so the second Start writes the user again with
				// only the task right.
				db.Execute("DELETE FROM utilisateur; DELETE FROM droitprofil");
				using (FenetrePrincipale fenetre = Start(db, "Fonction_TachesAutomatisees"))
				{
					TachesAutomatisees taches = OpenTaches(fenetre);
					// With the task right alone, the screen is expected to open but creating and
					// modifying stay disabled, even with a row selected.
					Assert.False(Find<Button>(taches, "vButtonCreer").Enabled);
					Find<ListView>(taches, "vListeTaches").Items[0].Selected = true;
					Assert.False(Find<Button>(taches, "vButtonModifier").Enabled);
				}
			}
		}
	}
}
