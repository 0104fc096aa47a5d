/*
 * Drives the real main window through its menus against a TestDatabase per test. Start seeds a
 * user, a right and three collections, and the test opens a screen, then waits in WaitFor while
 * the list's background query ends. The helpers act as the user would: Invoke calls a control's
 * protected handler, Click feeds raw mouse messages, and Menu runs the list's popup first. Each
 * test checks both the controls and the rows left in the database. Some tests build a Browse by
 * hand on a bare VForm shown over the main window.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using BaseSetup;
using Xunit;

namespace Polaris.Tests
{
	// 001's screens as the menu opens them, on 002's list: the collections listed, searched, created, put in quarantine.
	public class BaseSetupTests
	{
		// Program's start answers the part's assembly name "BaseSetup" (TypeFormSaisie) with Polaris.exe.
		static BaseSetupTests()
		{
			// Only the name BaseSetup is answered; any other name returns null and is left to
			// other handlers. A static constructor registers it once for the AppDomain, not once
			// per test.
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "BaseSetup" ? typeof(ParamCollections).Assembly : null;
		}

		static FenetrePrincipale Start(TestDatabase db, string droit = "Write")
		{
			// The right is Write unless a test passes another ("Access" below). The three dates
			// list the collections newest first as Printemps 2025, Hiver 2024, Été 2024, an order
			// and count of 3 that most tests wait on.
			db.Execute("INSERT INTO utilisateur VALUES ('polaris', 7); INSERT INTO droitprofil VALUES (7, '" + droit + "');"
				+ "INSERT INTO collection (libelle, date_debut) VALUES ('Été 2024', '2024-03-01'), ('Hiver 2024', '2024-09-01'), ('Printemps 2025', '2025-01-15')");
			// This is static: each test overwrites it with its own database's connection string.
			Utilisateur.Courant = new Utilisateur(db.ConnectionString());
			FenetrePrincipale fenetre = new FenetrePrincipale();
			// Show, not ShowDialog, so the test keeps control and drives the window by pumping
			// messages itself.
			fenetre.Show();
			return fenetre;
		}

		// The list's query runs off the UI thread: pump the messages until it is there.
		static void WaitFor(Func<bool> condition, [CallerLineNumber] int line = 0)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// Conditions pair a count with !EnCours because the count alone can match the rows
			// still shown from the previous query.
			while (!condition())
			{
				// Fails after 20 s, naming the caller's line through CallerLineNumber.
				Assert.True(watch.ElapsedMilliseconds < 20000, "timeout at line " + line);
				// DoEvents runs the messages and invoked work that the background query posts back
				// to the UI thread.
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		static ParamCollections OpenCollections(FenetrePrincipale fenetre)
		{
			// Single throws unless exactly one item has that text; the ampersand is part of Text
			// as the mnemonic marker.
			ToolStripMenuItem parametres = fenetre.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Paramètres");
			parametres.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Collections").PerformClick();
			// The screen opens as a form owned by the main window; Single fails if another owned
			// form is still open.
			return fenetre.OwnedForms.OfType<ParamCollections>().Single();
		}

		static Browse.Browse List(Form form)
		{
			// Searches the whole control tree, so the list is found however deeply the form nests
			// it.
			return (Browse.Browse)form.Controls.Find("browse", true).Single();
		}

		static string[] Libelles(Browse.Browse browse)
		{
			// The first cell of each row in display order.
			return browse.Items.Select(i => i.data[0].Text).ToArray();
		}

		// What a click or a key does: the control's own handler
		static void Invoke(Control control, string method, EventArgs e)
		{
			// Handlers such as OnMouseDown, OnKeyDown and OnClick are protected, so they are
			// reached through reflection. MethodInfo.Invoke dispatches virtually, so the control's
			// own override runs.
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		// A click as the window gets it (Mono selects the control, then calls OnMouseDown)
		static void Click(Control control, int x, int y)
		{
			MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
			// 0x0201 is WM_LBUTTONDOWN and 0x0202 is WM_LBUTTONUP; wParam 1 is MK_LBUTTON. lParam
			// packs y in the high word and x in the low word: x 10, y 60 gives (60 << 16) | 10 =
			// 3932170. Reading Handle creates the handle if the control has none.
			wndProc.Invoke(control, new object[] { Message.Create(control.Handle, 0x0201, (IntPtr)1, (IntPtr)((y << 16) | x)) });
			wndProc.Invoke(control, new object[] { Message.Create(control.Handle, 0x0202, IntPtr.Zero, (IntPtr)((y << 16) | x)) });
		}

		// A right-click on the list: its menu as its popup sets it, then a click on the entry
		static void Menu(Browse.Browse browse, string entree)
		{
			// OnPopup is protected. Running it lets the popup handlers set each item's Visible and
			// Enabled as a real right-click would.
			typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(browse.MBrowse, new object[] { EventArgs.Empty });
			// Exactly one visible, enabled entry with that text must exist, or Single throws.
			browse.MBrowse.MenuItems.Cast<MenuItem>().Single(m => m.Text == entree && m.Visible && m.Enabled).PerformClick();
		}

		static Form Toolbox(Form form)
		{
			// The filter toolbox is recognised only by its caption.
			return form.OwnedForms.Single(f => f.Text == "Filtres");
		}

		static T Find<T>(Form form, string name) where T : Control
		{
			// The cast throws if the named control is of another type.
			return (T)form.Controls.Find(name, true).Single();
		}

		[Fact]
		public void Collections_ListedSortedByDate_SearchModeRestricts()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				ParamCollections collections = OpenCollections(fenetre);
				Browse.Browse browse = List(collections);
				// Three rows, newest date first.
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				Assert.Equal(new[] { "Printemps 2025", "Hiver 2024", "Été 2024" }, Libelles(browse));

				// Turns search mode on from the list's menu.
				Menu(browse, "Mode Recherche");
				// Typed as a date: only Hiver 2024 starts on 2024-09-01.
				browse.Search("01/09/2024", true);
				WaitFor(() => browse.Items.Count == 1 && !browse.EnCours);
				Assert.Equal(new[] { "Hiver 2024" }, Libelles(browse));

				// A click on the header of Libellé sorts on it: the search then looks there.
				Invoke(browse, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, browse.vPanelRecherche.Height + 5, 0));
				// After the header click the list is sorted on Libellé, so the text box now
				// searches that column.
				TextBox recherche = browse.vPanelRecherche.vTextBoxRecherche;
				recherche.Focus();
				// The leading * lets the match start anywhere: both 2024 collections match, and
				// Printemps 2025 does not.
				recherche.Text = "*2024";
				// Return in the box starts the search.
				Invoke(recherche, "OnKeyDown", new KeyEventArgs(Keys.Return));
				WaitFor(() => browse.Items.Count == 2 && !browse.EnCours);
				// Sorted by libellé, Été comes before Hiver.
				Assert.Equal(new[] { "Été 2024", "Hiver 2024" }, Libelles(browse));

				// A click on the second row selects it and runs no query: Modifier, from the list's menu, opens that row.
				Click(browse, 10, browse.vPanelRecherche.Height + browse.TailleHeader + browse.Tailleligne + 5);
				// Lets the click's messages be handled before checking that no query started.
				Application.DoEvents();
				Assert.False(browse.EnCours);
				// Selected is zero-based: 1 is the second row, Hiver 2024 in the libellé order.
				Assert.Equal(1, browse.Selected);
				Menu(browse, "&Modifier");
				// Modifier opens the record as the screen's only owned form.
				Assert.Equal("Hiver 2024", Find<TextBox>(collections.OwnedForms.Single(), "vTextBoxLibelle").Text);
			}
		}

		[Fact]
		public void CreateACollection_ItIsSavedAndListed()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				ParamCollections collections = OpenCollections(fenetre);
				Browse.Browse browse = List(collections);
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				// Créer opens the record form owned by the screen.
				Find<Button>(collections, "vButtonCreate").PerformClick();
				Form fiche = collections.OwnedForms.Single();
				Assert.Equal("Création d'une collection", fiche.Text);
				Find<TextBox>(fiche, "vTextBoxLibelle").Text = "Automne 2025";
				Find<AvForm.AvDate>(fiche, "avDate1").Date = new DateTime(2025, 9, 1);
				Find<Button>(fiche, "vButtonEnregistrer").PerformClick();

				// date_debut concatenates in ISO form, so the stored date is compared as text.
				Assert.Equal("Automne 2025|2025-09-01", db.Execute("SELECT libelle || '|' || date_debut FROM collection WHERE libelle LIKE 'Automne%'"));
				// The list reloads by itself after the save; the count goes from 3 to 4.
				WaitFor(() => browse.Items.Count == 4 && !browse.EnCours);
				// 2025-09-01 is the newest date, so the new row comes first.
				Assert.Equal("Automne 2025", Libelles(browse)[0]);
			}
		}

		// Supprimer asks (the box answered Yes), then the row is in quarantine and the list shows it so.
		[Fact]
		public void DeleteACollection_PutsItInQuarantine()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				ParamCollections collections = OpenCollections(fenetre);
				Browse.Browse browse = List(collections);
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				// Index 1 in the date order is Hiver 2024.
				browse.Selected = 1;
				// The answer Yes applies only inside this using block; Titre records the caption
				// of the box that was answered.
				using (Reponse box = new Reponse(DialogResult.Yes))
				{
					Find<Button>(collections, "vButtonDelete").PerformClick();
					Assert.Equal("Polaris", box.Titre);
				}
				Assert.Equal(1, db.Execute("SELECT quarantaine FROM collection WHERE libelle = 'Hiver 2024'"));
				// The count stays 3: the quarantined row keeps its place and is only shown
				// differently, with Apparence 1.
				WaitFor(() => !browse.EnCours && browse.Items.Count == 3 && browse.Items[1].data[0].Apparence == 1);
				Assert.Equal("Hiver 2024", browse.Items[1].data[0].Text);

				browse.Selected = 1;
				Button restaurer = Find<Button>(collections, "vButtonDelete");
				// On a quarantined row the same delete button reads Restaurer.
				Assert.Equal("&Restaurer", restaurer.Text);
				using (Reponse box = new Reponse(DialogResult.Yes))
				{
					restaurer.PerformClick();
					Assert.Equal("Polaris", box.Titre);
				}
				Assert.Equal(0, db.Execute("SELECT quarantaine FROM collection WHERE libelle = 'Hiver 2024'"));
				// Apparence back to 0 once the row is restored.
				WaitFor(() => !browse.EnCours && browse.Items[1].data[0].Apparence == 0);
			}
		}
	
		// A saved filter of the profile chosen in the side panel restricts the list; it is found again when the window is reopened.
		[Fact]
		public void SavedFilterChosenInThePanel_RestrictsTheList_KeptForTheNextTime()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				// Only the first filter belongs to profile 7 and names collection; the others
				// differ by profile (8) or by table (magasin), so the panel should list one
				// filter.
				db.Execute("INSERT INTO mr_filtre (nom, xml_def, no_profil, concerned_tables) VALUES ('Hiver', '<Filtre><Critere Table=\"collection\" Champ=\"libelle\" Operateur=\"LIKE\"><Valeur>Hiver%</Valeur></Critere></Filtre>', 7, ',collection,'),"
					+ "('Autre profil', '<Filtre />', 8, ',collection,'), ('Autre table', '<Filtre />', 7, ',magasin,')");
				ParamCollections collections = OpenCollections(fenetre);
				Browse.Browse browse = List(collections);
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				// bMenu opens the Filtres toolbox.
				browse.vPanelRecherche.bMenu.PerformClick();
				Listes.BListView filtres = (Listes.BListView)Toolbox(collections).Controls.Find("bListView", true).Single();
				WaitFor(() => filtres.Items.Count == 1);
				Assert.Equal("Hiver", filtres.Items[0].data[0].Text);
				filtres.Selected = 0;
				// A click on the selected filter applies it.
				Invoke(filtres, "OnClick", EventArgs.Empty);
				WaitFor(() => browse.Items.Count == 1 && !browse.EnCours);
				Assert.Equal(new[] { "Hiver 2024" }, Libelles(browse));

				Menu(browse, "Mode Recherche");
				collections.Close();
				// Reopening the screen must find both the filter and search mode again.
				collections = OpenCollections(fenetre);
				browse = List(collections);
				WaitFor(() => browse.Items.Count == 1 && !browse.EnCours);
				Assert.Equal(new[] { "Hiver 2024" }, Libelles(browse));
				Assert.True(browse.ActiveRecherche);

				// Filtre personnalisé... : the filter window, its XML applied
				browse.vPanelRecherche.bMenu.PerformClick();
				// vPerso opens the filter window, where raw XML is typed.
				Invoke(Toolbox(collections).Controls.Find("vPerso", true).Single(), "OnClick", EventArgs.Empty);
				ExtractionWindow.FiltersWindow fenetreFiltre = collections.OwnedForms.OfType<ExtractionWindow.FiltersWindow>().Single();
				// &lt; is the XML escape for <, so the criterion is date_debut < 2024-06-01, which
				// only Été 2024 (2024-03-01) meets.
				Find<TextBox>(fenetreFiltre, "vTextBoxXML").Text = "<Filtre><Critere Table=\"collection\" Champ=\"date_debut\" Operateur=\"&lt;\"><Valeur>2024-06-01</Valeur></Critere></Filtre>";
				Find<Button>(fenetreFiltre, "vButtonOK").PerformClick();
				WaitFor(() => !browse.EnCours && Libelles(browse).SequenceEqual(new[] { "Été 2024" }));

				// Aucun filtre (search mode off): every row again
				WaitFor(() => collections.OwnedForms.Length == 0);
				// Waits above until the filter window has closed, then turns search mode off with
				// the filter still shown.
				Menu(browse, "Mode Recherche");
				WaitFor(() => !browse.EnCours && browse.Items.Count == 1);
				browse.vPanelRecherche.bMenu.PerformClick();
				// vAucun clears the filter: all three rows come back.
				Invoke(Toolbox(collections).Controls.Find("vAucun", true).Single(), "OnClick", EventArgs.Empty);
				WaitFor(() => !browse.EnCours && browse.Items.Count == 3);
			}
		}

		// The filter and quarantine conditions on the list's query: criteria by the table's alias, Quarantaine on its quarantaine column.
		[Fact]
		public void FilterComponent_Conditions()
		{
			using (TestDatabase db = new TestDatabase())
			{
				db.Execute("INSERT INTO utilisateur VALUES ('polaris', 7)");
				Utilisateur.Courant = new Utilisateur(db.ConnectionString());
				Filters.FilterComponent filtre = new Filters.FrontEndFilterComponent();
				// Only the FROM clause is given; the alias c is taken from it to build column
				// names.
				filtre.FilterQuery("FROM collection AS c WHERE");
				Assert.Equal("c.quarantaine", filtre.ColonneQuarantaine);
				filtre.XMLFilter = "<Filtre Quarantaine=\"OnlyNormal\"><Critere Table=\"collection\" Champ=\"libelle\"><Valeur>A</Valeur><Valeur>B</Valeur></Critere></Filtre>";
				// Two Valeur elements give an IN list; OnlyNormal adds the quarantaine = 0 test.
				Assert.Equal("c.libelle IN ('A', 'B') AND c.quarantaine = 0", filtre.SQLFilter);
				Assert.True(filtre.FilterActive);
				filtre.XMLFilter = "<Filtre Quarantaine=\"OnlyQuarantine\" />";
				// With no criteria, OnlyQuarantine alone makes the whole condition.
				Assert.Equal("c.quarantaine <> 0", filtre.SQLFilter);
				filtre.FilterQuery("FROM parametre AS p WHERE");
				// For parametre the column is the literal 0, so a condition such as = 0 would hold
				// on every row.
				Assert.Equal("0", filtre.ColonneQuarantaine);
				filtre.XMLFilter = "";
				// An empty XML leaves no filter active.
				Assert.False(filtre.FilterActive);
			}
		}
	
		// Modifier loads the row; an empty libellé is refused (the window stays, nothing is saved); a new one is saved.
		[Fact]
		public void ModifyACollection_AnEmptyLibelleSavesNothing()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				ParamCollections collections = OpenCollections(fenetre);
				Browse.Browse browse = List(collections);
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				// Index 1 in the date order is Hiver 2024.
				browse.Selected = 1;
				Find<Button>(collections, "vButtonModify").PerformClick();
				Form fiche = collections.OwnedForms.Single();
				Assert.Equal("Mise à jour d'une collection", fiche.Text);
				TextBox libelle = Find<TextBox>(fiche, "vTextBoxLibelle");
				Assert.Equal("Hiver 2024", libelle.Text);
				Assert.Equal(new DateTime(2024, 9, 1), Find<AvForm.AvDate>(fiche, "avDate1").Date);
				libelle.Text = "";
				Find<Button>(fiche, "vButtonEnregistrer").PerformClick();
				// The refused save leaves the form open and the row unchanged.
				Assert.False(fiche.IsDisposed);
				Assert.Equal(1L, db.Execute("SELECT count(*) FROM collection WHERE libelle = 'Hiver 2024'"));
				libelle.Text = "Hiver 2024-25";
				Find<Button>(fiche, "vButtonEnregistrer").PerformClick();
				Assert.True(fiche.IsDisposed);
				// The date the form loaded is written back unchanged with the new libellé.
				Assert.Equal("2024-09-01", db.Execute("SELECT date_debut::text FROM collection WHERE libelle = 'Hiver 2024-25'"));
				WaitFor(() => !browse.EnCours && Libelles(browse).Contains("Hiver 2024-25"));
			}
		}

		// A company with every field of its record, saved, opened again: every field comes back; a SIRET too long saves nothing.
		[Fact]
		public void CreateACompany_EveryFieldComesBack()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				// The country rows that avPays1 chooses from by number.
				db.Execute("INSERT INTO pays (no_pays, pays) VALUES (250, 'France'), (56, 'Belgique')");
				ToolStripMenuItem parametres = fenetre.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Paramètres");
				parametres.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Sociétés").PerformClick();
				ParamSocietes societes = fenetre.OwnedForms.OfType<ParamSocietes>().Single();
				Browse.Browse browse = List(societes);
				// -1 means no row is selected while the list is empty.
				WaitFor(() => !browse.EnCours && browse.Selected == -1);
				Find<Button>(societes, "vButtonCreate").PerformClick();
				Form fiche = societes.OwnedForms.Single();
				Assert.Equal("Création d'une société", fiche.Text);
				// champs and valeurs are parallel arrays: valeurs[i] goes in champs[i].
				string[] champs = { "vTextBoxRaisonSociale", "vTextBoxAdr1", "vTextBoxAdr2", "vTextBoxAdr3", "vTextBoxCP", "vTextBoxVille", "avPhoneTel", "avPhoneFax", "schemaTextBoxEmail",
					"schemaTextBoxSiteInternet", "vTextBoxSiret", "schemaTextOrdre", "schemaTextBoxNAF", "schemaTextBoxTVAIntra", "schemaTextBoxLibPaiement", "schemaTextFacture",
					"schformejuridique", "schcapitalsocial", "schrcs", "schvilledugreffe", "schrm" };
				string[] valeurs = { "Mode Dupont", "1 rue Haute", "Bâtiment B", "BP 12", "59000", "Lille", "0320000000", "0320000001", "contact@dupont.fr",
					"www.dupont.fr", "123456789012345", "Mode Dupont SA", "4771Z", "FR12345678901", "Payable à 30 jours", "MD",
					"SA", "100000", "RCS LILLE 123", "Lille", "RM 59" };
				for (int i = 0; i < champs.Length; i++)
					Find<TextBox>(fiche, champs[i]).Text = valeurs[i];
				Find<AvTextBox.AvRechFile>(fiche, "avPays1").ChoixNo = 56;
				Find<AvForm.AvDate>(fiche, "avDateFinEx").Date = new DateTime(2026, 6, 30);
				Find<Button>(fiche, "vButtonEnregistrer").PerformClick();
				// Refused: valeurs[10], the SIRET, has 15 digits, and no société row is written.
				Assert.False(fiche.IsDisposed);
				Assert.Equal(0L, db.Execute("SELECT count(*) FROM societe"));
				// 14 digits is accepted. The assignment also updates valeurs[10], so the read-back
				// below expects the value actually saved.
				Find<TextBox>(fiche, "vTextBoxSiret").Text = valeurs[10] = "12345678901234";
				Find<Button>(fiche, "vButtonEnregistrer").PerformClick();
				Assert.True(fiche.IsDisposed);

				WaitFor(() => !browse.EnCours && browse.Items.Count == 1);
				Assert.Equal("Mode Dupont", browse.Items[0].data[0].Text);
				Find<Button>(societes, "vButtonModify").PerformClick();
				fiche = societes.OwnedForms.Single();
				Assert.Equal("Modification d'une société", fiche.Text);
				// Every text field comes back in the same order it was filled.
				Assert.Equal(valeurs, champs.Select(c => Find<TextBox>(fiche, c).Text).ToArray());
				Assert.Equal(56, Find<AvTextBox.AvRechFile>(fiche, "avPays1").ChoixNo);
				Assert.Equal(new DateTime(2026, 6, 30), Find<AvForm.AvDate>(fiche, "avDateFinEx").Date);
			}
		}
	
		// A long query shows "Recherche en cours..."; a click cancels it at once and opens the filter window; the list is usable after.
		[Fact]
		public void ALongQueryCancelled_StopsAndLeavesTheListUsable()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				ParamCollections collections = OpenCollections(fenetre);
				Browse.Browse browse = List(collections);
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				// pg_sleep(60) keeps the query running for a minute, long enough to be caught in
				// progress.
				browse.SqlAddWhere = "(SELECT true FROM pg_sleep(60))";
				browse.GeneListe();
				// vAfficher shows only while the query is still running.
				WaitFor(() => browse.Controls.Find("vAfficher", false).Any(c => c.Visible));
				Button enCours = (Button)browse.Controls.Find("vAfficher", false).Single();
				Assert.Equal("Recherche en cours... Cliquez ici pour affiner votre recherche.", enCours.Text);
				Stopwatch watch = Stopwatch.StartNew();
				enCours.PerformClick();
				WaitFor(() => !browse.EnCours && collections.OwnedForms.OfType<ExtractionWindow.FiltersWindow>().Any());
				// Well under the 60 s sleep, so the query was cancelled rather than allowed to
				// finish.
				Assert.True(watch.ElapsedMilliseconds < 10000);
				Assert.False(enCours.Visible);

				// Cleared before the filter window is cancelled, because cancelling reads the list
				// again and must get the three rows.
				browse.SqlAddWhere = "";
				Find<Button>(collections.OwnedForms.Single(), "vButtonAnnuler").PerformClick();
				WaitFor(() => !browse.EnCours && browse.Items.Count == 3);
			}
		}

		// ForceRefrechLigne reads one row again, in place.
		[Fact]
		public void ForceRefrechLigne_ReadsTheRowAgain()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				Browse.Browse browse = List(OpenCollections(fenetre));
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				// Changed straight in the database, so only a fresh read can show it.
				db.Execute("UPDATE collection SET libelle = 'Hiver 2024-25', quarantaine = 1 WHERE libelle = 'Hiver 2024'");
				bool relue = false;
				// relue is set only when error is null; on an error it stays false and WaitFor
				// times out.
				browse.ForceRefrechLigne(browse.Items[1], (DesignProgress.Traitment source, Exception error, ref bool handled) => relue = error == null);
				WaitFor(() => relue);
				Assert.Equal("Hiver 2024-25", browse.Items[1].data[0].Text);
				Assert.Equal(1, browse.Items[1].data[0].Apparence);
				// The other rows and the order are untouched: the row was read in place, not
				// re-sorted.
				Assert.Equal(new[] { "Printemps 2025", "Hiver 2024-25", "Été 2024" }, Libelles(browse));
			}
		}
	
		// In search mode each sorted column is searched by its format: Entier by equality, Decimal by its value, a date column by the date typed, text by its start.
		[Fact]
		public void SearchMode_ClauseOfEachColumnFormat()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			using (AvForm.VForm form = new AvForm.VForm())
			{
				// Built by hand on a bare VForm, so each column format can be set directly.
				Browse.Browse browse = new Browse.Browse { Dock = DockStyle.Fill, SqlAddTable = "collection AS c", SqlChampDeReference = "c.no_collection" };
				string[] champs = { "c.libelle", "c.no_collection", "c.no_collection * 1.5", "c.date_debut" };
				RepCommon.ColumnCasing[] formats = { RepCommon.ColumnCasing.Texte, RepCommon.ColumnCasing.Entier, RepCommon.ColumnCasing.Decimal, RepCommon.ColumnCasing.Default };
				for (int i = 0; i < champs.Length; i++)
					browse.Columns.Add(new Browse.BrowseColumnHeader { ChampSQL = champs[i], FormatChamp = formats[i], ImageIndex = 0, PosIndex = i });
				form.Controls.Add(browse);
				form.Show(fenetre);
				browse.ActiveRecherche = true;
				// Each pair is the typed text and the single row expected. With ids in Start's
				// insert order (1 Été, 2 Hiver, 3 Printemps), 2 matches Hiver's id and 4,5 is 3 ×
				// 1.5. hiv* is a prefix match regardless of case, and *20*5 matches only Printemps
				// 2025.
				foreach (string[] recherche in new[] { new[] { "2", "Hiver 2024" }, new[] { "4,5", "Printemps 2025" }, new[] { "01/03/2024", "Été 2024" }, new[] { "hiv*", "Hiver 2024" }, new[] { "*20*5", "Printemps 2025" } })
				{
					browse.Search(recherche[0], true);
					WaitFor(() => !browse.EnCours && Libelles(browse).SequenceEqual(new[] { recherche[1] }));
				}
			}
		}
	
		// Without the right Write the profile reads the collections and selects one, and creates, modifies or deletes none.
		[Fact]
		public void WithoutWrite_TheListOnlyReads()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db, "Access"))
			{
				ParamCollections collections = OpenCollections(fenetre);
				Browse.Browse browse = List(collections);
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				// Créer, Modifier and Supprimer are disabled; only Sélectionner stays enabled.
				Assert.Equal(new[] { false, false, false, true }, new[] { "vButtonCreate", "vButtonModify", "vButtonDelete", "vButtonSelect" }.Select(b => Find<Button>(collections, b).Enabled));
			}
		}

		// A price column with its currency's symbol, on a table whose alias starts with an underscore, keeps its value.
		[Fact]
		public void CurrencySymbolColumns_UnderAnUnderscoreAlias()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			using (AvForm.VForm form = new AvForm.VForm())
			{
				// The facture row carries its own symbol, CHF, apart from the currency table's
				// EUR.
				db.Execute("INSERT INTO monnaies (no_monnaies, symbole) VALUES (1, 'EUR'); INSERT INTO facture (pvtht, pvtttc, t_symbole) VALUES (10, 12, 'CHF')");
				Browse.Browse browse = new Browse.Browse { Dock = DockStyle.Fill, SqlAddTable = "facture AS _f, monnaies AS _m", SqlChampDeReference = "_f.no_facture" };
				Browse.BrowseColumnHeader ht = new Browse.BrowseColumnHeader { ChampSQL = "_f.pvtht", PosIndex = 0 }, ttc = new Browse.BrowseColumnHeader { ChampSQL = "_f.pvtttc", PosIndex = 1 };
				// SymboleMonnaies on the alias _m takes its symbol from monnaies (EUR);
				// AddSymboleMonnaies on _f takes the facture's t_symbole (CHF).
				Browse.AutoFormat.ForceFormat(ht, Browse.FormatHeaderType.SymboleMonnaies, "_m");
				Browse.AutoFormat.ForceFormat(ttc, Browse.FormatHeaderType.AddSymboleMonnaies, "_f");
				browse.Columns.Add(ht);
				browse.Columns.Add(ttc);
				form.Controls.Add(browse);
				form.Show(fenetre);
				browse.GeneListe();
				WaitFor(() => !browse.EnCours && browse.Items.Count == 1);
				// Commas become points so the check does not depend on the culture's decimal
				// separator: 10 gives 10.00 EUR.
				Assert.Equal(new[] { "10.00 EUR", "12.00 CHF" }, new[] { ht, ttc }.Select((c, i) => Listes.BListView.Format(c, browse.Items[0].data[i].Donnee).Replace(',', '.')));
			}
		}

		// Créer, once disabled by the list, stays so when a row is clicked or the list is read again.
		[Fact]
		public void DisabledCreate_StaysDisabled_OnAClickAndARebuild()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				ParamCollections collections = OpenCollections(fenetre);
				Browse.Browse browse = List(collections);
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				browse.DisableCreer();
				// y skips the search panel, the header and one row, then goes 5 px into the second
				// row. With a panel of 30, a header of 20 and rows of 18, y = 73 falls in the row
				// spanning 68 to 85.
				Click(browse, 10, browse.vPanelRecherche.Height + browse.TailleHeader + browse.Tailleligne + 5);
				Assert.False(Find<Button>(collections, "vButtonCreate").Enabled);
				// Reading the list again must not enable Créer.
				browse.GeneListe();
				WaitFor(() => !browse.EnCours);
				Assert.False(Find<Button>(collections, "vButtonCreate").Enabled);
			}
		}

		// Créer shows the new collection as its record gives it: its date, today.
		[Fact]
		public void CreateACollection_TheFormShowsTheNewRecord()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				ParamCollections collections = OpenCollections(fenetre);
				WaitFor(() => !List(collections).EnCours);
				Find<Button>(collections, "vButtonCreate").PerformClick();
				// A new collection's date defaults to today.
				Assert.Equal(DateTime.Today, Find<AvForm.AvDate>(collections.OwnedForms.Single(), "avDate1").Date);
			}
		}
	}
}
