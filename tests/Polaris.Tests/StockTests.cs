using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json.Linq;
using norteRo.Metier.Mouvement.Barre;
using Npgsql;
using RepGestionBase;
using Xunit;

namespace Polaris.Tests
{
	// 009_GestionStock's barcode entries and the stock they move, through the daemon's web service (issues 13 and 14).
	public class StockTests
	{
		// The daemon of the database, its URL given to Job, killed after.
		static void Daemon(TestDatabase db, Action<string> Job)
		{
			int port = TestSmtpServer.FreePort();
			Process daemon = WebServiceTests.StartDaemon(db, port);
			try
			{
				Job("http://127.0.0.1:" + port + "/");
			}
			finally
			{
				daemon.Kill();
				daemon.WaitForExit();
			}
		}

		static string Rows(TestDatabase db, string sql)
		{
			using (NpgsqlConnection connection = db.Open())
			using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
			using (NpgsqlDataReader reader = command.ExecuteReader())
			{
				List<string> rows = new List<string>();
				while (reader.Read())
					rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture))));
				return string.Join(" ", rows);
			}
		}

		// Issue 13 job 1: AddBarres adds the quantities of its codes (the same code twice adds up), AddBarre with an Id sets the
		// quantity, SetBarre by size puts it on the first code of the size; a non-numeric entry number is refused.
		[Fact]
		public void BarcodeLines_AddedSetBySize_NonNumericIdRefused()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			{
				Daemon(db, url =>
				{
					WebServiceTests.Http(url + "MetierBarre.AddBarres", "{\"bcs\":{\"IdParent\":1,\"Datas\":[{\"Code\":\"3000000000011\",\"Qte\":2,\"CodeId\":\"a1\"},{\"Code\":\"3000000000028\",\"Qte\":1,\"CodeId\":\"a2\"},{\"Code\":\"3000000000011\",\"Qte\":3,\"CodeId\":\"a3\"}]}}");
					Assert.Equal("1|3000000000011|5 2|3000000000028|1", Rows(db, "SELECT no_barrecode, code, qte FROM barrecode ORDER BY 1"));
					WebServiceTests.Http(url + "MetierBarre.AddBarre", "{\"bc\":{\"Id\":2,\"IdParent\":1,\"Code\":\"3000000000028\",\"Qte\":7,\"CodeId\":\"b2\"}}");
					WebServiceTests.Http(url + "MetierBarre.SetBarre?idParent=1&noDispotaille=11&qte=9");
					WebServiceTests.Http(url + "MetierBarre.SetBarre?idParent=1x&noDispotaille=12&qte=4");
					Assert.Equal("1|3000000000011|9 2|3000000000028|7", Rows(db, "SELECT no_barrecode, code, qte FROM barrecode ORDER BY 1"));
					Assert.Equal("16", Rows(db, "SELECT t_qte FROM barreent WHERE no_barreent = 1"));
				});
			}
		}

		// Issue 13 job 2: BarreEnt.Load pages the entries filtered by type, text and store code, with the store names;
		// by Id, one entry with its linked documents; BarreCode.Load the lines of an entry.
		[Fact]
		public void Entries_ListedFilteredWithStores_OneWithItsLinks_ItsLines()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			{
				db.Execute("INSERT INTO mvtmagasin (no_mvtmagasin, no_magasin, no_magasinlien, typeent, maj, code_ent, no_collection) VALUES (5, 2, 1, 128, 1, 16391, 1);"
					+ "INSERT INTO barreent (libelle, date_modif, no_magasin, typeent, coef_pa) VALUES ('Contrôle gare', '2026-12-03', 2, 3, 1); INSERT INTO barrelien (no_barreent, no_mvtmagasin) VALUES (3, 5);"
					+ "INSERT INTO barrecode (no_barreent, code, qte, codeid) VALUES (1, '3000000000011', 2, 'a'), (1, '999', 1, 'b'), (1, '3000000000028', 0, 'c')");
				Daemon(db, url =>
				{
					JObject liste = JObject.Parse(WebServiceTests.Http(url + "BarreEnt.Load?typeBarres=1&Recherche=D%C3%A9c&CodeMagasin=1"));
					Assert.Equal("Réception décembre|001 Central Lyon Polaris SA", string.Join(" ", liste["Items"].Select(e => e["Libelle"] + "|" + e["Magasin"])));
					liste = JObject.Parse(WebServiceTests.Http(url + "BarreEnt.Load?typeBarres=&Recherche=&pager=" + Uri.EscapeDataString("{\"Sort\":\"-Libelle\",\"Nb\":2}")));
					Assert.Equal(new[] { "Réception décembre", "Inventaire" }, liste["Items"].Select(e => (string)e["Libelle"]));
					Assert.Equal(3, (int)liste["TotalItems"]);
					JObject une = JObject.Parse(WebServiceTests.Http(url + "BarreEnt.Load?Id=3"));
					Assert.Equal("002 Gare Lyon Polaris SA", (string)une["Magasin"]);
					Assert.Equal("5|7-000001 HIVER 2026, 001 Central Lyon Polaris SA", string.Join(" ", une["LienBons"].Select(b => b["No"] + "|" + b["Libelle"])));
					JObject lignes = JObject.Parse(WebServiceTests.Http(url + "BarreCode.Load?idParent=1&Recherche="));
					Assert.Equal("999|0 3000000000011|1", string.Join(" ", lignes["Items"].Select(l => l["Code"] + "|" + l["IsExist"])));
				});
			}
		}

		// Issue 13 job 3: the entry's header, loaded, linked to transfers and saved; its checks refuse a transfer without
		// emitting store (2) or to the same store (4), and any other entry without store (1).
		[Fact]
		public void Header_SavedWithLinks_ChecksRefuseMissingOrSameStore()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				List<int> erreurs;
				MetierBarre barre = MetierBarre.LoadFromBarreEnt(ctx, 1);
				barre.NoMagasin = null;
				Assert.False(barre.CheckData(ctx, out erreurs));
				Assert.Equal(new[] { 1 }, erreurs);

				barre = new MetierBarre { Libelle = " Transfert gare ", TypeEnt = MetierBarre.TypeBarres.Transfert, CoefPa = 1, NoMagasinlien = 1 };
				Assert.False(barre.CheckData(ctx, out erreurs));
				Assert.Equal(new[] { 2 }, erreurs);
				barre.NoMagasin = 1;
				Assert.False(barre.CheckData(ctx, out erreurs));
				Assert.Equal(new[] { 4 }, erreurs);
				barre.AddMvtMagasins(new long[] { 7, 8 });
				Assert.True(barre.CheckData(ctx, out erreurs));
				barre.Sauvegarde(ctx);

				barre = MetierBarre.LoadFromBarreEnt(ctx, 3);
				Assert.Equal(new long[] { 7, 8 }, barre.GetLienNos());
				barre.NoMagasin = 2;
				barre.Sauvegarde(ctx);
				Assert.Equal("Transfert gare|2||2|7 Transfert gare|2||2|8", Rows(db, "SELECT libelle, no_magasin, no_magasinlien, typeent, no_mvtmagasin FROM barreent JOIN barrelien USING(no_barreent) ORDER BY no_mvtmagasin"));
			}
		}
	}
}
