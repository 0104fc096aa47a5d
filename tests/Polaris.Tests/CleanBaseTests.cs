/*
 * Tests the season-end clean-up task by building a fresh database from clean.sql for each test,
 * storing a solreVo.TacheTFS row in crontache and letting RepDaemon run its due tasks. Each test
 * then checks which rows carry a nonzero quarantaine flag, along with the report, the auditnf525
 * rows or the error text. Args builds the XML arguments, Run stores them and runs the daemon, and
 * Quarantaine reads the flagged rows back. Some tests produce the arguments through CleanOptions
 * or the Tâches automatisées window instead, and set Utilisateur.Courant before any UI code runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CleanBase;
using CronDesigner.CronDesign;
using Npgsql;
using Xunit;

namespace Polaris.Tests
{
	// 006's season-end clean-up ("Travaux de fin de saison") run by the daemon on Data/clean.sql.
	public class CleanBaseTests
	{
		/// <summary>
		/// Quarantine already present in clean.sql before any run; comparing against it shows that
		/// a run changed nothing.
		/// </summary>
		const string Avant = "bon:934 cp_carte:944 detvte:907 magasin:2 sequencephoto:984";
		/// <summary>
		/// Client filter selecting by the ville column of adresses; it is typed into
		/// textBoxFiltreClient in the first test.
		/// </summary>
		const string Lille = "<Filtre><Critere Table=\"adresses\" Champ=\"ville\"><Valeur>Lille</Valeur></Critere></Filtre>";

		/// <summary>
		/// Options is inserted verbatim and each collection is wrapped in a string element, so
		/// Args("&lt;Photo&gt;true&lt;/Photo&gt;", "10") gives
		/// "&lt;CronArgsTFS&gt;&lt;Photo&gt;true&lt;/Photo&gt;&lt;ListeDesCollection&gt;&lt;string&gt;10&lt;/string&gt;&lt;/ListeDesCollection&gt;&lt;/CronArgsTFS&gt;";
		/// with no collections the list element is empty.
		/// </summary>
		static string Args(string Options, params string[] Collections)
		{
			string liste = "";
			foreach (string collection in Collections)
			{
				liste += "<string>" + collection + "</string>";
			}
			return "<CronArgsTFS>" + Options + "<ListeDesCollection>" + liste + "</ListeDesCollection></CronArgsTFS>";
		}

		// Runs the task (always due) with these arguments as the daemon does; gives erreur|message.
		static string Run(TestDatabase db, string arguments)
		{
			// Deleting before inserting leaves a single TacheTFS row, so a second Run in the same
			// test replaces the first and the final SELECT reads only the latest outcome.
			using (NpgsqlConnection connection = db.Open())
			using (NpgsqlCommand command = new NpgsqlCommand("DELETE FROM crontache WHERE classe = 'solreVo.TacheTFS'; INSERT INTO crontache (classe, arguments, planification) VALUES ('solreVo.TacheTFS', @arguments, 1440)", connection))
			{
				command.Parameters.AddWithValue("arguments", arguments);
				command.ExecuteNonQuery();
			}
			// The configuration gets a free SMTP port, and ExecuteTachesDues returns only after
			// the due tasks have run, so the row can be read straight after.
			new RepDaemon.RepDaemon(db.Conf(TestSmtpServer.FreePort())).ExecuteTachesDues();
			// An error-free run with an empty message reads "false|"; a failed one starts with
			// "true|".
			return (string)db.Execute("SELECT erreur || '|' || message FROM crontache WHERE classe = 'solreVo.TacheTFS'");
		}

		// Every row in quarantine, as "table:no,no" in the order of the tables' names.
		static string Quarantaine(TestDatabase db)
		{
			// Table names are collected and the reader is closed before the per-table queries,
			// since Npgsql allows only one open reader per connection.
			List<string> tables = new List<string>();
			using (NpgsqlConnection connection = db.Open())
			{
				// Only public tables with a quarantaine column are read, and sorting them by name
				// fixes the order of the output.
				using (NpgsqlCommand command = new NpgsqlCommand("SELECT table_name FROM information_schema.columns WHERE table_schema = 'public' AND column_name = 'quarantaine' ORDER BY table_name", connection))
				using (NpgsqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						tables.Add(reader.GetString(0));
					}
				}
				List<string> lignes = new List<string>();
				foreach (string table in tables)
				{
					// Each table's key is assumed to be no_<table>, and keys are aggregated in
					// ascending order; when no row is flagged, string_agg returns NULL, which
					// arrives as DBNull and fails the string test below, so that table is left
					// out.
					using (NpgsqlCommand command = new NpgsqlCommand(string.Format("SELECT string_agg(no_{0}::text, ',' ORDER BY no_{0}) FROM {0} WHERE quarantaine <> 0", table), connection))
					{
						object nos = command.ExecuteScalar();
						if (nos is string)
						{
							lignes.Add(table + ":" + nos);
						}
					}
				}
				// Tables are separated by single spaces, for example "bon:934 cp_carte:944".
				return string.Join(" ", lignes);
			}
		}

		[Fact]
		public void ConfiguredWithCleanOptions_PutsAsideWhatTheRulesSelect_Reports_Audits()
		{
			using (TestDatabase db = new TestDatabase("clean.sql"))
			{
				db.Execute("INSERT INTO utilisateur VALUES ('polaris', 7)");
				Utilisateur.Courant = new Utilisateur(db.ConnectionString());
				CleanOptions options = new CleanOptions();
				ICronConfControl conf = options;
				// The loaded XML carries TraitementArticle, Journaux and collections 10 and 11,
				// while the other options are set through the controls below, so the saved string
				// must merge both sources.
				conf.LoadFromString(Args("<TraitementArticle>true</TraitementArticle><Journaux>true</Journaux>", "10", "11"));
				foreach (string nom in new[] { "checkBoxRelicat", "checkBoxTableArticle", "checkBoxBon", "checkBoxCarteP", "checkBoxBarres", "checkBoxHistorique", "checkBoxPhoto", "checkBoxClient" })
				{
					((CheckBox)options.Controls[nom]).Checked = true;
				}
				((NumericUpDown)options.Controls["numericMoisBon"]).Value = 24;
				((NumericUpDown)options.Controls["numericMoisCarteP"]).Value = 12;
				((NumericUpDown)options.Controls["numericMoisBarres"]).Value = 120;
				options.Controls["textBoxFiltreClient"].Text = Lille;
				// Journaux has no box touched here; the next assertion shows that a loaded option
				// survives the save.
				string arguments = conf.SaveToString();
				// The quarantine still equals Avant afterwards, so loading, saving and PostData
				// flag nothing by themselves.
				conf.PostData("1");
				Assert.Contains("<Journaux>true</Journaux>", arguments);
				Assert.Equal(Avant, Quarantaine(db));

				// Runs the arguments exactly as CleanOptions saved them.
				Assert.Equal("false|", Run(db, arguments));

				// A regex is used because article may hold 301 or 302; all other tables are exact
				// and still include the Avant rows.
				Assert.Matches("^article:30[12] bon:830,831,832,934 compterpassage:670 cp_carte:840,841,842,944 critmod:200,201,205 detvte:401,907 entcde:600 "
					+ "entinvbar:780,782 entmvt:610 entmvtbar:750,751,752 entplan:640 entprixbar:740,741,742 entrecbar:760,761,762,764 entremisebanque:680 "
					+ "enttrabar:770,771,772,774 entvte:660,661 familleclient:860,862 historique:850 lot:810 lotplan:800 magasin:2 membre:870 modele:100,103 "
					+ "mvtent:620 mvtmagasin:630 objectif:700 objectifs_vendeur:710 photo:890,891 planguelte:790 promogroup:820 remisebanque:690 "
					+ "sequencephoto:880,881,984 si_colis:720 si_entcdecli:730 soldeentete:650$", Quarantaine(db));
				// Lines are joined with \n, and the three collection lines keep their trailing
				// space.
				Assert.Equal(string.Join("\n",
					"Rapport des travaux de fin de saison...",
					"Les bons suivants ont été marqués pour suppression : BA-0001, BA-0002.",
					"Les bons suivants ont été marqués pour suppression : BA-0003.",
					"Les modèles suivants de la marque NORDIK ont été marqués pour suppression : PCR-01 Laine Rouge ; PCR-01 ; VST-02.",
					"Les clients suivants ont été marqués pour suppression : DUPONT Jean-Marie.",
					"Les commandes de la collection Hiver 2012 ont été marquées pour suppression : BC-1. ",
					"Les réceptions de la collection Hiver 2012 ont été marquées pour suppression : BR-1. ",
					"Les transferts de la collection Été 2013 ont été marqués pour suppression : BT-1. ",
					"2 ventes ont été suprimées.",
					"2 fichiers d'inventaires par CB ont été supprimés.",
					"4 fichiers de receptions par CB ont été supprimés.",
					"4 fichiers de transfert par CB ont été supprimés.",
					"3 fichiers de retour fournisseur par CB ont été supprimés.",
					"3 fichiers de changement de prix par CB ont été supprimés.",
					"3 cartes prépayées ont été supprimées.",
					"1 entrées du journal ont été supprimées.",
					"Fin du rapport des travaux de fin de saison..."), db.Execute("SELECT rapport FROM crontache"));
				// Exactly one audit row is expected; the DateTime part is formatted by string
				// concatenation under the current culture.
				Assert.Equal("Maintenance|" + new DateTime(2013, 9, 1), db.Execute("SELECT string_agg(fonction || '|' || information, ';') FROM auditnf525"));
			}
		}

		[Fact]
		public void GeneralResyncAfterTheCleanUp_OtherTasksStartOver()
		{
			using (TestDatabase db = new TestDatabase("clean.sql"))
			{
				// Another task that has already run successfully; the general resync is expected
				// to clear its derniere_execution_ok.
				db.Execute("INSERT INTO crontache (classe, arguments, planification, derniere_execution, derniere_execution_ok) VALUES ('galreTo.TacheAGFSFD', '', 1440, now(), now())");

				// Without collections, only Historique and the resync are requested.
				Assert.Equal("false|", Run(db, Args("<Historique>true</Historique><GeneralResyncAfterTraitment>true</GeneralResyncAfterTraitment>")));

				// Only historique:850 is added to the Avant rows.
				Assert.Equal("bon:934 cp_carte:944 detvte:907 historique:850 magasin:2 sequencephoto:984", Quarantaine(db));
				Assert.Equal(DBNull.Value, db.Execute("SELECT derniere_execution_ok FROM crontache WHERE classe = 'galreTo.TacheAGFSFD'"));
				// The resync line follows the report's closing line, and its count of 1 matches
				// the single other task.
				Assert.EndsWith("Fin du rapport des travaux de fin de saison...\nResynchronisation générale : 1 tâche(s) reprendront tout à leur prochaine exécution.", (string)db.Execute("SELECT rapport FROM crontache WHERE classe = 'solreVo.TacheTFS'"));
			}
		}

		// A selected collection without start date, a boundary less than six years old, no later collection: the run stops, nothing changes.
		[Fact]
		public void MissingStartDate_OrBoundaryUnderSixYears_StopTheRun_NothingChanges()
		{
			using (TestDatabase db = new TestDatabase("clean.sql"))
			{
				string options = "<TraitementArticle>true</TraitementArticle><Historique>true</Historique><TraitementBon>true</TraitementBon><MoisBon>1</MoisBon>";
				// Collections 10 and 14 together trigger the missing start date error; StartsWith
				// allows more text after the message.
				string erreur = Run(db, Args(options, "10", "14"));
				Assert.StartsWith("true|logger.UEG_Exception: Travaux de fin de saison impossibles : une des collections choisies n'a pas de date de début.", erreur);
				// Each of 12 and 13, selected alone, breaks the six-year rule on the collection
				// that follows.
				foreach (string collection in new[] { "12", "13" })
				{
					erreur = Run(db, Args(options, collection));
					Assert.StartsWith("true|logger.UEG_Exception: Travaux de fin de saison impossibles : la collection qui suit les collections choisies doit avoir commencé il y a plus de six ans.", erreur);
				}
				// After three failed runs neither the quarantine nor the audit has moved; count(*)
				// is bigint, hence 0L.
				Assert.Equal(Avant, Quarantaine(db));
				Assert.Equal(0L, db.Execute("SELECT count(*) FROM auditnf525"));
			}
		}

		// Without collections, only the options by age apply and nothing guards them; an empty client filter takes no one.
		// Then the orders of the collections: without RelicatCde, those with a balance go too.
		[Fact]
		public void PassRules_OptionsByAgeWithoutCollections_ThenOrdersWithBalance()
		{
			using (TestDatabase db = new TestDatabase("clean.sql"))
			{
				// The first pass is by age only, with no collection list.
				Assert.Equal("false|", Run(db, Args("<TraitementBon>true</TraitementBon><MoisBon>24</MoisBon><TraitementCarteP>true</TraitementCarteP><MoisCarteP>12</MoisCarteP>"
					+ "<Barres>true</Barres><MoisBarres>120</MoisBarres><Historique>true</Historique><TraiementClient>true</TraiementClient><Photo>true</Photo>")));
				Assert.Equal("bon:830,831,832,934 cp_carte:840,841,842,944 detvte:907 entinvbar:780,782 entmvtbar:750,751,752 entprixbar:740,741,742 entrecbar:760,761,762 "
					+ "enttrabar:770,771,772 familleclient:862 historique:850 magasin:2 photo:890,891 sequencephoto:881,984", Quarantaine(db));

				// The second run works on the same database, so the rows from the first pass stay
				// flagged and only a substring is checked.
				Assert.Equal("false|", Run(db, Args("<TraitementArticle>true</TraitementArticle>", "10", "11")));
				// Order 901 is taken here but not in the first test, where checkBoxRelicat was
				// checked and entcde held only 600.
				Assert.Contains(" entcde:600,901 ", Quarantaine(db));
			}
		}

		// In Tâches automatisées, the kind "Travaux de fin de saison" is offered only to a profile with SuppressionMagasinAlpine;
		// it opens CleanOptions, which lists the collections, and the task saved there runs.
		[Fact]
		public void OnlyAProfileWithSuppressionMagasinAlpine_IsOfferedTheTask()
		{
			// As Polaris.exe's start does, the part name CleanBase is answered with Polaris.exe.
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "CleanBase" ? typeof(CleanOptions).Assembly : null;
			using (TestDatabase db = new TestDatabase("clean.sql"))
			{
				// Each string is spliced into the VALUES list, so the second pass inserts (7,
				// 'Access'), (7, 'Fonction_TachesAutomatisees'), (7, 'SuppressionMagasinAlpine').
				foreach (string droits in new[] { "'Access'), (7, 'Fonction_TachesAutomatisees'", "'Access'), (7, 'Fonction_TachesAutomatisees'), (7, 'SuppressionMagasinAlpine'" })
				{
					// Both tables are cleared on each pass so the profile holds only the current
					// pass's rights.
					db.Execute("DELETE FROM utilisateur; DELETE FROM droitprofil; INSERT INTO utilisateur VALUES ('polaris', 7); INSERT INTO droitprofil VALUES (7, " + droits + ")");
					// Utilisateur is rebuilt after the rights change so the window reads the new
					// rights.
					Utilisateur.Courant = new Utilisateur(db.ConnectionString());
					using (FenetrePrincipale fenetre = new FenetrePrincipale())
					{
						fenetre.Show();
						ToolStripMenuItem outils = fenetre.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Outils");
						outils.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Tâches automatisées").PerformClick();
						TachesAutomatisees taches = fenetre.OwnedForms.OfType<TachesAutomatisees>().Single();
						// SingleOrDefault gives null instead of throwing when the Historiques
						// entry is absent.
						ToolStripMenuItem historiques = ((Button)taches.Controls.Find("vButtonCreer", true).Single()).ContextMenuStrip.Items.OfType<ToolStripMenuItem>().SingleOrDefault(i => i.Text == "Historiques");
						if (!droits.Contains("SuppressionMagasinAlpine"))
						{
							Assert.Null(historiques);
							// The pass without the right saves nothing, so only the second pass
							// creates a task.
							continue;
						}
						historiques.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Travaux de fin de saison").PerformClick();
						EditionTache edition = taches.OwnedForms.OfType<EditionTache>().Single();
						CheckedListBox collections = (CheckedListBox)edition.Controls.Find("checkedListCollections", true).Single();
						// Items are KeyValuePairs whose Value is the displayed name, with its
						// start date when the collection has one; only the first four are
						// compared.
						Assert.Equal(new[] { "Capsule", "Hiver 2012 (01/09/2012)", "Été 2013 (01/03/2013)", "Hiver 2013 (01/09/2013)" }, collections.Items.Cast<KeyValuePair<string, string>>().Take(4).Select(c => c.Value));
						// Index 1 checks the collection listed as Hiver 2012.
						collections.SetItemChecked(1, true);
						((CheckBox)edition.Controls.Find("checkBoxArticle", true).Single()).Checked = true;
						((Button)edition.Controls.Find("vButtonEnregistrer", true).Single()).PerformClick();
					}
				}
				// The daemon runs once, after both passes, on the single saved task.
				new RepDaemon.RepDaemon(db.Conf(TestSmtpServer.FreePort())).ExecuteTachesDues();
				// no_profil 7 shows that the task was saved under the current user's profile.
				Assert.Equal("7|false|", db.Execute("SELECT no_profil || '|' || erreur || '|' || message FROM crontache WHERE classe = 'solreVo.TacheTFS'"));
				// Orders are flagged, as in the article run of the previous test.
				Assert.Contains(" entcde:600 ", Quarantaine(db));
			}
		}

		// A row the daemon accepts opens in its editor although its values lie outside the boxes' ranges, and saves back as it was.
		[Fact]
		public void Issue9_ATaskWithValuesOutsideTheBoxes_OpensAndSavesBack()
		{
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "CleanBase" ? typeof(CleanOptions).Assembly : null;
			using (TestDatabase db = new TestDatabase("clean.sql"))
			{
				// The stored row has Annee 150, MoisBon -1 and planification 0 under profile 7,
				// and is the only task listed.
				db.Execute("INSERT INTO utilisateur VALUES ('polaris', 7); INSERT INTO droitprofil VALUES (7, 'Fonction_TachesAutomatisees'), (7, 'SuppressionMagasinAlpine');"
					+ "INSERT INTO crontache (classe, arguments, planification, no_profil) VALUES ('solreVo.TacheTFS', '<CronArgsTFS><Historique>true</Historique><Annee>150</Annee><MoisBon>-1</MoisBon></CronArgsTFS>', 0, 7)");
				Utilisateur.Courant = new Utilisateur(db.ConnectionString());
				using (FenetrePrincipale fenetre = new FenetrePrincipale())
				{
					fenetre.Show();
					fenetre.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Outils").DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Tâches automatisées").PerformClick();
					TachesAutomatisees taches = fenetre.OwnedForms.OfType<TachesAutomatisees>().Single();
					((ListView)taches.Controls.Find("vListeTaches", true).Single()).Items[0].Selected = true;
					((Button)taches.Controls.Find("vButtonModifier", true).Single()).PerformClick();
					EditionTache edition = taches.OwnedForms.OfType<EditionTache>().Single();
					// The box shows 150 as stored rather than a clamped value.
					Assert.Equal(150, ((NumericUpDown)edition.Controls.Find("numericAnnee", true).Single()).Value);
					((Button)edition.Controls.Find("vButtonEnregistrer", true).Single()).PerformClick();
				}
				// xpath reads values back from the saved XML; planification 0, Annee 150 and
				// MoisBon -1 must all come back unchanged.
				Assert.Equal("0|150|-1", db.Execute("SELECT planification || '|' || (xpath('//Annee/text()', arguments::xml))[1] || '|' || (xpath('//MoisBon/text()', arguments::xml))[1] FROM crontache"));
			}
		}
	}
}
