using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CustomReports;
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
			MetierFacture facture = new MetierFacture();
			facture.SetTypeRecepteurFacture(MetierFacture.TypeRecepteurFacture.membre);
			facture._SetTypeFacture(MetierFacture.TypeFacture.VTE_DETAIL);
			facture.SetFactureNoMembre(1);
			facture.SetFactureNoMagasinE(1);
			facture.SetFactureDateExigibilite(DateTime.Today.AddDays(30));
			foreach (long ligne in lignes)
				facture.AddLigVte(ctx, ligne);
			return facture;
		}

		static List<int> Errors(MetierFacture facture, ContexteMetier ctx)
		{
			List<int> errors;
			facture.CheckData(ctx, out errors);
			return errors.OrderBy(e => e).ToList();
		}

		// The text of the invoices' PDF, as the list's print renders them.
		static string Print(ContexteMetier ctx, string motif, ref bool specimen, params long[] nos)
		{
			specimen = false;
			CustomReport[] reports = MetierFacture.GetFacturesReports(ctx, nos.Select(n => n.ToString()).ToArray(), ref specimen, motif);
			CustomReportFormater formater = new CustomReportFormater(specimen, "SPECIMEN");
			foreach (CustomReport report in reports)
				report.RenderInto(ctx, formater);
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
			ProcessStartInfo s = new ProcessStartInfo("pdftotext", "-layout \"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
			using (Process p = Process.Start(s))
				return p.StandardOutput.ReadToEnd();
		}

		public static string Line(string text, string start)
		{
			return string.Join(" ", text.Split('\n').First(l => l.Trim().StartsWith(start)).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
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
				Assert.Equal(DateTime.Today.Year + "|1|1|340.00|408|€|Durand Claire|12 rue des Lilas|Bâtiment B|13005|Marseille|France|1,2",
					db.Execute("SELECT annee || '|' || codefacture || '|' || type || '|' || pvtht || '|' || pvtttc || '|' || t_symbole || '|' || ac_nom || '|' || ac_addr1 || '|' || ac_addr2 || '|'"
						+ " || ac_codepostal || '|' || ac_ville || '|' || ac_pays || '|' || (SELECT string_agg(no_ligvte::text, ',' ORDER BY no_ligvte) FROM ligvtefacture v WHERE v.no_facture = f.no_facture) FROM facture f"));

				// The next invoice takes the next number; one in school mode is numbered apart.
				MetierFacture paul = Client(ctx, 6);
				paul.SetFactureNoMembre(2);
				paul.SelectedAddr = 2;
				paul.Sauvegarde(ctx);
				db.Execute("INSERT INTO parametre VALUES ('ModeEcoleCaisse', '1')");
				MetierFacture ecole = Client(new ContexteMetier(connection), 4);
				ecole.SetFactureNoMagasinE(2);
				ecole.Sauvegarde(new ContexteMetier(connection));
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
				Assert.Throws<InvalidOperationException>(() => MetierFacture.ModifyFromNoFacture(ctx, no).AnnulationFacture(ctx, false));
				Assert.Throws<InvalidOperationException>(() => MetierFacture.ModifyFromNoFacture(ctx, nouvelle.ToString()).AnnulationFacture(ctx, false));
				MetierFacture annulee = MetierFacture.LoadFromNoFacture(ctx, no);
				annulee.SetFactureNote("changée");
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
				vue.SetFactureNote("Relance\nle 15");
				vue.SetFactureNoMembre(2);
				vue.SetFactureDateExigibilite(DateTime.Today.AddDays(90));
				vue.SauvegardeNote(ctx);
				Assert.Equal("Relance\nle 15|1|" + DateTime.Today.AddDays(30).ToString("yyyy-MM-dd"), db.Execute("SELECT note || '|' || no_membre || '|' || dateexigibilite FROM facture WHERE no_facture = 1"));
				Assert.Equal(new[] { "Relance", "le 15" }, MetierFacture.LoadFromNoFacture(ctx, "1").GetFactureNote());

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
				Assert.Equal(0, MetierFacture.AutoCreateAllFactures(new ContexteMetier(connection)));
				db.Execute("UPDATE parametre SET valeur = '1' WHERE nom IN ('FactCliMode', 'FactTraMembreMode'); UPDATE parametre SET valeur = '2' WHERE nom = 'FactTraMode';"
					+ " UPDATE parametre SET valeur = '10' WHERE nom = 'FactTraDelay'");
				ContexteMetier ctx = new ContexteMetier(connection);
				Assert.Equal(6, MetierFacture.AutoCreateAllFactures(ctx));
				Assert.Equal("1 1 1 - 12 6|1 1 1 - 408 1,2|1 1 2 - 36 4|1 1 3 - 50 5|2 1 1 - 600 4|3 3 - 1 240 3",
					db.Execute("SELECT string_agg(type || ' ' || typerecepteur || ' ' || COALESCE(no_magasine::text, '-') || ' ' || COALESCE(no_societee::text, '-') || ' ' || pvtttc || ' '"
						+ " || COALESCE((SELECT string_agg(no_ligvte::text, ',' ORDER BY no_ligvte) FROM ligvtefacture v WHERE v.no_facture = f.no_facture),"
						+ " (SELECT string_agg(no_mvtmagasin::text, ',') FROM mvtmagasinfacture m WHERE m.no_facture = f.no_facture)), '|' ORDER BY type, typerecepteur, no_magasine, pvtttc) FROM facture f"));
				Assert.Equal(DateTime.Today.AddDays(10), db.Execute("SELECT dateexigibilite FROM facture WHERE type = 3"));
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
				string texte = Print(ctx, "", ref specimen, 1);

				Assert.False(specimen);
				Assert.Contains("Facture n° 2026-000001", texte);
				Assert.Equal("Émetteur : Marseille Centre, Mode Sud SA", Line(texte, "Émetteur"));
				Assert.Equal("Destinataire : Durand Claire", Line(texte, "Destinataire"));
				Assert.Contains("12 rue des Lilas", texte);
				Assert.Equal("Débit n°101, caisse 1 01/12/2026 140,00 168,00", Line(texte, "Débit n°101"));
				Assert.Equal("Total général 340,00 408,00", Line(texte, "Total général"));
				Assert.Equal("Date d'échéance : " + DateTime.Today.AddDays(30).ToString("dd/MM/yyyy"), Line(texte, "Date d'échéance"));
				Assert.Contains("Merci de votre visite", texte);
				Assert.DoesNotContain("DUPLICATA", texte);
				Assert.DoesNotContain("SPECIMEN", texte);
				Assert.Equal(DateTime.Today, db.Execute("SELECT dateimpression FROM facture"));

				Assert.Equal("DUPLICATA : perte de l'original", Line(Print(ctx, "perte de l'original", ref specimen, 1), "DUPLICATA"));

				db.Execute("UPDATE facture SET modeecole = true");
				Assert.Contains("SPECIMEN", Print(ctx, "", ref specimen, 1));
				Assert.True(specimen);
			}
		}
	}
}
