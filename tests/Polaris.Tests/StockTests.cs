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
	// 009_GestionStock's barcode entries and the stock they move, through the daemon's web service.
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
				// Killed in finally so a failed assertion never leaves the daemon running.
				// WaitForExit makes it gone before the caller's using disposes the database.
				daemon.Kill();
				daemon.WaitForExit();
			}
		}

		// The daemon of the database, with the central server's state (the stand-in's file) for the model import.
		static void CentralDaemon(TestDatabase db, Action<string> Job)
		{
			// Central's tagmeta values match the file's Tags. For example, 501 → M-501 → marque 1,
			// and libtaille 1 and 2 become T-401 and T-402.
			db.Execute(Central);
			string central = System.IO.Path.Combine(db.Folder, "metacentral.json");
			System.IO.File.WriteAllText(central, "{\"ServeurLicenceID\":\"L1\",\"MetaComportement\":{\"Magasins\":[1,2]},\"Tags\":{\"501\":\"M-501\",\"701\":\"C-701\",\"301\":\"G-301\",\"401\":\"T-401\",\"402\":\"T-402\",\"901\":\"K-901\"}}");
			// Set before the daemon starts. The variable then stays set for the rest of this test
			// process.
			Environment.SetEnvironmentVariable("POLARIS_METACENTRAL", central);
			Daemon(db, Job);
		}

		/// <summary>
		/// Columns are joined by "|" and rows by a space. NULL prints as an empty column
		/// (Convert.ToString of DBNull gives ""), so "1||11" means a null middle value. The
		/// invariant culture keeps decimals free of the machine's separator.
		/// </summary>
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

		// AddBarres adds the quantities of its codes (the same code twice adds up), AddBarre with an Id sets the
		// quantity, SetBarre by size puts it on the first code of the size; a non-numeric entry number is refused.
		[Fact]
		public void BarcodeLines_AddedSetBySize_NonNumericIdRefused()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			{
				Daemon(db, url =>
				{
					// 3000000000011 comes twice (2 and 3), so its line holds 5.
					WebServiceTests.Http(url + "MetierBarre.AddBarres", "{\"bcs\":{\"IdParent\":1,\"Datas\":[{\"Code\":\"3000000000011\",\"Qte\":2,\"CodeId\":\"a1\"},{\"Code\":\"3000000000028\",\"Qte\":1,\"CodeId\":\"a2\"},{\"Code\":\"3000000000011\",\"Qte\":3,\"CodeId\":\"a3\"}]}}");
					Assert.Equal("1|3000000000011|5 2|3000000000028|1", Rows(db, "SELECT no_barrecode, code, qte FROM barrecode ORDER BY 1"));
					WebServiceTests.Http(url + "MetierBarre.AddBarre", "{\"bc\":{\"Id\":2,\"IdParent\":1,\"Code\":\"3000000000028\",\"Qte\":7,\"CodeId\":\"b2\"}}");
					WebServiceTests.Http(url + "MetierBarre.SetBarre?idParent=1&noDispotaille=11&qte=9");
					// "1x" is not a number, so this call changes nothing.
					WebServiceTests.Http(url + "MetierBarre.SetBarre?idParent=1x&noDispotaille=12&qte=4");
					Assert.Equal("1|3000000000011|9 2|3000000000028|7", Rows(db, "SELECT no_barrecode, code, qte FROM barrecode ORDER BY 1"));
					// The entry's total follows its lines: 9 + 7 = 16.
					Assert.Equal("16", Rows(db, "SELECT t_qte FROM barreent WHERE no_barreent = 1"));
				});
			}
		}

		// BarreEnt.Load pages the entries filtered by type, text and store code, with the store names;
		// by Id, one entry with its linked documents; BarreCode.Load the lines of an entry.
		[Fact]
		public void Entries_ListedFilteredWithStores_OneWithItsLinks_ItsLines()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			{
				// The new entry takes number 3, which barrelien and Load?Id=3 both rely on.
				db.Execute("INSERT INTO mvtmagasin (no_mvtmagasin, no_magasin, no_magasinlien, typeent, maj, code_ent, no_collection) VALUES (5, 2, 1, 128, 1, 16391, 1);"
					+ "INSERT INTO barreent (libelle, date_modif, no_magasin, typeent, coef_pa) VALUES ('Contrôle gare', '2026-12-03', 2, 3, 1); INSERT INTO barrelien (no_barreent, no_mvtmagasin) VALUES (3, 5);"
					+ "INSERT INTO barrecode (no_barreent, code, qte, codeid) VALUES (1, '3000000000011', 2, 'a'), (1, '999', 1, 'b'), (1, '3000000000028', 0, 'c')");
				Daemon(db, url =>
				{
					// "D%C3%A9c" is "Déc" percent-encoded as UTF-8. It matches "Réception
					// décembre" in any letter case.
					JObject liste = JObject.Parse(WebServiceTests.Http(url + "BarreEnt.Load?typeBarres=1&Recherche=D%C3%A9c&CodeMagasin=1"));
					Assert.Equal("Réception décembre|001 Central Lyon Polaris SA", string.Join(" ", liste["Items"].Select(e => e["Libelle"] + "|" + e["Magasin"])));
					// "-Libelle" sorts descending and Nb is the page size. TotalItems still counts
					// all 3 entries, not the 2 returned.
					liste = JObject.Parse(WebServiceTests.Http(url + "BarreEnt.Load?typeBarres=&Recherche=&pager=" + Uri.EscapeDataString("{\"Sort\":\"-Libelle\",\"Nb\":2}")));
					Assert.Equal(new[] { "Réception décembre", "Inventaire" }, liste["Items"].Select(e => (string)e["Libelle"]));
					Assert.Equal(3, (int)liste["TotalItems"]);
					JObject une = JObject.Parse(WebServiceTests.Http(url + "BarreEnt.Load?Id=3"));
					Assert.Equal("002 Gare Lyon Polaris SA", (string)une["Magasin"]);
					Assert.Equal("5|7-000001 HIVER 2026, 001 Central Lyon Polaris SA", string.Join(" ", une["LienBons"].Select(b => b["No"] + "|" + b["Libelle"])));
					JObject lignes = JObject.Parse(WebServiceTests.Http(url + "BarreCode.Load?idParent=1&Recherche="));
					// Of the three lines inserted, the one with quantity 0 is absent. The other
					// two carry IsExist 0 for "999" and 1 for the known code.
					Assert.Equal("999|0 3000000000011|1", string.Join(" ", lignes["Items"].Select(l => l["Code"] + "|" + l["IsExist"])));
				});
			}
		}

		// The entry's header, loaded, linked to transfers and saved; its checks refuse a transfer without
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
				// A non-transfer entry without a store gives error 1.
				barre.NoMagasin = null;
				Assert.False(barre.CheckData(ctx, out erreurs));
				Assert.Equal(new[] { 1 }, erreurs);

				// The libelle's spaces are saved trimmed, as the last assertion shows.
				barre = new MetierBarre { Libelle = " Transfert gare ", TypeEnt = MetierBarre.TypeBarres.Transfert, CoefPa = 1, NoMagasinlien = 1 };
				Assert.False(barre.CheckData(ctx, out erreurs));
				Assert.Equal(new[] { 2 }, erreurs);
				barre.NoMagasin = 1;
				// The emitting store equals NoMagasinlien (both 1), so error 4 is given.
				Assert.False(barre.CheckData(ctx, out erreurs));
				Assert.Equal(new[] { 4 }, erreurs);
				barre.AddMvtMagasins(new long[] { 7, 8 });
				Assert.True(barre.CheckData(ctx, out erreurs));
				barre.Sauvegarde(ctx);

				// The entry saved above is number 3, and its two links come back in order.
				barre = MetierBarre.LoadFromBarreEnt(ctx, 3);
				Assert.Equal(new long[] { 7, 8 }, barre.GetLienNos());
				barre.NoMagasin = 2;
				barre.Sauvegarde(ctx);
				Assert.Equal("Transfert gare|2||2|7 Transfert gare|2||2|8", Rows(db, "SELECT libelle, no_magasin, no_magasinlien, typeent, no_mvtmagasin FROM barreent JOIN barrelien USING(no_barreent) ORDER BY no_mvtmagasin"));
			}
		}
	
		// A call with the caller's session cookie
		static string Appel(string url, string session, string body = null)
		{
			// The body is sent and read as UTF-8. The sessionId cookie makes both MajApi calls of
			// a test the same caller.
			using (System.Net.WebClient client = new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 })
			{
				client.Headers.Add(System.Net.HttpRequestHeader.Cookie, "sessionId=" + session);
				return body == null ? client.DownloadString(url) : client.UploadString(url, body);
			}
		}

		// The log whose URL MajApi answers
		static string Log(string reponse)
		{
			// MajApi answers the log's URL as a JSON string. The log fetched there is itself a
			// JSON string.
			return (string)JToken.Parse(WebServiceTests.Http((string)JToken.Parse(reponse)));
		}

		/// <summary>
		/// Inventory 1 covers store 1 and model 1 only. Entry 2 counts two codes of it, one code of
		/// another model, and "XYZ".
		/// </summary>
		const string Inventaire = "INSERT INTO invent (no_invent, libelle) VALUES (1, 'inventaire 2026'); INSERT INTO invmagasin (no_invent, no_magasin) VALUES (1, 1); INSERT INTO invnewcritmod (no_invent, no_critmod) VALUES (1, 1);"
			+ "UPDATE barreent SET no_invent = 1 WHERE no_barreent = 2; INSERT INTO barrecode (no_barreent, code, qte) VALUES (2, '3000000000011', 3), (2, '3000000000028', 2), (2, '3000000000035', 1), (2, 'XYZ', 4);";

		// An inventory entry applied: the counted quantities of the codes of its models go to invnewarticle.qsi,
		// the log (its URL answered and kept in urllog) lists the unknown code and the model not in the inventory; applied again, only the differences count.
		[Fact]
		public void InventoryEntry_Applied_QsiGrows_LogListsRefused_AgainOnlyDifferences()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			{
				db.Execute(Inventaire);
				Daemon(db, url =>
				{
					string reponse = WebServiceTests.Http(url + "MetierBarre.MajApi?NoBarreEnt=2");
					// Applying entry 2 puts its counts into qsi: 3 for article 1 and 2 for article
					// 2.
					Assert.Equal("1|3 2|2", Rows(db, "SELECT no_article, qsi FROM invnewarticle ORDER BY 1"));
					// The answered URL is the daemon's base URL followed by the urllog kept on the
					// entry.
					Assert.Equal((string)JToken.Parse(reponse), url + Rows(db, "SELECT urllog FROM barreent WHERE no_barreent = 2"));
					string log = Log(reponse);
					Assert.Contains("Liste des codes barres inconnus dans l'inventaire : XYZ", log);
					Assert.Contains("Les modèles suivants ne font pas partie de l'inventaire : \nSAC", log);
					db.Execute("UPDATE barrecode SET qte = 5 WHERE code = '3000000000011'");
					WebServiceTests.Http(url + "MetierBarre.MajApi?NoBarreEnt=2");
					// Only the difference counts on a second apply: qte goes from 3 to 5, so qsi
					// becomes 5 rather than 8.
					Assert.Equal("1|5 2|2", Rows(db, "SELECT no_article, qsi FROM invnewarticle ORDER BY 1"));
					// The refused codes keep qtemaj 0. The applied ones record what has been
					// applied.
					Assert.Equal("5|5 2|2 1|0 4|0", Rows(db, "SELECT qte, qtemaj FROM barrecode ORDER BY no_barrecode"));
				});
			}
		}

		// A reception of two suppliers' articles makes one closed stock entry per supplier, the stock grows and
		// barrecode.qtemaj follows; a reception against an order makes its entry on the order; an adjustment and a supplier return their types.
		[Fact]
		public void Receptions_OnePerSupplier_AgainstOrder_AdjustmentAndReturn()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			{
				db.Execute("INSERT INTO barrecode (no_barreent, code, qte, pa) VALUES (1, '3000000000011', 3, 12), (1, '3000000000035', 2, 0);"
					+ "INSERT INTO entcde (no_entcde, no_magasin, no_fournisseur, qt_cde) VALUES (1, 1, 1, 5); INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod) VALUES (1, 1, 1); INSERT INTO detcde (no_detcde, no_ligcde, no_article, pa, qt_cde) VALUES (1, 1, 2, 11, 5);"
					+ "INSERT INTO barreent (libelle, date_modif, no_magasin, typeent, coef_pa) VALUES ('Sur commande', '2026-12-03', 1, 1, 1), ('Correction', '2026-12-04', 1, 4, 1), ('Retour', '2026-12-05', 1, 5, 1);"
					+ "INSERT INTO barrelien (no_barreent, no_entcde) VALUES (3, 1); INSERT INTO barrecode (no_barreent, code, qte) VALUES (3, '3000000000028', 4), (4, '3000000000028', -1), (5, '3000000000035', 1);");
				Daemon(db, url =>
				{
					// Entry 2 is not applied here.
					for (int no = 1; no <= 5; no++)
						if (no != 2)
							WebServiceTests.Http(url + "MetierBarre.MajApi?NoBarreEnt=" + no);
				});
				// Entry 1's two suppliers give entmvt 1 and 2 (type 11). Entry 3 is booked on
				// order 1. The adjustment gets type 130 and the return 20, all with maj 2.
				Assert.Equal("1|1||11|2 2|2||11|2 3|1|1|12|2 4|||130|2 5|2||20|2", Rows(db, "SELECT no_entmvt, no_fournisseur, no_entcde, flag_type, maj FROM entmvt ORDER BY 1"));
				// The order line is received at the order's pa of 11. The adjustment and the
				// return each move -1.
				Assert.Equal("1|3|12 3|2|20 2|4|11 2|-1|0 3|-1|20", Rows(db, "SELECT no_article, qt_liv, pa FROM detmvt ORDER BY no_detmvt"));
				Assert.Equal("1|8 2|8 3|3", Rows(db, "SELECT no_article, stock FROM article WHERE no_magasin = 1 ORDER BY 1"));
				Assert.Equal("3 2", Rows(db, "SELECT qtemaj FROM barrecode WHERE no_barreent = 1 ORDER BY code"));
				// 4 of the 5 ordered are now delivered on the order line.
				Assert.Equal("4", Rows(db, "SELECT qt_liv FROM detcde"));
			}
		}
	
		// A transfer entry between two stores writes the emission (stock leaves the emitting store) and the reception
		// to control; a control entry against it receives what it counts, the rest left to receive; a second MajApi of the caller while
		// the first runs answers nothing.
		[Fact]
		public void Transfer_StockLeaves_ControlReceives_SecondCallWhileRunningAnswersNothing()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			{
				db.Execute("INSERT INTO barreent (libelle, date_modif, no_magasin, no_magasinlien, typeent, coef_pa) VALUES ('Vers la gare', '2026-12-03', 1, 2, 2, 1), ('Contrôle gare', '2026-12-04', 2, NULL, 3, 1);"
					+ "INSERT INTO barrecode (no_barreent, code, qte) VALUES (3, '3000000000011', 2), (3, '3000000000035', 1), (4, '3000000000011', 2)");
				Daemon(db, url =>
				{
					WebServiceTests.Http(url + "MetierBarre.MajApi?NoBarreEnt=3");
					// The transfer writes an emission (type 32, maj 2) from store 1 to 2 and a
					// reception (128) left at maj 1 to control.
					Assert.Equal("1|1|2|32|2 2|2|1|128|1", Rows(db, "SELECT no_mvtmagasin, no_magasin, no_magasinlien, typeent, maj FROM mvtmagasin ORDER BY 1"));
					Assert.Equal("1|3 3|1", Rows(db, "SELECT no_article, stock FROM article WHERE no_magasin = 1 AND no_article IN (1, 3) ORDER BY 1"));

					db.Execute("INSERT INTO barrelien (no_barreent, no_mvtmagasin) VALUES (4, 2)");
					string premiere = null;
					using (NpgsqlConnection verrou = db.Open())
					using (NpgsqlTransaction transaction = verrou.BeginTransaction())
					{
						// The lock holds barreent, so the first call blocks inside MajApi. The 1.5
						// s sleep lets it start before the second call of the same session, which
						// must answer "null".
						new NpgsqlCommand("LOCK TABLE barreent IN ACCESS EXCLUSIVE MODE", verrou, transaction).ExecuteNonQuery();
						System.Threading.Thread appel = new System.Threading.Thread(() => premiere = Appel(url + "MetierBarre.MajApi?NoBarreEnt=4", "caisse1"));
						appel.Start();
						System.Threading.Thread.Sleep(1500);
						Assert.Equal("null", Appel(url + "MetierBarre.MajApi?NoBarreEnt=4", "caisse1"));
						// Commit releases the first call. Join waits for its answer before it is
						// checked.
						transaction.Commit();
						appel.Join();
					}
					Assert.StartsWith("\"" + url + "ULogInfo.Lit?id=", premiere);
					// The control closes reception 2 (maj 2) and leaves the rest to receive in a
					// new reception 3 at maj 1.
					Assert.Equal("1|1|2|32|2 2|2|1|128|2 3|2|1|128|1", Rows(db, "SELECT no_mvtmagasin, no_magasin, no_magasinlien, typeent, maj FROM mvtmagasin ORDER BY 1"));
					Assert.Equal("2 0", Rows(db, "SELECT stock FROM article WHERE no_magasin = 2 ORDER BY no_critmod"));
					// The 3000000000035 line was not counted, so its 1 is what remains to receive.
					Assert.Equal("3|1", Rows(db, "SELECT no_mvtmagasin, qt_mvt FROM mvtdet JOIN mvtlig USING(no_mvtlig) WHERE no_mvtmagasin = 3"));
				});
			}
		}

		const string Central = "UPDATE marque SET tagmeta = 'M-501' WHERE no_marque = 1; INSERT INTO classification (no_classification, libelle, tagmeta) VALUES (7, 'textile', 'C-701');"
			+ "INSERT INTO grille_taille (no_grille_taille, libelle, tagmeta) VALUES (3, 'lettres', 'G-301'); UPDATE libtaille SET tagmeta = 'T-40' || no_libtaille WHERE no_libtaille IN (1, 2);"
			+ "UPDATE collection SET tagmeta = 'K-901'; INSERT INTO saison (libelle) VALUES ('hiver');";

		const string Modeles = "{\"EtatServeur\":{},\"modeles\":[{\"NoModele\":1,\"CodeModele\":\"Veste\",\"LibelleModele\":\"Veste laine\",\"Niveau1\":\"Bleu\",\"NoMarque\":501,\"NoClassification\":701,"
			+ "\"NoGrilleTaille\":301,\"NoCollection\":901,\"Saison\":\"Hiver \",\"TailleEnAchat\":2,\"Tailles\":[{\"NoLibTaille\":401,\"Gencods\":[\"3100000000017\"],\"PCF\":40,\"PVA\":99},{\"NoLibTaille\":402,\"Gencods\":[\"3100000000024\"],\"PCF\":40,\"PVA\":99}]},"
			+ "{\"NoModele\":2,\"CodeModele\":\"Gilet\",\"LibelleModele\":\"Gilet\",\"Niveau1\":\"Rouge\",\"NoMarque\":501,\"NoClassification\":701,\"NoGrilleTaille\":301,\"NoCollection\":901,\"Saison\":\"hiver\","
			+ "\"Tailles\":[{\"NoLibTaille\":401,\"Gencods\":[\"3100000000031\"],\"PCF\":15,\"PVA\":35}]}]}";

		// Two models imported from a JSON list with the central server's state (the stand-in's file): the models,
		// their sizes, gencods and articles for the configured stores; imported again, updated; a model without season, with a size
		// without number (a warning), is imported with its other sizes; no configured store is refused.
		[Fact]
		public void ModelImport_CreatesThenUpdates_NoStoreRefused()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			{
				CentralDaemon(db, url =>
				{
					// "false" here means the import gave no warning. "true" below comes with one.
					Assert.Equal("false", WebServiceTests.Http(url + "Modele.Importation", Modeles));
					// Codes are stored in lower case and the new models start at 101.
					// TailleEnAchat left out for Gilet stays empty.
					Assert.Equal("101|veste|Veste laine|1|7|3|2 102|gilet|Gilet|1|7|3|", Rows(db, "SELECT no_modele, code_modele, libelle, no_marque, no_classification, no_grille_taille, tailleenachat FROM modele WHERE no_modele > 100 ORDER BY 1"));
					// "Hiver " and "hiver" both resolve to season 1.
					Assert.Equal("101|1|1|1 102|1|1|1", Rows(db, "SELECT no_critmod, no_saison, no_collection, (SELECT count(*) FROM niveau1 WHERE no_niveau1 = c.no_niveau1) FROM critmod AS c WHERE no_critmod > 100 ORDER BY 1"));
					// One article per store listed in Magasins (1 and 2) per size, at the file's
					// PVA.
					Assert.Equal("101|1|1|99 101|1|2|99 101|2|1|99 101|2|2|99 102|1|1|35 102|2|1|35", Rows(db, "SELECT no_critmod, no_magasin, no_libtaille, pva FROM article WHERE no_critmod > 100 ORDER BY 1, 2, 3"));
					Assert.Equal("3100000000017|101|1 3100000000024|101|2 3100000000031|102|1", Rows(db, "SELECT code, no_critmod, no_libtaille FROM code JOIN critcode USING(no_code) WHERE no_code > 100 ORDER BY 1"));

					Assert.Equal("false", WebServiceTests.Http(url + "Modele.Importation", Modeles.Replace("Veste laine", "Veste en laine").Replace("\"PVA\":99", "\"PVA\":109")));
					Assert.Equal("101|Veste en laine 102|Gilet", Rows(db, "SELECT no_modele, libelle FROM modele WHERE no_modele > 100 ORDER BY 1"));
					// A second import updates in place: still 2 critmods, and all 4 of the Veste's
					// articles move to 109.
					Assert.Equal("2|4", Rows(db, "SELECT count(DISTINCT no_critmod), count(*) FILTER (WHERE pva = 109) FROM article WHERE no_critmod > 100"));

					Assert.Equal("true", WebServiceTests.Http(url + "Modele.Importation", Modeles.Replace("Gilet", "Bonnet").Replace(",\"Saison\":\"hiver\"", "").Replace("3100000000031", "3100000000048")
						.Replace("\"Tailles\":[{\"NoLibTaille\":401,\"Gencods\":[\"3100000000048\"]", "\"Tailles\":[{\"PCF\":15,\"PVA\":35},{\"NoLibTaille\":401,\"Gencods\":[\"3100000000048\"]")));
					Assert.Equal("bonnet|32768|1", Rows(db, "SELECT code_modele, no_saison, no_collection FROM modele JOIN critmod USING(no_modele) WHERE code_modele = 'bonnet'"));
					Assert.Equal("1|1 2|1", Rows(db, "SELECT no_magasin, no_libtaille FROM article JOIN critmod USING(no_critmod) JOIN modele USING(no_modele) WHERE code_modele = 'bonnet' ORDER BY 1"));

					// The file is read again on each import, so emptying Magasins takes effect
					// without restarting the daemon.
					System.IO.File.WriteAllText(System.IO.Path.Combine(db.Folder, "metacentral.json"), "{\"MetaComportement\":{\"Magasins\":[]}}");
					Assert.Contains("Aucun magasin de paramétré", WebServiceTests.Http(url + "Modele.Importation", Modeles));
				});
			}
		}

		const string Achats = "INSERT INTO article (no_article, no_critmod, no_libtaille, no_magasin) VALUES (60, 2, 3, 2);"
			+ "INSERT INTO entmvt (no_entmvt, no_magasin, flag_type, maj, date_ent) VALUES (60, 2, 11, 2, '2026-11-05'), (61, 2, 11, 2, '2026-11-08');"
			+ "INSERT INTO ligmvt (no_ligmvt, no_entmvt) VALUES (60, 60), (61, 61);"
			+ "INSERT INTO detmvt (no_detmvt, no_ligmvt, no_article, qt_liv, pa, t_flag_type, t_maj) VALUES (60, 60, 60, 10, 10, 11, 2), (61, 61, 60, 10, 16, 11, 2);"
			+ "INSERT INTO entvte (no_entvte, no_magasin, date_vte) VALUES (60, 2, '2026-11-10'); INSERT INTO ligvte (no_ligvte, no_entvte) VALUES (60, 60); INSERT INTO detvte (no_detvte, no_ligvte, no_article, qt_vte) VALUES (60, 60, 60, 5);";

		// After receptions of 10 at 10 and 10 at 16 and a sale of 5, Calcul writes the weighted average 13 on the sale line and article.pamp.
		[Fact]
		public void TemporalPurchasePrice_WeightedAverageOnSaleAndArticle()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			{
				db.Execute(Achats);
				Daemon(db, url =>
				{
					WebServiceTests.Http(url + "MetierPATemporel.Calcul", "{\"ParametrePATemporel\":{},\"noArticles\":[60]}");
					// (10 × 10 + 10 × 16) / 20 = 13.
					Assert.Equal("13|13", Rows(db, "SELECT d.pamp, a.pamp FROM detvte AS d JOIN article AS a USING(no_article)"));
				});
			}
		}

		// A sale before any reception waits (deferred negative line) and takes the average once the first reception comes:
		// 10 at 10 then 5 sold earlier at 10; 10 at 16 gives (50 + 160) / 15 = 14 for the later sale and the article.
		[Fact]
		public void TemporalPurchasePrice_DeferredNegativeLineTakesTheNextReceptionsAverage()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				db.Execute(Achats + "INSERT INTO entvte (no_entvte, no_magasin, date_vte) VALUES (59, 2, '2026-11-01'); INSERT INTO ligvte (no_ligvte, no_entvte) VALUES (59, 59); INSERT INTO detvte (no_detvte, no_ligvte, no_article, qt_vte) VALUES (59, 59, 60, 5);");
				// The calculation runs in this process on the test's connection rather than
				// through the daemon.
				norteRo.Utilitaire.MetierPATemporel.Calcul(new ContexteReplicateur(null, connection), new ralrifen_Systeme.Parametre.ParametrePATemporel(), null, new List<long> { 60 });
				Assert.Equal("59|10 60|14", Rows(db, "SELECT no_detvte, pamp FROM detvte ORDER BY 1"));
				Assert.Equal("14", Rows(db, "SELECT pamp FROM article WHERE no_article = 60"));
			}
		}

		// With OptionsRRTParDepot, a transfer to a store of another company goes through the emitter's depot: emitter to depot
		// (to control there), depot to receiver (received at once, the depot's stock waiting for its control).
		[Fact]
		public void Transfer_ToAnotherCompany_RoutedThroughTheDepot()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				// Store 1 (company 1) has depot 3. Store 2 belongs to company 2, so the transfer
				// goes through depot 3.
				db.Execute("INSERT INTO parametre (nom, valeur) VALUES ('OptionsRRTParDepot', 'true'), ('WebServiceURI', 'http://127.0.0.1:1');"
					+ "INSERT INTO magasin (no_magasin, code_magasin, nom, no_societe) VALUES (3, 3, 'Dépôt', 1); UPDATE magasin SET no_societe = 1, code_depot = 3 WHERE no_magasin = 1; UPDATE magasin SET no_societe = 2, code_depot = 2 WHERE no_magasin = 2;"
					+ "INSERT INTO barreent (libelle, date_modif, no_magasin, no_magasinlien, typeent, coef_pa) VALUES ('Vers la filiale', '2026-12-03', 1, 2, 2, 1); INSERT INTO barrecode (no_barreent, code, qte) VALUES (3, '3000000000011', 2)");
				MetierBarre.MajApi(new ContexteReplicateur(null, connection), new RepDaemon.WebService2.SessionWeb(), 3);
				// Newest entry first. Depot to store 2 is emitted and received at once (maj 2).
				// Store 1 to the depot is emitted, and its reception at the depot waits at maj 1.
				Assert.Equal("1|3|32|2 3|1|128|1 3|2|32|2 2|3|128|2", Rows(db, "SELECT no_magasin, no_magasinlien, typeent, maj FROM mvtmagasin ORDER BY no_mvtent DESC, no_mvtmagasin"));
				// The depot shows -2: its emission has gone out while its own reception still
				// waits for control.
				Assert.Equal("1|3 2|2 3|-2", Rows(db, "SELECT no_magasin, stock FROM article WHERE no_critmod = 1 AND no_libtaille = 1 ORDER BY 1"));
			}
		}

		// Moving an applied inventory entry to another store takes its counts back from the first store's inventory and gives them to the second.
		[Fact]
		public void InventoryEntry_StoreChanged_CountsMoveToTheNewStore()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				// Inventory 1 also covers store 2, which gives a second invmagasin for the counts
				// to move to.
				db.Execute(Inventaire + "INSERT INTO invmagasin (no_invent, no_magasin) VALUES (1, 2); INSERT INTO parametre (nom, valeur) VALUES ('WebServiceURI', 'http://127.0.0.1:1')");
				ContexteReplicateur ctx = new ContexteReplicateur(null, connection);
				MetierBarre.MajApi(ctx, new RepDaemon.WebService2.SessionWeb(), 2);
				MetierBarre barre = MetierBarre.LoadFromBarreEnt(ctx, 2);
				barre.NoMagasin = 2;
				barre.Sauvegarde(ctx);
				// Store 1's counts fall to 0. Store 2 gets them, on article 101 for the size it
				// had no article of.
				Assert.Equal("1|1|0 1|2|0 2|4|3 2|101|2", Rows(db, "SELECT i.no_invmagasin, i.no_article, i.qsi FROM invnewarticle AS i ORDER BY 1, 2"));
				Assert.Equal("1|2|2", Rows(db, "SELECT no_critmod, no_magasin, no_libtaille FROM article WHERE no_article = 101"));
			}
		}

		// A reception leaves to apply (qtemaj 0) a code whose model has no brand, and receives a size that the store has no article of
		// on an article made for it.
		[Fact]
		public void Reception_CodeWithoutBrandLeftToApply_SizeWithoutArticleReceived()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				// Model 3 has no brand. Entry 3 receives at store 2 a size for which that store
				// has no article.
				db.Execute("INSERT INTO parametre (nom, valeur) VALUES ('WebServiceURI', 'http://127.0.0.1:1'); INSERT INTO modele (no_modele, code_modele) VALUES (3, 'ceinture');"
					+ "INSERT INTO critmod (no_critmod, no_modele) VALUES (3, 3); INSERT INTO code (no_code, code, type) VALUES (5, '3000000000042', 1); INSERT INTO critcode (no_critcode, no_code, no_critmod, no_libtaille) VALUES (5, 5, 3, 3);"
					+ "INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille) VALUES (5, 3, 1, 3); INSERT INTO barreent (libelle, date_modif, no_magasin, typeent, coef_pa) VALUES ('Réception gare', '2026-12-05', 2, 1, 1);"
					+ "INSERT INTO barrecode (no_barreent, code, qte) VALUES (1, '3000000000042', 2), (3, '3000000000028', 2)");
				ContexteReplicateur ctx = new ContexteReplicateur(null, connection);
				MetierBarre.MajApi(ctx, new RepDaemon.WebService2.SessionWeb(), 1);
				MetierBarre.MajApi(ctx, new RepDaemon.WebService2.SessionWeb(), 3);
				// The code of the model without a brand stays at qtemaj 0. The other code is
				// applied in full.
				Assert.Equal("3000000000028|2 3000000000042|0", Rows(db, "SELECT code, qtemaj FROM barrecode ORDER BY 1"));
				// The article made for store 2, size 2, now holds the 2 received.
				Assert.Equal("1|2|2", Rows(db, "SELECT no_critmod, no_libtaille, stock FROM article WHERE no_magasin = 2 AND no_libtaille = 2"));
			}
		}

		// A model without code whose gencods are those of a model updates that model, whose code stays.
		[Fact]
		public void ModelImport_WithoutCode_UpdatesTheModelOfItsGencods()
		{
			using (TestDatabase db = new TestDatabase("stock.sql"))
			{
				CentralDaemon(db, url =>
				{
					Assert.Equal("false", WebServiceTests.Http(url + "Modele.Importation", Modeles));
					// With its code removed, the Veste is found by its gencods and keeps "veste"
					// as its code.
					Assert.Equal("false", WebServiceTests.Http(url + "Modele.Importation", Modeles.Replace("\"CodeModele\":\"Veste\",", "").Replace("Veste laine", "Veste en laine")));
					Assert.Equal("101|veste|Veste en laine 102|gilet|Gilet", Rows(db, "SELECT no_modele, code_modele, libelle FROM modele WHERE no_modele > 100 ORDER BY 1"));
				});
			}
		}
	}
}
