/*
 * Drives the till window on a database loaded with Data/ventes.sql. Open seeds the user, its
 * rights and the sale and device options, then opens the window from the main menu. The tests type
 * into the search box, click buttons, and check the list lines, totals, rows written, and the text
 * the ticket, cheque and display ports write into the database folder. The window runs on the test
 * thread, so every wait pumps messages and fails after 20 s. The last four tests drive MetierDebit
 * directly on a ContexteMetier; amounts in the window use a decimal comma, those from the database
 * a dot.
 */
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
		/// <summary>
		/// ON CONFLICT DO NOTHING lets Open run twice on one database. The options are deleted and
		/// inserted again, so the second call's OptionVente replaces the first. Fonction_Caisse is
		/// always granted, plus the rights passed, and the ticket, cheque and display ports are
		/// files in db.Folder that the tests read back.
		/// </summary>
		static FenetreVente Open(TestDatabase db, string optionVente = "", params string[] droits)
		{
			db.Execute("INSERT INTO utilisateur (login, no_profil, no_magasin) VALUES ('polaris', 7, 16384) ON CONFLICT DO NOTHING;"
				+ string.Concat(new[] { "Fonction_Caisse" }.Concat(droits).Select(d => "INSERT INTO droitprofil VALUES (7, '" + d + "') ON CONFLICT DO NOTHING;"))
				+ "DELETE FROM parametre WHERE nom IN ('OptionIDirect', 'OptionVente');"
				+ "INSERT INTO parametre VALUES ('OptionVente', '<OptionVente>" + optionVente + "</OptionVente>'), ('OptionIDirect', '<OptionIDirect><PortTicket><Fichier>" + Path.Combine(db.Folder, "ticket.txt")
				+ "</Fichier></PortTicket><PortCheque><Fichier>" + Path.Combine(db.Folder, "cheque.txt") + "</Fichier></PortCheque><PortAfficheur><Fichier>" + Path.Combine(db.Folder, "afficheur.txt") + "</Fichier></PortAfficheur></OptionIDirect>')");
			// Built only after the rows exist; ClientCardAttaches rebuilds it after granting
			// VENTE_REMISE so that the new right applies.
			Utilisateur.Courant = new Utilisateur(db.ConnectionString());
			FenetrePrincipale principale = new FenetrePrincipale();
			principale.Show();
			ToolStripMenuItem ventes = principale.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Ventes");
			ventes.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "&Caisse").PerformClick();
			// The window the menu item has just opened is the last FenetreVente the main window
			// owns.
			return principale.OwnedForms.OfType<FenetreVente>().Last();
		}

		/// <summary>
		/// The condition is checked again after each pump of pending messages and must hold within
		/// 20 s.
		/// </summary>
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

		/// <summary>
		/// For checks that something did not happen: pumps messages for a fixed time and leaves the
		/// assertion to the caller.
		/// </summary>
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
			// Invokes the private KeyDown handler with Enter directly, so no focus or real
			// keystroke is needed.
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
			// Subitems come in column order: code, label, quantity, unit price, discount and line
			// total.
			return fenetre.ListDetvte.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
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
				// The percentage adds no line, so only Type is used. It applies to the next
				// article, which is why the 19,90 line shows 15,92 (19,90 × 0,8).
				Type(fenetre, "20%");
				TypeAndWait(fenetre, "3000000000028", 4);
				Assert.Equal(new[] { "3000000000028", "Écharpe", "1", "19,90", "20 %", "15,92" }, Line(fenetre, 3));
				// 49,90 + 19,90 + 9,50 + 15,92 = 95,22.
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
				// No line is expected, so messages are pumped for 2 s before checking that the
				// list stayed empty.
				Pump(2000);
				Assert.Empty(fenetre.ListDetvte.Items);
				fenetre.Close();

				// Reopened without the option, the unknown code becomes a 0,00 line with no
				// No_CritMod.
				fenetre = Open(db);
				TypeAndWait(fenetre, "ZZ-404", 1);
				Assert.Equal(new[] { "ZZ-404", "Article non référencé", "1", "0,00", "", "0,00" }, Line(fenetre, 0));
				Assert.Null(fenetre.OVentes.Debit.GetDetVtes()[0].No_CritMod);
				fenetre.Close();
			}
		}

		// A held sale recalled by its seller's name keeps its number, its tracked service (its record on the line written)
		// and asks for its discount's right at closing, as it did before it was held.
		[Fact]
		public void ClientCardAttaches_HeldSaleOfASellerIsRecalled()
		{
			using (TestDatabase db = new TestDatabase("ventes.sql"))
			{
				// MODIFIER_MODE_POUR_VENDEUR is granted but VENTE_REMISE is not, so the 20%
				// discount blocks the first closing below.
				FenetreVente fenetre = Open(db, "", "MODIFIER_MODE_POUR_VENDEUR");
				Type(fenetre, "9001");
				WaitFor(() => fenetre.OVentes.Debit.IsCarte());
				Assert.Equal("Dupont Anne", fenetre.OVentes.Debit.Client.Libelle);
				Type(fenetre, "Martin");
				WaitFor(() => fenetre.OVentes.Debit.Vendeur.Libelle == "Martin");
				Type(fenetre, "20%");
				TypeAndWait(fenetre, "3000000000011", 1);
				TypeAndWait(fenetre, "3000000000035", 2);
				// Holding writes one ligvte whose attente holds the seller's name, and empties the
				// list.
				Click(fenetre, "bAttente");
				WaitFor(() => fenetre.ListDetvte.Items.Count == 0);
				Assert.Equal(1L, db.Execute("SELECT count(*) FROM ligvte WHERE attente = 'Martin'"));

				TypeAndWait(fenetre, "3000000000028", 1);
				Assert.Equal(GestionVente.PhaseDeVente.Vente, fenetre.OVentes.Phase);
				// The prefix #c: followed by the seller's name recalls the held sale. Its two
				// lines, seller, member 500 and number 1 come back, and the held row leaves
				// ligvte.
				Type(fenetre, "#c:Martin");
				WaitFor(() => fenetre.ListDetvte.Items.Count == 2 && Line(fenetre, 0)[1] == "Pull laine");
				Assert.Equal("Martin", fenetre.OVentes.Debit.Vendeur.Libelle);
				Assert.Equal(500L, fenetre.OVentes.Debit.GetNoMembre());
				Assert.Equal("Débit n°1", fenetre.Controls.Find("lbDebit", true).Single().Text);
				WaitFor(() => (long)db.Execute("SELECT count(*) FROM ligvte WHERE attente = 'Martin'") == 0);
				Type(fenetre, "ESP");
				WaitFor(() => fenetre.OVentes.Debit.GetResteAPayer() == 0);
				// With the box answered OK, closing writes no ligvte without attente, because the
				// discount still lacks its right.
				using (Reponse box = new Reponse(DialogResult.OK))
				{
					Click(fenetre, "bCloturer");
					WaitFor(() => box.Titre != null);
				}
				Assert.Equal(0L, db.Execute("SELECT count(*) FROM ligvte WHERE attente IS NULL"));

				// Once the right is granted and Utilisateur.Courant rebuilt, the same sale closes
				// and the debit number moves to 2.
				db.Execute("INSERT INTO droitprofil VALUES (7, 'VENTE_REMISE')");
				Utilisateur.Courant = new Utilisateur(db.ConnectionString());
				Click(fenetre, "bCloturer");
				WaitFor(() => fenetre.OVentes.Debit.GetNoDebit() == 2);
				// Closing opens the tracked-service form. Saving it writes one ticketservice row
				// tied to the detvte of the 3000000000035 line.
				Click(fenetre.OwnedForms.OfType<ModifGestionService>().Single(), "bEnregistrer");
				WaitFor(() => (long)db.Execute("SELECT count(*) FROM ticketservice") == 1);
				Assert.Equal(db.Execute("SELECT no_detvte FROM detvte WHERE code = '3000000000035'"), db.Execute("SELECT no_detvte FROM ticketservice"));
				// remisettc 9.98 is 20% of the 49,90 article that the percentage preceded.
				Assert.Equal("1 9.98", db.Execute("SELECT string_agg(n_debit || ' ' || remisettc, ',') FROM ligvte WHERE attente IS NULL"));
				fenetre.Close();
			}
		}

		[Fact]
		public void Closing_TrackedServiceWithoutCardRefused_TwoPaymentsSavedPrintedAuditedThenANewSale()
		{
			using (TestDatabase db = new TestDatabase("ventes.sql"))
			{
				FenetreVente fenetre = Open(db);
				// A tracked service with no card: closing is refused, so ligvte is still empty
				// after a second of pumping.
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
				// CB=50 on 69,80 leaves 19,80 to pay; ESP=20 then overpays by 0,20, the change
				// printed on the ticket.
				Type(fenetre, "CB=50");
				WaitFor(() => fenetre.OVentes.Debit.GetResteAPayer() == 19.80m);
				Type(fenetre, "ESP=20");
				WaitFor(() => fenetre.OVentes.Debit.GetResteAPayer() == -0.20m);
				Click(fenetre, "bCloturer");
				WaitFor(() => fenetre.OVentes.Debit.GetNoDebit() == debit + 1);
				Assert.Empty(fenetre.ListDetvte.Items);
				// One query reads pvtttc, the detvte lines dated today, the modreg payments and
				// the total ligvte count: 69.80, 2, 2 and 1.
				Assert.Equal("69.80 2 2 1", db.Execute("SELECT l.pvtttc || ' ' || (SELECT count(*) FROM detvte d WHERE d.no_ligvte = l.no_ligvte AND d.date_vte = current_date) || ' ' || (SELECT count(*) FROM modreg m WHERE m.no_ligvte = l.no_ligvte) || ' ' || (SELECT count(*) FROM ligvte) FROM ligvte l WHERE l.n_debit = " + debit));
				string ticket = File.ReadAllText(Path.Combine(db.Folder, "ticket.txt"));
				Assert.Contains("Pull laine 1 x 49,90 = 49,90 €", ticket);
				Assert.Contains("Total TTC : 69,80 €", ticket);
				Assert.Contains("Rendu monnaie : 0,20 €", ticket);
				// Closing audits both the ticket and the sale.
				Assert.Equal("Ticket,Vente", db.Execute("SELECT string_agg(fonction, ',' ORDER BY fonction) FROM auditnf525"));

				TypeAndWait(fenetre, "3000000000035", 1);
				Type(fenetre, "9001");
				WaitFor(() => fenetre.OVentes.Debit.IsCarte());
				Type(fenetre, "AV");
				WaitFor(() => fenetre.OVentes.Debit.GetResteAPayer() == 0);
				// AV pays the rest; the print request box is answered Yes and its title is
				// checked.
				using (Reponse box = new Reponse(DialogResult.Yes))
				{
					Click(fenetre, "bCloturer");
					WaitFor(() => fenetre.OVentes.Debit.GetNoDebit() == debit + 2);
					Assert.Equal("Demande d'impression", box.Titre);
				}
				// The AV sale carries n_debit debit + 1. Its ticket shows the formatted ligvte
				// number plus -1, the same voucher code shape a ModReg gets.
				long ligvte = Convert.ToInt64(db.Execute("SELECT no_ligvte FROM ligvte WHERE n_debit = " + (debit + 1)));
				Assert.Contains("Code : " + logger.Signature.FormatNF525DocumentNoInterne(ligvte) + "-1\n", File.ReadAllText(Path.Combine(db.Folder, "ticket.txt")));
				Click(fenetre.OwnedForms.OfType<ModifGestionService>().Single(), "bEnregistrer");
				WaitFor(() => (long)db.Execute("SELECT count(*) FROM ticketservice") == 1);
				Assert.Equal(db.Execute("SELECT no_detvte FROM detvte WHERE no_ligvte = " + ligvte), db.Execute("SELECT no_detvte FROM ticketservice"));
				// Two sales overall, with 2 + 1 detvte rows, 2 + 1 modreg rows, and each closing
				// audited once as Ticket and once as Vente.
				Assert.Equal("2 3 3 Ticket,Ticket,Vente,Vente", db.Execute("SELECT (SELECT count(*) FROM ligvte) || ' ' || (SELECT count(*) FROM detvte) || ' ' || (SELECT count(*) FROM modreg) || ' ' || string_agg(fonction, ',' ORDER BY fonction) FROM auditnf525"));
				fenetre.Close();
			}
		}

		[Fact]
		public void AfterASale_TheChequeIsAskedAndPrinted_TheTicketMailedToTheClient_TheChangeShownOnTheDisplay()
		{
			using (TestSmtpServer smtp = new TestSmtpServer())
			using (TestDatabase db = new TestDatabase("ventes.sql"))
			{
				// The daemon configuration points at the test SMTP server, so sending a ticket
				// goes through it.
				db.Execute("INSERT INTO parametre VALUES ('FichierConfigurationDemon', '" + db.Conf(smtp.Port) + "')");
				FenetreVente fenetre = Open(db);
				long debit = fenetre.OVentes.Debit.GetNoDebit();
				TypeAndWait(fenetre, "3000000000028", 1);
				Type(fenetre, "CHQ");
				WaitFor(() => fenetre.OVentes.Debit.GetResteAPayer() == 0);
				// The cheque payment brings up a print request, answered OK, before the cheque
				// file is written.
				using (Reponse box = new Reponse(DialogResult.OK))
				{
					Click(fenetre, "bCloturer");
					WaitFor(() => fenetre.OVentes.Debit.GetNoDebit() == debit + 1);
					Assert.Equal("Demande d'impression", box.Titre);
				}
				string cheque = File.ReadAllText(Path.Combine(db.Folder, "cheque.txt"));
				Assert.Contains("Montant : 19,90", cheque);
				Assert.Contains("À l'ordre de : Polaris SA", cheque);
				Assert.Contains("À Lille, le " + DateTime.Today.ToString("dd/MM/yyyy"), cheque);

				// A member found by name; ESP=60 on 49,90 leaves 10,10 of change, shown as -10,10.
				Type(fenetre, "Dupont");
				WaitFor(() => fenetre.OVentes.Debit.IsMembre());
				TypeAndWait(fenetre, "3000000000011", 1);
				Type(fenetre, "ESP=60");
				WaitFor(() => fenetre.OVentes.Debit.GetResteAPayer() == -10.10m);
				Click(fenetre, "bCloturer");
				WaitFor(() => fenetre.OVentes.Debit.GetNoDebit() == debit + 2);
				Assert.EndsWith("* Rendu monnaie : 10,10 €\n", File.ReadAllText(Path.Combine(db.Folder, "afficheur.txt")));

				// The Ticket value 2 selects the sale that the duplicate is built from. The body
				// shows 2 formatted, while the subject carries the n_debit, debit + 1.
				fenetre.Ticket = 2;
				Click(fenetre, "bEnvoyerTicket");
				// The Duplicata audit row marks the send as done before the server output is read.
				WaitFor(() => (long)db.Execute("SELECT count(*) FROM auditnf525 WHERE fonction = 'Duplicata'") == 1);
				string mail = smtp.Messages();
				Assert.Contains("To: anne.dupont@example.com", mail);
				// The subject is quoted-printable: =20 is a space and =C2=B0 is the UTF-8 encoding
				// of °.
				Assert.Contains("Votre=20ticket=20n=C2=B0" + (debit + 1), mail);
				// The body runs from the line after the first blank line up to the server's end
				// marker. It is joined without line breaks and decoded from Base64 as UTF-8.
				string body = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(mail.Split('\n').SkipWhile(l => l.Trim() != "").Skip(1).TakeWhile(l => !l.StartsWith("------------ END")))));
				Assert.Contains("DUPLICATA\nTicket " + logger.Signature.FormatNF525DocumentNoInterne(2), body);
				Assert.Contains("Client : Dupont Anne\nPull laine 1 x 49,90 = 49,90 €", body);
				fenetre.Close();
			}
		}

		/// <summary>
		/// Inserts the user without ON CONFLICT, so it runs once per database; the sale takes the
		/// sales day's next debit number.
		/// </summary>
		static MetierDebit NewDebit(TestDatabase db, ContexteMetier ctx)
		{
			db.Execute("INSERT INTO utilisateur (login, no_profil, no_magasin) VALUES ('polaris', 7, 16384)");
			MetierJourneeVente journee = MetierJourneeVente.Ouvre(ctx);
			return new MetierDebit(ctx, null, ParamVente.OptionVente, journee, journee.ProchainNoDebit(ctx), MetierDebit.EnvoiLog.NonEnvoye);
		}

		static List<int> Errors(MetierDebit debit, ContexteMetier ctx)
		{
			List<int> errors = new List<int>();
			// Error numbers arrive through the callback, and CheckData must return true exactly
			// when none was reported.
			Assert.Equal(debit.CheckData(ctx, (s, e) => errors.Add(e.Ex.CE.No)), errors.Count == 0);
			return errors;
		}

		[Fact]
		public void CheckData_RefusesAnEmptySale_AZeroQuantity_WhatIsNotPaid_ChangeWithoutACashPayment()
		{
			using (TestDatabase db = new TestDatabase("ventes.sql"))
			using (var connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierDebit debit = NewDebit(db, ctx);
				Assert.Equal(new[] { CST_ERREUR.DEBIT_VIDE }, Errors(debit, ctx));
				// The fifth argument is the quantity, 0 here.
				MetierDebit.DetVte pull = debit.AddArticle(ctx, 11, 1, "PULL", 0, null, null, false);
				Assert.Equal(new[] { CST_ERREUR.QUANTITE_NULLE }, Errors(debit, ctx));
				// The final -10,20 against 110 paid puts the total at 99,80. A 50 card payment is
				// short, and adding 60 more by card leaves change that card alone cannot give. A
				// zero cash payment is enough to allow that change.
				debit.ChangeSolde(pull, 2, QueVeuxTu.TAction.ChangeQT);
				debit.AddReglement(ctx, "code = 'CB'", 50, null);
				Assert.Equal(new[] { CST_ERREUR.REGLEMENT_INSUFFISANT }, Errors(debit, ctx));
				debit.AddReglement(ctx, "code = 'CB'", 60, null);
				Assert.Equal(new[] { CST_ERREUR.RENDU_IMPOSSIBLE }, Errors(debit, ctx));
				debit.AddReglement(ctx, "code = 'ESP'", 0, null);
				Assert.Empty(Errors(debit, ctx));
				Assert.Equal(-10.20m, debit.GetResteAPayer());
			}
		}

		[Fact]
		public void Payments_APercentageOfWhatRemains_ThenAllThatRemains_ADiscountAsksItsRight()
		{
			using (TestDatabase db = new TestDatabase("ventes.sql"))
			using (var connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierDebit debit = NewDebit(db, ctx);
				MetierDebit.DetVte echarpe = debit.AddArticle(ctx, 12, null, "ECH", 3, null, null, false);
				Assert.Empty(debit.GetDroit());
				// A 10% discount on 3 × 19,90 = 59,70 gives 53,73, and the sale now needs
				// VENTE_REMISE.
				debit.ChangeSolde(echarpe, 10, QueVeuxTu.TAction.ChangeRemise);
				Assert.Equal(53.73m, debit.GetTotal());
				Assert.Equal(IOLicence.CSTRights.VENTE_REMISE, debit.GetDroit().Single().Droit);
				// Half of what remains, 53,73 / 2 = 26,865, is rounded to 26,87, and AV with no
				// amount takes the remaining 26,86. An unknown code adds nothing and returns null.
				Assert.Equal(26.87m, debit.AddReglement(ctx, "code = 'CB'", null, 50).Rg);
				Assert.Equal(26.86m, debit.AddReglement(ctx, "code = 'AV'", null, null).Rg);
				Assert.Equal(0, debit.GetResteAPayer());
				Assert.Null(debit.AddReglement(ctx, "code = 'XX'", null, null));
			}
		}

		[Fact]
		public void Closing_WritesTheSaleItsDatedLinesAndPayments_AuditsTheSale_AndAMissingPrinter()
		{
			using (TestDatabase db = new TestDatabase("ventes.sql"))
			using (var connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierDebit debit = NewDebit(db, ctx);
				debit.ChangeVendeur(ctx, 2);
				debit.AddArticle(ctx, 11, 1, "3000000000011", 1, null, null, false);
				debit.AddArticle(ctx, null, null, "ZZ", 2, 5, null, false);
				debit.AddReglement(ctx, "code = 'AV'", null, null);
				// This test sets no OptionIDirect, and closing audits ImprimanteIndisponible
				// beside Vente.
				debit.ImpressionTicket(ctx);
				long no = debit.GetLigVteNoLigVte().Value;
				Assert.Equal("1 2 59.90 ", db.Execute("SELECT n_debit || ' ' || no_vendeur || ' ' || pvtttc || ' ' || COALESCE(attente, '') FROM ligvte WHERE no_ligvte = " + no));
				Assert.Equal("1 101 49.90 2;2 ZZ 10 2", db.Execute("SELECT string_agg(code_ligne || ' ' || COALESCE(no_article::text, code) || ' ' || pvtttc || ' ' || no_vendeur, ';' ORDER BY code_ligne) FROM detvte WHERE date_vte = current_date AND no_ligvte = " + no));
				// All 59.90 is paid by the AV mode, number 4.
				Assert.Equal("4 59.90", db.Execute("SELECT no_reglement || ' ' || rg FROM modreg WHERE no_ligvte = " + no));
				Assert.Equal(logger.Signature.FormatNF525DocumentNoInterne(no) + "-1", debit.GetModRegs(true, null).Single().VoucherCode);
				Assert.Equal("ImprimanteIndisponible,Vente", db.Execute("SELECT string_agg(fonction, ',' ORDER BY fonction) FROM auditnf525"));
				Assert.Contains(logger.Signature.FormatNF525DocumentNoInterne(no) + " n°1", (string)db.Execute("SELECT information FROM auditnf525 WHERE fonction = 'Vente'"));
			}
		}

		[Fact]
		public void HeldSale_IsRecalledByItsSellersName_WithItsLinesAndPayments_AndLeavesTheHold()
		{
			using (TestDatabase db = new TestDatabase("ventes.sql"))
			using (var connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierDebit debit = NewDebit(db, ctx);
				debit.ChangeVendeur(ctx, 1);
				debit.AddArticle(ctx, 12, null, "ECH", 2, null, null, false);
				debit.AddReglement(ctx, "code = 'CB'", 10, null);
				debit.MettreEnAttente(ctx);
				// IsAttente matches only the name of the seller who held the sale.
				Assert.False(MetierDebit.IsAttente(ctx, "Durand"));
				Assert.True(MetierDebit.IsAttente(ctx, "Martin"));

				// A new debit, number 2, which loads the held sale by the seller's name.
				MetierDebit rappel = new MetierDebit(ctx, null, ParamVente.OptionVente, MetierJourneeVente.Ouvre(ctx), 2, MetierDebit.EnvoiLog.NonEnvoye);
				rappel.ChargerDebitAttenteVendeur("Martin");
				rappel.Charge_vendeur();
				Assert.Equal("Martin", rappel.Vendeur.Libelle);
				// 2 × 19,90 = 39,80, less the 10 paid by card, leaves 29,80.
				Assert.Equal(39.80m, rappel.GetTotal());
				Assert.Equal(29.80m, rappel.GetResteAPayer());
				// Recalling leaves nothing written: no ligvte number, no hold, and all three
				// tables empty.
				Assert.Null(rappel.GetLigVteNoLigVte());
				Assert.False(MetierDebit.IsAttente(ctx, "Martin"));
				Assert.Equal("0 0 0", db.Execute("SELECT (SELECT count(*) FROM ligvte) || ' ' || (SELECT count(*) FROM detvte) || ' ' || (SELECT count(*) FROM modreg)"));
			}
		}
	}
}
