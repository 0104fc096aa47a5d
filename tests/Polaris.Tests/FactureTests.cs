/*
 * Tests invoicing on the factures.sql data at two levels. MetierFacture is called directly for
 * saving, numbering, checks, cancellation, automatic creation and reports. The WinForms screens
 * are opened from the main window's menus and driven by finding controls by name, clicking them
 * and pumping the message loop. Helpers build invoices, wait on UI work that completes later, read
 * the list and turn PDFs into text with pdftotext. The print-task tests run CronEditFactures as
 * the daemon does and decode the PDFs the test SMTP server received.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CronDesigner.CronDesign;
using CustomReports;
using EditionsSpec.Cron;
using norteRo.Metier.Mouvement;
using Npgsql;
using RepGestionBase;
using Xunit;

namespace Polaris.Tests
{
	// 003 Facturation: the rules of MetierFacture as 003's panels call them, on the rows of Data/factures.sql.
	public class FactureTests
	{
		// Claire's retail invoice from the store Marseille Centre, of the given sale lines, due in 30 days.
		static MetierFacture Client(ContexteMetier ctx, params long[] lignes)
		{
			// Built in memory only; the caller decides whether to run CheckData or Sauvegarde.
			MetierFacture facture = new MetierFacture();
			// Recipient type, type, member 1 and emitting store 1 refer to seed rows. The due date
			// 30 days ahead keeps CheckData from reporting code 2, which a past date gives.
			facture.SetTypeRecepteurFacture(MetierFacture.TypeRecepteurFacture.membre);
			facture._SetTypeFacture(MetierFacture.TypeFacture.VTE_DETAIL);
			facture.SetFactureNoMembre(1);
			facture.SetFactureNoMagasinE(1);
			facture.SetFactureDateExigibilite(DateTime.Today.AddDays(30));
			// Each sale line is added by its number through ctx, in the given order.
			foreach (long ligne in lignes)
				facture.AddLigVte(ctx, ligne);
			return facture;
		}

		static List<int> Errors(MetierFacture facture, ContexteMetier ctx)
		{
			// CheckData fills a list of codes. Sorting lets tests compare against ascending lists
			// whatever order the checks run in.
			List<int> errors;
			facture.CheckData(ctx, out errors);
			return errors.OrderBy(e => e).ToList();
		}

		// The text of the invoices' PDF, as the list's print renders them.
		static string Print(ContexteMetier ctx, string motif, ref bool specimen, params long[] nos)
		{
			// Reset before the call, because GetFacturesReports sets it by ref and the caller's
			// value may be left over from a previous print.
			specimen = false;
			CustomReport[] reports = MetierFacture.GetFacturesReports(ctx, nos.Select(n => n.ToString()).ToArray(), ref specimen, motif);
			CustomReportFormater formater = new CustomReportFormater(specimen, "SPECIMEN");
			foreach (CustomReport report in reports)
				report.RenderInto(ctx, formater);
			// A temporary PDF lives just long enough for pdftotext; finally deletes it even if
			// extraction throws.
			string file = Path.GetTempFileName();
			formater.Save(file);
			try
			{
				return PdfText(file);
			}
			finally
			{
				File.Delete(file);
			}
		}

		public static string PdfText(string file)
		{
			// -layout keeps a row's cells on one text line, which Line relies on. "-" sends the
			// text to standard output.
			ProcessStartInfo s = new ProcessStartInfo("pdftotext", "-layout \"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process p = Process.Start(s))
				return p.StandardOutput.ReadToEnd();
		}

		public static string Line(string text, string start)
		{
			// The first line whose trimmed text starts with start, with runs of spaces collapsed.
			// For example, "Total général     340,00   408,00" becomes "Total général 340,00
			// 408,00". First throws when no line matches.
			return string.Join(" ", text.Split('\n').First(l => l.Trim().StartsWith(start)).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		}

		// Ventes > Facturation, as the menu of the main window opens it for a profile with Fonction_Facturation.
		static Factures.Facturation.Facturation OpenFacturation(TestDatabase db)
		{
			// User polaris with profile 7 holding Access, Fonction_Facturation and
			// Fonction_TachesAutomatisees; the last opens Outils > Tâches automatisées in the
			// print-task test.
			db.Execute("INSERT INTO utilisateur VALUES ('polaris', 7, 1); INSERT INTO droitprofil VALUES (7, 'Access'), (7, 'Fonction_Facturation'), (7, 'Fonction_TachesAutomatisees')");
			// The current user is built from the test database's connection string before the main
			// window is created.
			Utilisateur.Courant = new Utilisateur(db.ConnectionString());
			FenetrePrincipale principale = new FenetrePrincipale();
			principale.Show();
			// Menu texts include the & mnemonic. Single fails if the menu has no such item or
			// several.
			ToolStripMenuItem ventes = principale.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Ventes");
			ventes.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Facturation").PerformClick();
			// The window opens as an owned form of the main window, whose Owner later gives access
			// to the other menus.
			Factures.Facturation.Facturation fenetre = principale.OwnedForms.OfType<Factures.Facturation.Facturation>().Single();
			return fenetre;
		}

		static T Find<T>(Control form, string name) where T : Control
		{
			// Searches all nested children by name. Single demands exactly one match, and the cast
			// throws if that control is of another type.
			return (T)form.Controls.Find(name, true).Single();
		}

		static Browse.Browse Liste(Form fenetre)
		{
			return Find<Browse.Browse>(fenetre, "browseFactures");
		}

		// The list's rows, once it has read them: the text of each visible cell
		static string[] Rows(Form fenetre, int count)
		{
			Browse.Browse liste = Liste(fenetre);
			// The list loads asynchronously: wait for count items, then pump 200 ms more so the
			// cells are filled.
			WaitFor(() => liste.Items.Count == count);
			Pump(200);
			// Each row becomes the formatted values of its visible columns joined by "|".
			return liste.Items.Cast<Listes.BListViewItem>().Select(l => string.Join("|", liste.Columns.Cast<Listes.BColumnHeader>().Where(c => !c.IsCacher())
				.Select(c => Listes.BListView.Format(c, l.data[c.Index].Donnee)))).ToArray();
		}

		static void WaitFor(Func<bool> condition)
		{
			// Polls every 20 ms while processing window messages, so work the UI posts to its own
			// thread can go on. After 20 seconds the test fails with "timeout".
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				Assert.True(watch.ElapsedMilliseconds < 20000, "timeout");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		static void Pump(int ms)
		{
			// Processes messages for a fixed time, for effects with nothing to poll, such as a
			// block switch or a balloon.
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < ms)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// Invoices of each kind: Claire's (retail), a family's, the company Alpes Retail's, the store Aix's; the last cancelled.
		static void Factures(ContexteMetier ctx)
		{
			Client(ctx, 1, 2).Sauvegarde(ctx);
			MetierFacture famille = Client(ctx, 4);
			famille.SetTypeRecepteurFacture(MetierFacture.TypeRecepteurFacture.famille);
			famille.SetFactureNoMembre(null);
			famille.SetFactureNoFamilleClient(1);
			famille.SetFactureNoMagasinE(2);
			famille.Sauvegarde(ctx);
			// Company 2's invoice, billing store movement 3 and due today; it lists at 240.00 €.
			MetierFacture societe = new MetierFacture();
			societe.SetTypeRecepteurFacture(MetierFacture.TypeRecepteurFacture.societe);
			societe.SetFactureNoSociete(2);
			societe.SetFactureNoMagasinE(1);
			societe.SetFactureDateExigibilite(DateTime.Today);
			societe.AddMvtMagasin(ctx, 3);
			societe.Sauvegarde(ctx);
			// Store 2's invoice, emitted by store 1 for movement 1; it lists at 120.00 € as the
			// fourth invoice.
			MetierFacture magasin = new MetierFacture();
			magasin.SetTypeRecepteurFacture(MetierFacture.TypeRecepteurFacture.magasin);
			magasin.SetFactureNoMagasin(2);
			magasin.SetFactureNoMagasinE(1);
			magasin.SetFactureDateExigibilite(DateTime.Today);
			magasin.AddMvtMagasin(ctx, 1);
			magasin.Sauvegarde(ctx);
		}

		// The cells of the given column (by its title) of the list's rows, once it shows count rows
		static string[] Cells(Form fenetre, int count, string colonne)
		{
			Browse.Browse liste = Liste(fenetre);
			// Also waits for the column to be visible, since each kind of invoice shows its own
			// columns, such as Chef de famille or Société facturée.
			WaitFor(() => liste.Items.Count == count && !liste.Columns.Cast<Listes.BColumnHeader>().Single(c => c.Text == colonne).IsCacher());
			Listes.BColumnHeader c2 = liste.Columns.Cast<Listes.BColumnHeader>().Single(c => c.Text == colonne);
			return liste.Items.Cast<Listes.BListViewItem>().Select(l => Listes.BListView.Format(c2, l.data[c2.Index].Donnee)).ToArray();
		}

		static void Radio(Form fenetre, string name, int count)
		{
			// Clearing first lets the wait tell the new kind's rows from the old list. With count
			// 0 the wait is met at once.
			Liste(fenetre).Items.Clear();
			Find<RadioButton>(fenetre, name).PerformClick();
			WaitFor(() => Liste(fenetre).Items.Count == count);
		}

		// The front end's viewer: a PATH entry that opens nothing; the test reads the PDF VReporter wrote
		static void NoViewer(TestDatabase db)
		{
			// Writes an xdg-open script that just exits 0 into the test folder's bin, so opening a
			// printed PDF shows nothing.
			string bin = Directory.CreateDirectory(Path.Combine(db.Folder, "bin")).FullName;
			File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\nexit 0\n");
			Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
			// Puts that folder first on PATH, unless it already starts the variable.
			if (!Environment.GetEnvironmentVariable("PATH").StartsWith(bin))
				Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
		}

		[Fact]
		public void TheMenuOpensTheList_EachRadioButtonListsItsKind_WithAmountsDatesAndStatus()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				Factures(new ContexteMetier(connection));
				using (Factures.Facturation.Facturation fenetre = OpenFacturation(db))
				{
					// The list opens on member invoices, showing only invoice 1 of the four that
					// Factures saved.
					Assert.Equal(new[] { "2026-000001" }, Cells(fenetre, 1, "Facture"));
					Assert.Equal(new[] { "Durand Claire" }, Cells(fenetre, 1, "Client"));
					Assert.Equal(new[] { "408.00 €" }, Cells(fenetre, 1, "Prix TTC"));
					Assert.Equal(new[] { DateTime.Today.AddDays(30).ToString("dd/MM/yyyy") }, Cells(fenetre, 1, "Exigibilité"));
					Assert.Equal(new[] { "Vente au détail" }, Cells(fenetre, 1, "Type"));
					// Apparence of the first cell is 2 for a live invoice; cancelled ones show 3
					// below.
					Assert.Equal(2, Liste(fenetre).Items[0].data[0].Apparence);

					// Each radio button reloads the list with one kind, each holding one invoice
					// from Factures.
					Radio(fenetre, "vRadioButtonFactFam", 1);
					Assert.Equal(new[] { "Durand Claire" }, Cells(fenetre, 1, "Chef de famille"));
					Assert.Equal(new[] { "36.00 €" }, Cells(fenetre, 1, "Prix TTC"));
					Radio(fenetre, "vRadioButtonFactSoc", 1);
					Assert.Equal(new[] { "Alpes Retail" }, Cells(fenetre, 1, "Société facturée"));
					Assert.Equal(new[] { "240.00 €" }, Cells(fenetre, 1, "Prix TTC"));
					Radio(fenetre, "vRadioButtonFactMag", 1);
					Assert.Equal(new[] { "2026-000004" }, Cells(fenetre, 1, "Facture"));
					Assert.Equal(new[] { "120.00 €" }, Cells(fenetre, 1, "Prix TTC"));

					// A cancelled invoice and its cancellation show the error icon's style
					MetierFacture.ModifyFromNoFacture(new ContexteMetier(connection), "4").AnnulationFacture(new ContexteMetier(connection), false);
					// The cancellation of invoice 4 is itself a store invoice, so the store view
					// now lists two rows.
					Radio(fenetre, "vRadioButtonFactMag", 2);
					Assert.Equal(new[] { 3, 3 }, Liste(fenetre).Items.Cast<Listes.BListViewItem>().Select(l => l.data[0].Apparence));
				}
			}
		}

		// The record window that Créer or Voir opened from the list
		static TemplateRecord.Block.FormBlock<MetierFacture> Fiche(Form fenetre)
		{
			TemplateRecord.Block.FormBlock<MetierFacture> fiche = null;
			// Takes the newest open FormBlock<MetierFacture>, since Créer and Voir open it after
			// the click returns.
			WaitFor(() => (fiche = Application.OpenForms.OfType<TemplateRecord.Block.FormBlock<MetierFacture>>().LastOrDefault()) != null);
			return fiche;
		}

		// The balloon shown last
		static ToolTip Bulle()
		{
			// Reads VCtrlHotSpot's private static _Bulle by reflection. A balloon shown after a
			// snapshot is a different ToolTip instance, which the tests compare with NotSame.
			return (ToolTip)typeof(AvForm.VCtrlHotSpot).GetField("_Bulle", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		}

		static void Bloc(Form fiche, string titre)
		{
			// Clicks the block's button by its title and pumps 300 ms for the block to switch.
			Find<Panel>(fiche, "panelBoutons").Controls.OfType<Button>().Single(b => b.Text == titre).PerformClick();
			Pump(300);
		}

		// A search box left by the user: its text is looked up
		static void Valide(Control boite, string texte)
		{
			boite.Text = texte;
			// Setting Text alone starts no lookup. The protected OnValidated is invoked by
			// reflection, as when focus leaves the box.
			typeof(Control).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(boite, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void CreerAClientsInvoice_AddressFillsIn_TwoSalesSavedAndPrinted_WholesaleWithoutClientRefused()
		{
			// Answers any request for the assembly named Factures with the one holding
			// MetierFacture.
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "Factures" ? typeof(MetierFacture).Assembly : null;
			using (TestDatabase db = new TestDatabase("factures.sql"))
			{
				NoViewer(db);
				using (Factures.Facturation.Facturation fenetre = OpenFacturation(db))
				{
						WaitFor(() => Liste(fenetre).Items.Count == 0);
					Find<Button>(fenetre, "vButtonCreateFact").PerformClick();
					Form fiche = Fiche(fenetre);
					// Member 1 looked up by number; the address fields fill from that member's
					// address.
					Valide(Find<AvTextBox.AvRechFile>(fiche, "avRechFileMembre").vSaisieText, "1");
					// The street line fills after the lookup, so the test waits for it before
					// reading the postcode.
					WaitFor(() => Find<TextBox>(fiche, "vTextBoxAddr1").Text == "12 rue des Lilas");
					Assert.Equal("13005", Find<TextBox>(fiche, "vTextBoxCodePostal").Text);

					Bloc(fiche, "Ventes à facturer");
					MetierFacture facture = null;
					// The company emits (FactCliMode 0): Claire's sales in its stores, two of them chosen with Ctrl
					Action choisit = () =>
					{
						// The member's three unbilled debits are listed asynchronously.
						Browse.Browse debits = Find<Browse.Browse>(fiche, "browseDebitsNoFact");
						WaitFor(() => debits.Items.Count == 3);
						// The business object of the sales block sits three parents above the
						// list.
						facture = ((TemplateRecord.Block.IBlockSaisie<MetierFacture>)debits.Parent.Parent.Parent).Metier;
						// Every debit but reference 4 is toggled. After each toggle the test waits
						// for the invoice's sale-line count to grow by one, so toggles do not
						// overlap.
						foreach (Listes.BListViewItem l in debits.Items.Cast<Listes.BListViewItem>().Where(l => debits.GetChampDeReference(l).ToString() != "4").ToList())
						{
							int avant2 = facture.GetLigVteFactures().Count;
							debits.BasculeSelection(l);
							WaitFor(() => facture.GetLigVteFactures().Count == avant2 + 1);
						}
					};
					choisit();
					// Back to the Client block, which clears them: Enregistrer shows the sales block with its balloon, writes nothing
					Bloc(fiche, "Client");
					ToolTip bulle = Bulle();
					// Save with no debits: a new balloon titled Erreur, the label asking for
					// debits, and still no invoice row.
					Find<Button>(fiche, "buttonEnregistrer").PerformClick();
					Pump(500);
					Assert.NotSame(bulle, Bulle());
					Assert.Equal("Erreur", Bulle().ToolTipTitle);
					Assert.Equal("Choisissez les débits à facturer", Find<Label>(fiche, "labelInformation").Text);
					Assert.Equal(0L, db.Execute("SELECT COUNT(*) FROM facture"));
					choisit();
					Assert.Contains("408", Find<Label>(fiche, "vLabelTotTTC").Text);
					// DernierFichier changes once the saved invoice's PDF is written, which tells
					// the test the save and print are done.
					string avant = LienSGBDM.Impressions.VReporter.DernierFichier;
					Find<Button>(fiche, "buttonEnregistrer").PerformClick();
					WaitFor(() => LienSGBDM.Impressions.VReporter.DernierFichier != avant);
					Assert.Equal("1|1|408|France|1,2", db.Execute("SELECT no_membre || '|' || no_societee || '|' || pvtttc || '|' || ac_pays || '|' || (SELECT string_agg(no_ligvte::text, ',' ORDER BY no_ligvte) FROM ligvtefacture v WHERE v.no_facture = f.no_facture) FROM facture f"));
					string texte = PdfText(LienSGBDM.Impressions.VReporter.DernierFichier);
					// Worked numbers: debit 101 is 140,00 HT and 168,00 TTC (140 × 1.2). The total
					// is 340,00 and 408,00 (340 × 1.2).
					Assert.Equal("Débit n°101, caisse 1 01/12/2026 140,00 168,00", Line(texte, "Débit n°101"));
					Assert.Equal("Total général 340,00 408,00", Line(texte, "Total général"));
					Assert.Equal("France", Line(texte, "France"));

					// Wholesale without a client: its balloon, nothing saved
					Find<Button>(fenetre, "vButtonCreateFact").PerformClick();
					fiche = Fiche(fenetre);
					VegaControl.AvComboBoxEnum type = Find<VegaControl.AvComboBoxEnum>(fiche, "avComboBoxEnumTypeFact");
					// The last item of the type combo is picked. With no client the save shows an
					// error balloon and the invoice count stays at one.
					type.SelectedIndex = type.Items.Count - 1;
					bulle = Bulle();
					Find<Button>(fiche, "buttonEnregistrer").PerformClick();
					Pump(500);
					Assert.NotSame(bulle, Bulle());
					Assert.Equal("Erreur", Bulle().ToolTipTitle);
					Assert.Equal(1L, db.Execute("SELECT COUNT(*) FROM facture"));
				}
			}
		}

		[Fact]
		public void CreerAStoresInvoice_TwoTransfersToIt_SavedAndPrinted()
		{
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "Factures" ? typeof(MetierFacture).Assembly : null;
			using (TestDatabase db = new TestDatabase("factures.sql"))
			{
				NoViewer(db);
				using (Factures.Facturation.Facturation fenetre = OpenFacturation(db))
				{
					// Switching to store invoices, an empty list, makes Créer open a store's
					// record.
					Radio(fenetre, "vRadioButtonFactMag", 0);
					Find<Button>(fenetre, "vButtonCreateFact").PerformClick();
					Form fiche = Fiche(fenetre);
					// The store found by the text Aix lists its two transfers not yet billed.
					Valide(Find<AvTextBox.AvRechFile>(fiche, "avRechFileMembre").vSaisieText, "Aix");
					Browse.Browse transferts = Find<Browse.Browse>(fiche, "browseTraNoFact");
					WaitFor(() => transferts.Items.Count == 2);
					// Here the business object is two parents above the list, not three as for
					// debits.
					MetierFacture facture = ((TemplateRecord.Block.IBlockSaisie<MetierFacture>)transferts.Parent.Parent).Metier;
					foreach (Listes.BListViewItem l in transferts.Items.Cast<Listes.BListViewItem>().ToList())
					{
						int avant2 = facture.GetMvtMagasinFactures().Count;
						transferts.BasculeSelection(l);
						WaitFor(() => facture.GetMvtMagasinFactures().Count == avant2 + 1);
					}
					// The two transfers total 180 TTC.
					Assert.Contains("180", Find<Label>(fiche, "vLabelTotTTC").Text);
					string avant = LienSGBDM.Impressions.VReporter.DernierFichier;
					Find<Button>(fiche, "buttonEnregistrer").PerformClick();
					WaitFor(() => LienSGBDM.Impressions.VReporter.DernierFichier != avant);
					// Recipient type 4, store 2, 180 TTC, and movements 1 and 2 linked to the
					// invoice.
					Assert.Equal("4|2|180|1,2", db.Execute("SELECT typerecepteur || '|' || no_magasin || '|' || pvtttc || '|' || (SELECT string_agg(no_mvtmagasin::text, ',' ORDER BY no_mvtmagasin) FROM mvtmagasinfacture v WHERE v.no_facture = f.no_facture) FROM facture f"));
					string texte = PdfText(LienSGBDM.Impressions.VReporter.DernierFichier);
					Assert.Contains("Facture n° 2026-000001", texte);
					Assert.Contains("T001", texte);
					Assert.Contains("T002", texte);
				}
			}
		}

		[Fact]
		public void VoirAnInvoice_ChangeItsNote_OnlyTheNoteIsSaved()
		{
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "Factures" ? typeof(MetierFacture).Assembly : null;
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				NoViewer(db);
				ContexteMetier ctx = new ContexteMetier(connection);
				Client(ctx, 1, 2).Sauvegarde(ctx);
				// The whole row as JSON before the edit, for comparison with the row after it.
				string avant = db.Execute("SELECT row_to_json(f)::text FROM facture f").ToString();
				using (Factures.Facturation.Facturation fenetre = OpenFacturation(db))
				{
					WaitFor(() => Liste(fenetre).Items.Count == 1);
					Find<Button>(fenetre, "vButtonTemplateSeeFact").PerformClick();
					Form fiche = Fiche(fenetre);
					Bloc(fiche, "Ventes à facturer");
					// The note goes through the same validation as a user's typing.
					Valide(Find<TextBox>(fiche, "vTextBoxNote"), "Relance le 15");
					Find<Button>(fiche, "buttonEnregistrer").PerformClick();
					WaitFor(() => Convert.ToString(db.Execute("SELECT note FROM facture")) == "Relance le 15");
				}
				// The row may differ only in note and dateimpression. The save's print sets
				// dateimpression to today, which the comparison turns back to null.
				Assert.Equal(avant.Replace("\"note\":null", "\"note\":\"Relance le 15\""), db.Execute("SELECT row_to_json(f)::text FROM facture f").ToString().Replace(",\"dateimpression\":\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\"", ",\"dateimpression\":null"));
			}
		}

		[Fact]
		public void TickingTheActionBoxOfTwoInvoices_SavesAndReadsItBack()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				Client(ctx, 1).Sauvegarde(ctx);
				Client(ctx, 2).Sauvegarde(ctx);
				Client(ctx, 4).Sauvegarde(ctx);
				using (Factures.Facturation.Facturation fenetre = OpenFacturation(db))
				{
					Browse.Browse liste = Liste(fenetre);
					WaitFor(() => liste.Items.Count == 3);
					Listes.BColumnHeader facture = liste.Columns.Cast<Listes.BColumnHeader>().Single(c => c.Text == "Facture");
					// Checks the Facture column for every row except reference 2. The flag reaches
					// the database with no save button, which the wait detects.
					liste.ChangeCheck(facture, liste.Items.Cast<Listes.BListViewItem>().Where(l => liste.GetChampDeReference(l).ToString() != "2").ToArray(), true);
					WaitFor(() => (long)db.Execute("SELECT COUNT(*) FROM facture WHERE action") == 2);
					Assert.Equal("1 true,2 false,3 true", db.Execute("SELECT string_agg(no_facture || ' ' || action, ',' ORDER BY no_facture) FROM facture"));

					// Reloading the list reads the flags back from the database.
					Radio(fenetre, "vRadioButtonFactMembre", 3);
					Assert.Equal("1 Checked,2 Unchecked,3 Checked", string.Join(",", liste.Items.Cast<Listes.BListViewItem>().Select(l => liste.GetChampDeReference(l) + " " + l.data[facture.Index].Check).OrderBy(t => t)));
				}
			}
		}

		[Fact]
		public void Editer_AsksTheMotif_TheReprintCarriesIt_DateimpressionShows()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				NoViewer(db);
				ContexteMetier ctx = new ContexteMetier(connection);
				Client(ctx, 1, 2).Sauvegarde(ctx);
				using (Factures.Facturation.Facturation fenetre = OpenFacturation(db))
				{
					WaitFor(() => Liste(fenetre).Items.Count == 1);
					// An empty motif prints a plain reprint. A motif prints a DUPLICATA line
					// carrying it.
					foreach (string motif in new[] { "", "perte de l'original" })
					{
						Find<Button>(fenetre, "vButtonPrint").PerformClick();
						// Editer opens ModificationDuplicata to ask for the motif.
						Factures.Facturation.ModificationDuplicata duplicata = Application.OpenForms.OfType<Factures.Facturation.ModificationDuplicata>().Single();
						Find<TextBox>(duplicata, "textBoxMotif").Text = motif;
						Find<Button>(duplicata, "buttonOk").PerformClick();
						string texte = PdfText(LienSGBDM.Impressions.VReporter.DernierFichier);
						Assert.Contains("Facture n° 2026-000001", texte);
						if (motif == "")
							Assert.DoesNotContain("DUPLICATA", texte);
						else
							Assert.Equal("DUPLICATA : perte de l'original", Line(texte, "DUPLICATA"));
					}
					// Once the list refreshes, Imprimée le shows today.
					WaitFor(() => Cells(fenetre, 1, "Imprimée le")[0] == DateTime.Today.ToString("dd/MM/yyyy"));
				}
			}
		}

		[Fact]
		public void Annuler_CreatesTheLinkedCancellation_PrintsIt_TheCancelledOneCanNoLongerChange()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				NoViewer(db);
				ContexteMetier ctx = new ContexteMetier(connection);
				Client(ctx, 1, 2).Sauvegarde(ctx);
				using (Factures.Facturation.Facturation fenetre = OpenFacturation(db))
				{
					WaitFor(() => Liste(fenetre).Items.Count == 1);
					string avant = LienSGBDM.Impressions.VReporter.DernierFichier;
					// Annuler creates the cancellation and prints it; DernierFichier changing
					// marks the end.
					Find<Button>(fenetre, "vButtonCancel").PerformClick();
					WaitFor(() => LienSGBDM.Impressions.VReporter.DernierFichier != avant);
					// The cancellation is invoice 2, pointing back to 1, with -408 TTC.
					Assert.Equal("2|1|-408", db.Execute("SELECT no_facture || '|' || no_last_facture || '|' || pvtttc FROM facture WHERE no_last_facture IS NOT NULL"));
					// The original is flagged cancelled and points forward to invoice 2.
					Assert.Equal("true|2", db.Execute("SELECT t_annulation || '|' || t_no_new_facture FROM facture WHERE no_facture = 1"));
					Assert.Contains("Facture n° 2026-000002", PdfText(LienSGBDM.Impressions.VReporter.DernierFichier));
					WaitFor(() => Liste(fenetre).Items.Count == 2);
					// Both invoices show the cancelled style. Annuler is disabled for them.
					Assert.Equal(new[] { 3, 3 }, Liste(fenetre).Items.Cast<Listes.BListViewItem>().Select(l => l.data[0].Apparence));
					Assert.False(Find<Button>(fenetre, "vButtonCancel").Enabled);
					// Cancelling an invoice already cancelled throws.
					Assert.Throws<InvalidOperationException>(() => MetierFacture.ModifyFromNoFacture(ctx, "1").AnnulationFacture(ctx, false));
				}
			}
		}

		[Fact]
		public void ForcerLaFacturationAuto_CreatesTheInvoicesItsParametersCallFor()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			{
				// These parameter values turn on automatic invoicing of sales and transfers.
				db.Execute("UPDATE parametre SET valeur = '1' WHERE nom IN ('FactCliMode', 'FactTraMembreMode'); UPDATE parametre SET valeur = '2' WHERE nom = 'FactTraMode'");
				using (Factures.Facturation.Facturation fenetre = OpenFacturation(db))
				{
					WaitFor(() => Liste(fenetre).Items.Count == 0);
					// vRadioButton1 forces the automatic invoicing: six invoices are created.
					Find<RadioButton>(fenetre, "vRadioButton1").PerformClick();
					WaitFor(() => (long)db.Execute("SELECT COUNT(*) FROM facture") == 6);
					Radio(fenetre, "vRadioButtonFactMembre", 5);
					// Five of the six are member invoices. Sorted as text, one of them is in CHF.
					Assert.Equal(new[] { "12.00 €", "36.00 €", "408.00 €", "50.00 CHF", "600.00 €" }, Cells(fenetre, 5, "Prix TTC").OrderBy(t => t));
				}
			}
		}

		// Outils > Tâches automatisées > Editions > Édition des factures: the task's control, no type chosen shows its balloon;
		// saved with a type, the daemon runs it and mails the PDFs of the unprinted invoices of that type.
		[Fact]
		public void ThePrintTaskCreatedInTachesAutomatisees_TheDaemonMailsThePdfs()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (TestSmtpServer smtp = new TestSmtpServer())
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				Client(ctx, 1).Sauvegarde(ctx);
				using (Factures.Facturation.Facturation facturation = OpenFacturation(db))
				{
					// The Facturation window's owner is the main window, whose Outils menu opens
					// the task list.
					Form principale = facturation.Owner;
					ToolStripMenuItem outils = principale.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Outils");
					outils.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Tâches automatisées").PerformClick();
					CronDesigner.CronDesign.TachesAutomatisees taches = principale.OwnedForms.OfType<CronDesigner.CronDesign.TachesAutomatisees>().Single();
					// Créer's context menu, Editions > Édition des factures, opens an EditionTache
					// holding ArgsPrintFacturesConf.
					Find<Button>(taches, "vButtonCreer").ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Editions")
						.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Édition des factures").PerformClick();
					EditionTache edition = taches.OwnedForms.OfType<EditionTache>().Single();
					Factures.Facturation.ArgsPrintFacturesConf conf = Find<Factures.Facturation.ArgsPrintFacturesConf>(edition, "ArgsPrintFacturesConf");
					Find<TextBox>(conf, "textBoxDestinataires").Text = "compta@example.com";
					Find<TextBox>(conf, "textBoxObjet").Text = "Factures du jour";
					// Saving with no type checked shows an error balloon, writes no crontache row
					// and leaves the window open.
					ToolTip bulle = Bulle();
					Find<Button>(edition, "vButtonEnregistrer").PerformClick();
					Assert.NotSame(bulle, Bulle());
					Assert.Equal("Erreur", Bulle().ToolTipTitle);
					Assert.Equal(0L, db.Execute("SELECT COUNT(*) FROM crontache"));
					Assert.False(edition.IsDisposed);

					// The types are a CheckedListBox inside controlListTypesFact; the membre entry
					// is checked by its index.
					CheckedListBox types = (CheckedListBox)conf.Controls.Find("controlListTypesFact", true).Single().Controls.OfType<CheckedListBox>().Single();
					types.SetItemChecked(types.Items.Cast<object>().ToList().IndexOf(MetierFacture.TypeRecepteurFacture.membre), true);
					Find<Button>(edition, "vButtonEnregistrer").PerformClick();
				}
				Assert.Equal("EditionsSpec.Cron.CronEditFactures", db.Execute("SELECT classe FROM crontache"));
				// The daemon runs the saved task against the test SMTP server.
				new RepDaemon.RepDaemon(db.Conf(smtp.Port)).ExecuteTachesDues();
				Assert.Equal("false|1 facture(s) éditée(s).", db.Execute("SELECT erreur || '|' || message FROM crontache"));
				// Polls for up to 5 s until the server's output holds a full message.
				for (int i = 0; i < 50 && !smtp.Messages().Contains("END MESSAGE"); i++)
					Thread.Sleep(100);
				Assert.Equal(new[] { "compta@example.com: 2026-000001" },
					Attachments(smtp.Messages(), db.Folder).Select(p => p.Item1 + ": " + Regex.Match(p.Item2, @"Facture n° (\S+)").Groups[1].Value));
			}
		}

		[Fact]
		public void Save_WritesTheInvoiceAndItsLines_NumberedInTheYearAndMode_AmountsSummed_AddressCopied()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierFacture facture = Client(ctx, 1, 2, 4);
				facture.DeleteLigVte(4);
				Assert.Equal(340m, facture.GetFacturePVHT());
				Assert.Equal(408m, facture.GetFacturePVTTC());
				Assert.Empty(Errors(facture, ctx));
				facture.Sauvegarde(ctx, true);

				Assert.False(facture.IsCreation());
				Assert.Equal("2026-000001", facture.GetFactureNumero());
				// Year, code 1, type 1, amounts, the € symbol, and the member's name and address
				// copied into the ac_ columns.
				Assert.Equal(DateTime.Today.Year + "|1|1|340.00|408|€|Durand Claire|12 rue des Lilas|Bâtiment B|13005|Marseille|France|1,2",
					db.Execute("SELECT annee || '|' || codefacture || '|' || type || '|' || pvtht || '|' || pvtttc || '|' || t_symbole || '|' || ac_nom || '|' || ac_addr1 || '|' || ac_addr2 || '|'"
						+ " || ac_codepostal || '|' || ac_ville || '|' || ac_pays || '|' || (SELECT string_agg(no_ligvte::text, ',' ORDER BY no_ligvte) FROM ligvtefacture v WHERE v.no_facture = f.no_facture) FROM facture f"));

				// The next invoice takes the next number; one in school mode is numbered apart.
				MetierFacture paul = Client(ctx, 6);
				// Member 2 with SelectedAddr 2: the invoice copies that member's second address.
				paul.SetFactureNoMembre(2);
				paul.SelectedAddr = 2;
				paul.Sauvegarde(ctx);
				// After ModeEcoleCaisse is set, a fresh ContexteMetier is used. Its invoice is
				// numbered in the school series, code 1 again, with modeecole true.
				db.Execute("INSERT INTO parametre VALUES ('ModeEcoleCaisse', '1')");
				MetierFacture ecole = Client(new ContexteMetier(connection), 4);
				ecole.SetFactureNoMagasinE(2);
				ecole.Sauvegarde(new ContexteMetier(connection));
				// Codes 1 and 2 in the normal series, 1 in the school series.
				Assert.Equal("1 false,2 false,1 true", db.Execute("SELECT string_agg(codefacture || ' ' || modeecole, ',' ORDER BY no_facture) FROM facture"));
				Assert.Equal("1 place Castellane", db.Execute("SELECT ac_addr1 FROM facture WHERE no_membre = 2"));
			}
		}

		[Fact]
		public void Check_ReportsTheCodesThePanelsMapToBalloons()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierFacture vide = new MetierFacture();
				vide.SetTypeRecepteurFacture(MetierFacture.TypeRecepteurFacture.Client);
				vide._SetTypeFacture(MetierFacture.TypeFacture.VTE_EN_GROS);
				// An empty wholesale invoice for a Client recipient reports codes 1, 2, 3 and 8.
				// Code 1 is the missing client.
				Assert.Equal(new List<int> { 1, 2, 3, 8 }, Errors(vide, ctx));
				// A retail invoice may have no client (sales without a card); a wholesale one may not.
				vide._SetTypeFacture(MetierFacture.TypeFacture.VTE_DETAIL);
				Assert.DoesNotContain(1, Errors(vide, ctx));

				MetierFacture premiere = Client(ctx, 1);
				premiere.Sauvegarde(ctx);
				Assert.Equal(new List<int> { 18 }, Errors(Client(ctx, 1, 2), ctx));
				Assert.Equal(new List<int> { 19, 21 }, Errors(Client(ctx, 2, 5), ctx));
				Assert.Equal(new List<int> { 20 }, Errors(Client(ctx, 3), ctx));
				Assert.Equal(new List<int> { 21 }, Errors(Client(ctx, 4), ctx));
				MetierFacture echue = Client(ctx, 2);
				echue.SetFactureDateExigibilite(DateTime.Today.AddDays(-1));
				// A due date of yesterday gives code 2 alone.
				Assert.Equal(new List<int> { 2 }, Errors(echue, ctx));
			}
		}

		[Fact]
		public void Cancellation_CreatesTheLinkedOppositeInvoice_FreesTheLines_RefusedAcrossSchoolMode()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierFacture facture = Client(ctx, 1, 2);
				facture.SetFactureNote("à régler par virement");
				facture.Sauvegarde(ctx);
				string no = facture.GetFactureNoFacture().ToString();

				db.Execute("INSERT INTO parametre VALUES ('ModeEcoleCaisse', '1')");
				ContexteMetier ecole = new ContexteMetier(connection);
				// In school mode, cancelling this normal invoice returns false and writes nothing.
				Assert.False(MetierFacture.ModifyFromNoFacture(ecole, no).AnnulationFacture(ecole, false));
				Assert.Equal(1L, db.Execute("SELECT COUNT(*) FROM facture"));
				db.Execute("DELETE FROM parametre WHERE nom = 'ModeEcoleCaisse'");

				MetierFacture annulation = MetierFacture.ModifyFromNoFacture(ctx, no);
				Assert.True(annulation.AnnulationFacture(ctx, false));
				long nouvelle = annulation.GetFactureNoFacture().Value;
				Assert.Equal("2|" + no + "|-340.00|-408|1|1,2", db.Execute("SELECT codefacture || '|' || no_last_facture || '|' || pvtht || '|' || pvtttc || '|' || typerecepteur || '|'"
					+ " || (SELECT string_agg(no_ligvte::text, ',' ORDER BY no_ligvte) FROM ligvtefacture v WHERE v.no_facture = f.no_facture) FROM facture f WHERE no_facture = " + nouvelle));
				Assert.Equal("true|" + nouvelle, db.Execute("SELECT t_annulation || '|' || t_no_new_facture FROM facture WHERE no_facture = " + no));

				// Its lines may be invoiced again; the cancelled invoice and the cancellation can no longer change.
				Assert.Empty(Errors(Client(ctx, 1, 2), ctx));
				// Neither the cancelled invoice nor its cancellation can be cancelled again; both
				// throw.
				Assert.Throws<InvalidOperationException>(() => MetierFacture.ModifyFromNoFacture(ctx, no).AnnulationFacture(ctx, false));
				Assert.Throws<InvalidOperationException>(() => MetierFacture.ModifyFromNoFacture(ctx, nouvelle.ToString()).AnnulationFacture(ctx, false));
				MetierFacture annulee = MetierFacture.LoadFromNoFacture(ctx, no);
				annulee.SetFactureNote("changée");
				// SauvegardeNote on the cancelled invoice also throws.
				Assert.Throws<InvalidOperationException>(() => annulee.SauvegardeNote(ctx));
			}
		}

		[Fact]
		public void SauvegardeNote_WritesOnlyTheNote_ActionFlagsSavedAndReadBack()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				Client(ctx, 1).Sauvegarde(ctx);
				Client(ctx, 2).Sauvegarde(ctx);
				MetierFacture vue = MetierFacture.LoadFromNoFacture(ctx, "1");
				// Note, member and due date all change in memory, but SauvegardeNote writes only
				// the note. Member 1 and the 30-day due date stay.
				vue.SetFactureNote("Relance\nle 15");
				vue.SetFactureNoMembre(2);
				vue.SetFactureDateExigibilite(DateTime.Today.AddDays(90));
				vue.SauvegardeNote(ctx);
				Assert.Equal("Relance\nle 15|1|" + DateTime.Today.AddDays(30).ToString("yyyy-MM-dd"), db.Execute("SELECT note || '|' || no_membre || '|' || dateexigibilite FROM facture WHERE no_facture = 1"));
				// The stored note is read back split at its newline.
				Assert.Equal(new[] { "Relance", "le 15" }, MetierFacture.LoadFromNoFacture(ctx, "1").GetFactureNote());

				// Flags are loaded for invoices 1 and 2, saved as true and true, then saved with 2
				// set false. Each save writes the current flags.
				MetierFacture.MetierActionFacture actions = new MetierFacture.MetierActionFacture();
				actions.Load(ctx, new List<string> { "1", "2" });
				actions.SetAction("1", true);
				actions.SetAction("2", true);
				actions.Sauvegarde(ctx, false);
				actions.SetAction("2", false);
				actions.Sauvegarde(ctx, false);
				Assert.Equal("1 true,2 false", db.Execute("SELECT string_agg(no_facture || ' ' || action, ',' ORDER BY no_facture) FROM facture"));
			}
		}

		[Fact]
		public void AutoCreate_MakesTheInvoicesTheParametersCallFor_OncePerLine()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				// With the seed parameters nothing is created.
				Assert.Equal(0, MetierFacture.AutoCreateAllFactures(new ContexteMetier(connection)));
				// FactTraDelay 10 sets the due date of type 3 invoices ten days out, checked
				// below.
				db.Execute("UPDATE parametre SET valeur = '1' WHERE nom IN ('FactCliMode', 'FactTraMembreMode'); UPDATE parametre SET valeur = '2' WHERE nom = 'FactTraMode';"
					+ " UPDATE parametre SET valeur = '10' WHERE nom = 'FactTraDelay'");
				ContexteMetier ctx = new ContexteMetier(connection);
				Assert.Equal(6, MetierFacture.AutoCreateAllFactures(ctx));
				// Each entry is type, recipient type, emitting store, emitting company, TTC, then
				// sale lines or movements. For example, "3 3 - 1 240 3" is a type 3 invoice for
				// recipient type 3, from company 1, 240 TTC, billing movement 3.
				Assert.Equal("1 1 1 - 12 6|1 1 1 - 408 1,2|1 1 2 - 36 4|1 1 3 - 50 5|2 1 1 - 600 4|3 3 - 1 240 3",
					db.Execute("SELECT string_agg(type || ' ' || typerecepteur || ' ' || COALESCE(no_magasine::text, '-') || ' ' || COALESCE(no_societee::text, '-') || ' ' || pvtttc || ' '"
						+ " || COALESCE((SELECT string_agg(no_ligvte::text, ',' ORDER BY no_ligvte) FROM ligvtefacture v WHERE v.no_facture = f.no_facture),"
						+ " (SELECT string_agg(no_mvtmagasin::text, ',') FROM mvtmagasinfacture m WHERE m.no_facture = f.no_facture)), '|' ORDER BY type, typerecepteur, no_magasine, pvtttc) FROM facture f"));
				// The type 3 invoice is due ten days after today.
				Assert.Equal(DateTime.Today.AddDays(10), db.Execute("SELECT dateexigibilite FROM facture WHERE type = 3"));
				// A second run creates none: each line is billed once.
				Assert.Equal(0, MetierFacture.AutoCreateAllFactures(ctx));
			}
		}

		[Fact]
		public void Reports_OnePerInvoice_MarkedPrinted_ReprintCarriesTheMotif_SchoolModeIsSpecimen()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierFacture facture = Client(ctx, 1, 2);
				facture.SetFactureNote("Merci de votre visite");
				facture.Sauvegarde(ctx);
				bool specimen = false;
				// One report per invoice number, here invoice 1 alone.
				string texte = Print(ctx, "", ref specimen, 1);

				Assert.False(specimen);
				Assert.Contains("Facture n° 2026-000001", texte);
				// The emitter line names the emitting store and its company.
				Assert.Equal("Émetteur : Marseille Centre, Mode Sud SA", Line(texte, "Émetteur"));
				Assert.Equal("Destinataire : Durand Claire", Line(texte, "Destinataire"));
				Assert.Contains("12 rue des Lilas", texte);
				Assert.Equal("Débit n°101, caisse 1 01/12/2026 140,00 168,00", Line(texte, "Débit n°101"));
				Assert.Equal("Total général 340,00 408,00", Line(texte, "Total général"));
				Assert.Equal("Date d'échéance : " + DateTime.Today.AddDays(30).ToString("dd/MM/yyyy"), Line(texte, "Date d'échéance"));
				Assert.Contains("Merci de votre visite", texte);
				Assert.DoesNotContain("DUPLICATA", texte);
				Assert.DoesNotContain("SPECIMEN", texte);
				// Printing marks dateimpression with today.
				Assert.Equal(DateTime.Today, db.Execute("SELECT dateimpression FROM facture"));

				// A reprint with a motif adds the DUPLICATA line.
				Assert.Equal("DUPLICATA : perte de l'original", Line(Print(ctx, "perte de l'original", ref specimen, 1), "DUPLICATA"));

				// An invoice in school mode prints with SPECIMEN, and specimen comes back true.
				db.Execute("UPDATE facture SET modeecole = true");
				Assert.Contains("SPECIMEN", Print(ctx, "", ref specimen, 1));
				Assert.True(specimen);
			}
		}

		// The task run as the daemon runs it, on the database and the SMTP server of that port.
		static object Execute(CronTache tache, TestDatabase db, NpgsqlConnection connection, int smtpPort, string arguments)
		{
			// Calls CronTache's non-public Execute by reflection with a ContexteReplicateur over a
			// daemon configured for smtpPort. Exceptions come wrapped in
			// TargetInvocationException, which ThrowsAny<Exception> accepts.
			return typeof(CronTache).GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(tache, new object[] { new ContexteReplicateur(new RepDaemon.RepDaemon(db.Conf(smtpPort)), connection), arguments, "1", DateTime.MinValue });
		}

		// Each attachment of each message the SMTP server printed: (recipient, text of the PDF).
		static List<Tuple<string, string>> Attachments(string output, string folder)
		{
			List<Tuple<string, string>> pdfs = new List<Tuple<string, string>>();
			// Splits the server's output at each message marker and skips the text before the
			// first one.
			foreach (string message in output.Split(new[] { "---------- MESSAGE FOLLOWS ----------" }, StringSplitOptions.None).Skip(1))
			{
				string to = Regex.Match(message, @"^To: (.*)$", RegexOptions.Multiline).Groups[1].Value.Trim();
				// An attachment's body runs from the blank line after its headers to the next
				// boundary.
				foreach (Match m in Regex.Matches(message, @"Content-Disposition: attachment.*?\n\s*\n([A-Za-z0-9+/=\s]+?)\n--", RegexOptions.Singleline | RegexOptions.IgnoreCase))
				{
					string file = Path.Combine(folder, Guid.NewGuid() + ".pdf");
					// Whitespace is removed before base64 decoding. Each PDF gets a unique file
					// name in folder, then is read back as text.
					File.WriteAllBytes(file, Convert.FromBase64String(Regex.Replace(m.Groups[1].Value, @"\s", "")));
					pdfs.Add(Tuple.Create(to, PdfText(file)));
				}
			}
			return pdfs;
		}

		[Fact]
		public void PrintTask_ConfiguredByItsControl_MailsThePdfsOfTheUnprintedInvoicesOfItsTypes_AndEachCustomerItsOwn()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (TestSmtpServer smtp = new TestSmtpServer())
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				Client(ctx, 1).Sauvegarde(ctx);
				MetierFacture paul = Client(ctx, 6);
				paul.SetFactureNoMembre(2);
				paul.Sauvegarde(ctx);
				Client(ctx, 2).Sauvegarde(ctx);
				// Invoice 3 is marked printed beforehand, so the task leaves it out.
				db.Execute("UPDATE facture SET dateimpression = '2026-12-01' WHERE no_facture = 3");
				// The store invoice, number 4, is not of the wanted Membre type.
				MetierFacture magasin = new MetierFacture();
				magasin.SetTypeRecepteurFacture(MetierFacture.TypeRecepteurFacture.magasin);
				magasin.SetFactureNoMagasin(2);
				magasin.SetFactureNoMagasinE(1);
				magasin.SetFactureDateExigibilite(DateTime.Today);
				magasin.AddMvtMagasin(ctx, 1);
				magasin.Sauvegarde(ctx);

				// The screen of scheduled tasks: the control of the task's entry edits its arguments; no type chosen, the XML asks for none.
				Factures.Facturation.ArgsPrintFacturesConf conf = new Factures.Facturation.ArgsPrintFacturesConf();
				System.Windows.Forms.Form fenetre = new System.Windows.Forms.Form();
				fenetre.Controls.Add(conf);
				fenetre.Show();
				ICronConfControl control = conf;
				// An empty argument string loads defaults, whose XML wants no type.
				control.LoadFromString("");
				Assert.Contains("<WantedTypes />", control.SaveToString());
				control.LoadFromString("<EditFactureArgs><WantedTypes><TypeRecepteurFacture>Membre</TypeRecepteurFacture></WantedTypes><SendToCustomers>true</SendToCustomers>"
					+ "<MessageToCustomers>Bonjour, voici votre facture.</MessageToCustomers><EmailAddress>compta@example.com</EmailAddress><EmailSubject>Factures du jour</EmailSubject></EditFactureArgs>");
				// Arguments loaded into the control and saved back out, as the screen would store
				// them.
				string arguments = control.SaveToString();
				fenetre.Close();
				Assert.Contains("<SendToCustomers>true</SendToCustomers>", arguments);

				// The daemon runs the task as it runs every declared one; a refused mail leaves the invoices to print at the next run.
				CronTache tache = new CronEditFactures();
				// No server on that port, so the mail fails. Invoice 3 stays the only printed one,
				// so the next run takes the same invoices.
				Assert.ThrowsAny<Exception>(() => Execute(tache, db, connection, TestSmtpServer.FreePort(), arguments));
				Assert.Equal(1L, db.Execute("SELECT count(*) FROM facture WHERE dateimpression IS NOT NULL"));
				// With the server up, invoices 1 and 2 are edited.
				object sortie = Execute(tache, db, connection, smtp.Port, arguments);
				Assert.Equal("2 facture(s) éditée(s).", ((CronTache.CronTacheRunOutArgs)sortie).Message);

				// Waits for two messages: the summary and the customer's own.
				for (int i = 0; i < 50 && Regex.Matches(smtp.Messages(), "END MESSAGE").Count < 2; i++)
					Thread.Sleep(100);
				List<Tuple<string, string>> pdfs = Attachments(smtp.Messages(), db.Folder);
				// The summary to the configured address carries both PDFs. Invoice 1 also goes to
				// its member's own address.
				Assert.Equal(new[] { "claire.durand@example.com: 2026-000001", "compta@example.com: 2026-000001", "compta@example.com: 2026-000002" },
					pdfs.Select(p => p.Item1 + ": " + Regex.Match(p.Item2, @"Facture n° (\S+)").Groups[1].Value).OrderBy(t => t));
				Assert.Contains("Subject: Factures du jour", smtp.Messages());
				Assert.Contains("Bonjour, voici votre facture.", smtp.Messages());
				// Invoices 1 and 2 are printed today, 3 keeps its earlier date, and the store
				// invoice stays unprinted.
				Assert.Equal("1 " + DateTime.Today.ToString("yyyy-MM-dd") + ",2 " + DateTime.Today.ToString("yyyy-MM-dd") + ",3 2026-12-01,4 -",
					db.Execute("SELECT string_agg(no_facture || ' ' || COALESCE(dateimpression::text, '-'), ',' ORDER BY no_facture) FROM facture"));
			}
		}

		[Fact]
		public void Creer_AClientOfNoFamily_HisMentionsFillIn()
		{
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "Factures" ? typeof(MetierFacture).Assembly : null;
			using (TestDatabase db = new TestDatabase("factures.sql"))
			{
				// Member 3 with a siret and no family.
				db.Execute("INSERT INTO membre (no_membre, nom, prenom, siret) VALUES (3, 'Martin', 'Léa', '55566677700011')");
				using (Factures.Facturation.Facturation fenetre = OpenFacturation(db))
				using (Reponse reponse = new Reponse(DialogResult.OK))
				{
					WaitFor(() => Liste(fenetre).Items.Count == 0);
					Find<Button>(fenetre, "vButtonCreateFact").PerformClick();
					Form fiche = Fiche(fenetre);
					Valide(Find<AvTextBox.AvRechFile>(fiche, "avRechFileMembre").vSaisieText, "3");
					// The wait ends when the siret fills in or reponse.Titre is set. The assert
					// then requires Titre to be null.
					WaitFor(() => Find<TextBox>(fiche, "vTextBoxSiret").Text != "" || reponse.Titre != null);
					Assert.Null(reponse.Titre);
					Assert.Equal("55566677700011", Find<TextBox>(fiche, "vTextBoxSiret").Text);
				}
			}
		}

		// The sales list of a client's invoice, as its panel first lists it, and a company's invoice window opened with no recipient
		[Fact]
		public void DebitsListOfItsOwnFilter_AndAnInvoiceWithNoRecipient_Show()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (Factures.Facturation.Facturation fenetre = OpenFacturation(db))
			using (Reponse reponse = new Reponse(DialogResult.OK))
			using (Form hote = new Form())
			{
				Factures.Facturation.PanelDetailsGros panel = new Factures.Facturation.PanelDetailsGros();
				hote.Controls.Add(panel);
				hote.Show();
				Browse.Browse debits = Find<Browse.Browse>(panel, "browseDebitsNoFact");
				// GeneListe starts the load; EnCours stays true until it ends.
				debits.GeneListe();
				WaitFor(() => !debits.EnCours);
				Pump(200);
				Assert.Null(reponse.Titre);
				// This panel's own filter lists six debits, and Titre stays null.
				Assert.Equal(6, debits.Items.Count);

				using (Factures.Facturation.SaisieFacturePro fiche = new Factures.Facturation.SaisieFacturePro())
				{
					// LoadData with empty arguments opens a new invoice with no recipient.
					fiche.LoadData("", false, "");
					fiche.Show(fenetre);
					Pump(300);
					// The company emitter defaults to 1.
					MetierFacture facture = ((TemplateRecord.Block.IBlockSaisie<MetierFacture>)Find<Control>(fiche, "panelFacturationSociete1").Parent).Metier;
					Assert.Equal(1L, facture.GetFactureNoSocieteE());
				}
			}
		}

		// A customer's mail mistyped: the task fails once the summary is mailed, and its invoices stay printed, not mailed again at the next run
		[Fact]
		public void PrintTask_ACustomersMistypedMail_TheMailedInvoicesStayPrinted()
		{
			using (TestDatabase db = new TestDatabase("factures.sql"))
			using (TestSmtpServer smtp = new TestSmtpServer())
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				Client(ctx, 1).Sauvegarde(ctx);
				// A mail with no domain part.
				db.Execute("UPDATE membre SET mail = 'claire.durand' WHERE no_membre = 1");
				string arguments = "<EditFactureArgs><WantedTypes><TypeRecepteurFacture>Membre</TypeRecepteurFacture></WantedTypes><SendToCustomers>true</SendToCustomers>"
					+ "<MessageToCustomers>Voici votre facture.</MessageToCustomers><NoMagasinE /><NoSocieteE /><EmailAddress>compta@example.com</EmailAddress><EmailSubject>Factures</EmailSubject></EditFactureArgs>";
				// The task throws once the summary is sent. Yet dateimpression is today, so the
				// invoice is not mailed again at the next run.
				Assert.ThrowsAny<Exception>(() => Execute(new CronEditFactures(), db, connection, smtp.Port, arguments));
				Assert.Equal(DateTime.Today, db.Execute("SELECT dateimpression FROM facture"));
			}
		}
	}
}
