using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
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
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "BaseSetup" ? typeof(ParamCollections).Assembly : null;
		}

		static FenetrePrincipale Start(TestDatabase db)
		{
			db.Execute("INSERT INTO utilisateur VALUES ('polaris', 7); INSERT INTO droitprofil VALUES (7, 'Write');"
				+ "INSERT INTO collection (libelle, date_debut) VALUES ('Été 2024', '2024-03-01'), ('Hiver 2024', '2024-09-01'), ('Printemps 2025', '2025-01-15')");
			Utilisateur.Courant = new Utilisateur(db.ConnectionString());
			FenetrePrincipale fenetre = new FenetrePrincipale();
			fenetre.Show();
			return fenetre;
		}

		// The list's query runs off the UI thread: pump the messages until it is there.
		static void WaitFor(Func<bool> condition)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				Assert.True(watch.ElapsedMilliseconds < 20000, "timeout");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		static ParamCollections OpenCollections(FenetrePrincipale fenetre)
		{
			ToolStripMenuItem parametres = fenetre.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Paramètres");
			parametres.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Collections").PerformClick();
			return fenetre.OwnedForms.OfType<ParamCollections>().Single();
		}

		static Browse.Browse List(Form form)
		{
			return (Browse.Browse)form.Controls.Find("browse", true).Single();
		}

		static string[] Libelles(Browse.Browse browse)
		{
			return browse.Items.Select(i => i.data[0].Text).ToArray();
		}

		static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true).Single();
		}

		[Fact]
		public void Collections_ListedSortedByDate_SearchModeRestricts()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				Browse.Browse browse = List(OpenCollections(fenetre));
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				Assert.Equal(new[] { "Printemps 2025", "Hiver 2024", "Été 2024" }, Libelles(browse));

				browse.MBrowse.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Mode Recherche").PerformClick();
				browse.Search("01/09/2024", true);
				WaitFor(() => browse.Items.Count == 1 && !browse.EnCours);
				Assert.Equal(new[] { "Hiver 2024" }, Libelles(browse));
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
				Find<Button>(collections, "vButtonCreate").PerformClick();
				Form fiche = collections.OwnedForms.Single();
				Assert.Equal("Création d'une collection", fiche.Text);
				Find<TextBox>(fiche, "vTextBoxLibelle").Text = "Automne 2025";
				Find<AvForm.AvDate>(fiche, "avDate1").Date = new DateTime(2025, 9, 1);
				Find<Button>(fiche, "vButtonEnregistrer").PerformClick();

				Assert.Equal("Automne 2025|2025-09-01", db.Execute("SELECT libelle || '|' || date_debut FROM collection WHERE libelle LIKE 'Automne%'"));
				WaitFor(() => browse.Items.Count == 4 && !browse.EnCours);
				Assert.Equal("Automne 2025", Libelles(browse)[0]);
			}
		}

		// Supprimer asks (Return answers Yes), then the row is in quarantine and the list shows it so.
		[Fact]
		public void DeleteACollection_PutsItInQuarantine()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				ParamCollections collections = OpenCollections(fenetre);
				Browse.Browse browse = List(collections);
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				browse.Selected = 1;
				using (Process box = Process.Start(new ProcessStartInfo("timeout", "60 xdotool search --sync --name ^Polaris$ windowfocus --sync key Return") { UseShellExecute = false }))
				{
					Find<Button>(collections, "vButtonDelete").PerformClick();
					box.WaitForExit();
				}
				Assert.Equal(1, db.Execute("SELECT quarantaine FROM collection WHERE libelle = 'Hiver 2024'"));
				WaitFor(() => !browse.EnCours && browse.Items.Count == 3 && browse.Items[1].data[0].Apparence == 1);
				Assert.Equal("Hiver 2024", browse.Items[1].data[0].Text);
			}
		}
	
		// A saved filter of the profile chosen in the side panel restricts the list; it is found again when the window is reopened.
		[Fact]
		public void SavedFilterChosenInThePanel_RestrictsTheList_KeptForTheNextTime()
		{
			using (TestDatabase db = new TestDatabase())
			using (FenetrePrincipale fenetre = Start(db))
			{
				db.Execute("INSERT INTO mr_filtre (nom, xml_def, no_profil, concerned_tables) VALUES ('Hiver', '<Filtre><Critere Table=\"collection\" Champ=\"libelle\" Operateur=\"LIKE\"><Valeur>Hiver%</Valeur></Critere></Filtre>', 7, ',collection,'),"
					+ "('Autre profil', '<Filtre />', 8, ',collection,'), ('Autre table', '<Filtre />', 7, ',magasin,')");
				ParamCollections collections = OpenCollections(fenetre);
				Browse.Browse browse = List(collections);
				WaitFor(() => browse.Items.Count == 3 && !browse.EnCours);
				browse.vPanelRecherche.bMenu.PerformClick();
				Listes.BListView filtres = (Listes.BListView)collections.OwnedForms.Single().Controls.Find("bListView", true).Single();
				WaitFor(() => filtres.Items.Count == 1);
				Assert.Equal("Hiver", filtres.Items[0].data[0].Text);
				filtres.Selected = 0;
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(filtres, new object[] { EventArgs.Empty });
				WaitFor(() => browse.Items.Count == 1 && !browse.EnCours);
				Assert.Equal(new[] { "Hiver 2024" }, Libelles(browse));

				collections.Close();
				browse = List(OpenCollections(fenetre));
				WaitFor(() => browse.Items.Count == 1 && !browse.EnCours);
				Assert.Equal(new[] { "Hiver 2024" }, Libelles(browse));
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
				filtre.FilterQuery("FROM collection AS c WHERE");
				Assert.Equal("c.quarantaine", filtre.ColonneQuarantaine);
				filtre.XMLFilter = "<Filtre Quarantaine=\"OnlyNormal\"><Critere Table=\"collection\" Champ=\"libelle\"><Valeur>A</Valeur><Valeur>B</Valeur></Critere></Filtre>";
				Assert.Equal("c.libelle IN ('A', 'B') AND c.quarantaine = 0", filtre.SQLFilter);
				Assert.True(filtre.FilterActive);
				filtre.XMLFilter = "<Filtre Quarantaine=\"OnlyQuarantine\" />";
				Assert.Equal("c.quarantaine <> 0", filtre.SQLFilter);
				filtre.FilterQuery("FROM parametre AS p WHERE");
				Assert.Equal("0", filtre.ColonneQuarantaine);
				filtre.XMLFilter = "";
				Assert.False(filtre.FilterActive);
			}
		}
	}
}
