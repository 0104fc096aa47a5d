using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LienSGBDM;
using norteRo;
using RepGestionBase;
using Ventes;
using Xunit;

namespace Polaris.Tests
{
	// 011's till as the menu opens it (Ventes > Caisse) on the store 16384 of Data/ventes.sql, then the rules of closing a sale.
	public class VentesTests
	{
		static FenetreVente Open(TestDatabase db, string optionVente = "", params string[] droits)
		{
			db.Execute("INSERT INTO utilisateur (login, no_profil, no_magasin) VALUES ('polaris', 7, 16384) ON CONFLICT DO NOTHING;"
				+ string.Concat(new[] { "Fonction_Caisse" }.Concat(droits).Select(d => "INSERT INTO droitprofil VALUES (7, '" + d + "') ON CONFLICT DO NOTHING;"))
				+ "DELETE FROM parametre WHERE nom IN ('OptionIDirect', 'OptionVente');"
				+ "INSERT INTO parametre VALUES ('OptionVente', '<OptionVente>" + optionVente + "</OptionVente>'), ('OptionIDirect', '<OptionIDirect><PortTicket><Fichier>" + Path.Combine(db.Folder, "ticket.txt")
				+ "</Fichier></PortTicket><PortCheque><Fichier>" + Path.Combine(db.Folder, "cheque.txt") + "</Fichier></PortCheque><PortAfficheur><Fichier>" + Path.Combine(db.Folder, "afficheur.txt") + "</Fichier></PortAfficheur></OptionIDirect>')");
			Utilisateur.Courant = new Utilisateur(db.ConnectionString());
			FenetrePrincipale principale = new FenetrePrincipale();
			principale.Show();
			ToolStripMenuItem ventes = principale.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Ventes");
			ventes.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Caisse").PerformClick();
			return principale.OwnedForms.OfType<FenetreVente>().Last();
		}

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

		static void Pump(int ms)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < ms)
			{
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		// Typed in the search box, then Enter
		static void Type(FenetreVente fenetre, string text)
		{
			fenetre.ControlRecherche.Text = text;
			typeof(FenetreVente).GetMethod("tbRecherche_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fenetre, new object[] { fenetre.ControlRecherche, new KeyEventArgs(Keys.Enter) });
		}

		static void TypeAndWait(FenetreVente fenetre, string text, int lines)
		{
			Type(fenetre, text);
			WaitFor(() => fenetre.ListDetvte.Items.Count == lines);
		}

		static void Click(Form form, string name)
		{
			((Button)form.Controls.Find(name, true).Single()).PerformClick();
		}

		static string[] Line(FenetreVente fenetre, int i)
		{
			return fenetre.ListDetvte.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
		}

		// The message box titled title, answered with Enter as a user does
		static Process Answer(string title)
		{
			return Process.Start(new ProcessStartInfo("timeout", "60 xdotool search --sync --name \"^" + title + "$\" windowfocus --sync key Return") { UseShellExecute = false });
		}

		[Fact]
		public void Caisse_TwoBarcodesAddTwoLinesWithTheirPrices_EbIsReadAsEh_APercentageAddsWithThePrice()
		{
			using (TestDatabase db = new TestDatabase("ventes.sql"))
			{
				FenetreVente fenetre = Open(db);
				TypeAndWait(fenetre, "3000000000011", 1);
				TypeAndWait(fenetre, "3000000000028", 2);
				Assert.Equal(new[] { "3000000000011", "Pull laine", "1", "49,90", "", "49,90" }, Line(fenetre, 0));
				Assert.Equal(new[] { "3000000000028", "Écharpe", "1", "19,90", "", "19,90" }, Line(fenetre, 1));
				TypeAndWait(fenetre, "eb", 3);
				Assert.Equal(new[] { "eh", "Étui", "1", "9,50", "", "9,50" }, Line(fenetre, 2));
				Type(fenetre, "20%");
				TypeAndWait(fenetre, "3000000000028", 4);
				Assert.Equal(new[] { "3000000000028", "Écharpe", "1", "19,90", "20 %", "15,92" }, Line(fenetre, 3));
				Assert.Equal(95.22m, fenetre.OVentes.Debit.GetTotal());
				fenetre.Close();
			}
		}

		[Fact]
		public void UnknownBarcode_RefusedWhenSet_ElseAddedAsAnUnreferencedArticle()
		{
			using (TestDatabase db = new TestDatabase("ventes.sql"))
			{
				FenetreVente fenetre = Open(db, "<RefuserLesArticleInexistant>true</RefuserLesArticleInexistant>");
				Type(fenetre, "ZZ-404");
				Pump(2000);
				Assert.Empty(fenetre.ListDetvte.Items);
				fenetre.Close();

				fenetre = Open(db);
				TypeAndWait(fenetre, "ZZ-404", 1);
				Assert.Equal(new[] { "ZZ-404", "Article non référencé", "1", "0,00", "", "0,00" }, Line(fenetre, 0));
				Assert.Null(fenetre.OVentes.Debit.GetDetVtes()[0].No_CritMod);
				fenetre.Close();
			}
		}

		[Fact]
		public void ClientCardAttaches_HeldSaleOfASellerIsRecalled()
		{
			using (TestDatabase db = new TestDatabase("ventes.sql"))
			{
				FenetreVente fenetre = Open(db, "", "MODIFIER_MODE_POUR_VENDEUR");
				Type(fenetre, "9001");
				WaitFor(() => fenetre.OVentes.Debit.IsCarte());
				Assert.Equal("Dupont Anne", fenetre.OVentes.Debit.Client.Libelle);
				Type(fenetre, "Martin");
				WaitFor(() => fenetre.OVentes.Debit.Vendeur.Libelle == "Martin");
				TypeAndWait(fenetre, "3000000000011", 1);
				Click(fenetre, "bAttente");
				WaitFor(() => fenetre.ListDetvte.Items.Count == 0);
				Assert.Equal(1L, db.Execute("SELECT count(*) FROM ligvte WHERE attente = 'Martin'"));

				TypeAndWait(fenetre, "3000000000028", 1);
				Assert.Equal(GestionVente.PhaseDeVente.Vente, fenetre.OVentes.Phase);
				Type(fenetre, "#c:Martin");
				WaitFor(() => fenetre.ListDetvte.Items.Count == 1 && Line(fenetre, 0)[1] == "Pull laine");
				Assert.Equal("Martin", fenetre.OVentes.Debit.Vendeur.Libelle);
				Assert.Equal(500L, fenetre.OVentes.Debit.GetNoMembre());
				WaitFor(() => (long)db.Execute("SELECT count(*) FROM ligvte WHERE attente = 'Martin'") == 0);
				fenetre.Close();
			}
		}

		[Fact]
		public void Closing_TrackedServiceWithoutCardRefused_TwoPaymentsSavedPrintedAuditedThenANewSale()
		{
			using (TestDatabase db = new TestDatabase("ventes.sql"))
			{
				FenetreVente fenetre = Open(db);
				TypeAndWait(fenetre, "3000000000035", 1);
				Type(fenetre, "ESP");
				WaitFor(() => fenetre.OVentes.Debit.GetResteAPayer() == 0);
				Click(fenetre, "bCloturer");
				Pump(1000);
				Assert.Equal(0L, db.Execute("SELECT count(*) FROM ligvte"));
				fenetre.Close();

				fenetre = Open(db);
				long debit = fenetre.OVentes.Debit.GetNoDebit();
				TypeAndWait(fenetre, "3000000000011", 1);
				TypeAndWait(fenetre, "3000000000028", 2);
				Type(fenetre, "CB=50");
				WaitFor(() => fenetre.OVentes.Debit.GetResteAPayer() == 19.80m);
				Type(fenetre, "ESP=20");
				WaitFor(() => fenetre.OVentes.Debit.GetResteAPayer() == -0.20m);
				Click(fenetre, "bCloturer");
				WaitFor(() => fenetre.OVentes.Debit.GetNoDebit() == debit + 1);
				Assert.Empty(fenetre.ListDetvte.Items);
				Assert.Equal("69.80 2 2 1", db.Execute("SELECT l.pvtttc || ' ' || (SELECT count(*) FROM detvte d WHERE d.no_ligvte = l.no_ligvte AND d.date_vte = current_date) || ' ' || (SELECT count(*) FROM modreg m WHERE m.no_ligvte = l.no_ligvte) || ' ' || (SELECT count(*) FROM ligvte) FROM ligvte l WHERE l.n_debit = " + debit));
				string ticket = File.ReadAllText(Path.Combine(db.Folder, "ticket.txt"));
				Assert.Contains("Pull laine 1 x 49,90 = 49,90 €", ticket);
				Assert.Contains("Total TTC : 69,80 €", ticket);
				Assert.Contains("Rendu monnaie : 0,20 €", ticket);
				Assert.Equal("Ticket,Vente", db.Execute("SELECT string_agg(fonction, ',' ORDER BY fonction) FROM auditnf525"));
				fenetre.Close();
			}
		}
	}
}
