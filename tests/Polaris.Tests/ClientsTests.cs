/*
 * Tests customer import and the ORM under it on a seeded PostgreSQL database. Each test opens its
 * own connection and builds a ContexteMetier on it. It drives MetierClient through Import, the
 * setters or the replicator, then checks the stored rows with raw SQL through
 * TestDatabase.Execute. Variants of the shared JSON are made with string Replace. Calls within a
 * test build on rows that earlier calls wrote, so their order matters.
 */
using System;
using System.IO;
using System.Linq;
using LoadResources;
using Newtonsoft.Json;
using Npgsql;
using RepCommon.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using torbeZo;
using Xunit;

namespace Polaris.Tests
{
	// 007_ClientsLIB: customers made from JSON as examples/ClientsLIB does, on the rows of Data/clients.sql; the ORM's rules under them.
	public class ClientsTests
	{
		/// <summary>
		/// Read once, when the class is first used. Later tests find their variants by literal
		/// Replace on this text. The mobile number, the "CRM-1042" key, the quoted "fr" and
		/// "CodeMagasin": 1 must appear in it exactly, or those Replace calls return the text
		/// unchanged.
		/// </summary>
		static readonly string Json = File.ReadAllText(Path.Combine(TestDatabase.Root, "examples/ClientsLIB/client.json"));
		/// <summary>
		/// One configuration for every import and Load. With ImportClients and ModifyClients set,
		/// the tests expect a new external key to create a customer and a known key to update that
		/// customer.
		/// </summary>
		static readonly MetierClient.FreepryConfig Cfg = new MetierClient.FreepryConfig { Prefix = "crm", ImportClients = true, ModifyClients = true };

		/// <summary>
		/// Deserializes the JSON into the updatable DTO with Json.NET, then asks
		/// GetOrCreateMetierClient for the matching customer under Cfg. The tests read the member
		/// number from the MetierClient it returns.
		/// </summary>
		static MetierClient Import(ContexteMetier ctx, string json)
		{
			return JsonConvert.DeserializeObject<MetierClient.FreepryClientUpdateable>(json).GetOrCreateMetierClient(ctx, Cfg);
		}

		[Fact]
		public void Client_FromJson_CreatedWithTheDefaults_UpdatedByTheSameJson_ReadBack()
		{
			using (TestDatabase db = new TestDatabase("clients.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				// Value unwraps the nullable member number, which a saved customer is expected to
				// have.
				long no = Import(ctx, Json).GetMembreNoMembre().Value;
				// One row from the join of member, family, address and card: the family's store,
				// the card type, the country and the total member count. The assert therefore also
				// proves that one of each child row was created and that exactly one member
				// exists.
				Assert.Equal("16384|1|1|1", db.Execute("SELECT f.no_magasin || '|' || c.no_typecarte || '|' || a.no_pays || '|' || (SELECT count(*) FROM membre) FROM membre m JOIN familleclient f USING(no_familleclient) JOIN adresses a USING(no_adresses) JOIN carte c ON c.no_membre = m.no_membre"));

				// Same external key but another phone format. The import must resolve to the
				// existing member rather than add one.
				Assert.Equal(no, Import(ctx, Json.Replace("+33 6 12 34 56 78", "06.99.88.77.66")).GetMembreNoMembre());
				// Reads the customer back through the DTO side, apart from the MetierClient
				// instances that wrote it.
				MetierClient.FreepryClient lu = MetierClient.FreepryClient.Load(ctx, Cfg, no);
				Assert.Equal(1L, db.Execute("SELECT count(*) FROM membre"));
				// The mobile from the second import is stored as digits only. The fixed phone from
				// the first import survived the update.
				Assert.Equal("0699887766|0320123456", lu.Mobile.Numero + "|" + lu.Telephone.Numero);
				// Birthday read back as nullable day, month and year; an event the JSON does not
				// give stays null.
				Assert.Equal(new int?[] { 14, 7, 1985 }, new[] { lu.Evenements.anniversaire.Jour, lu.Evenements.anniversaire.Mois, lu.Evenements.anniversaire.Annee });
				Assert.Null(lu.Evenements.event1);
				// The external key list holds the single key from the JSON.
				Assert.Equal(new[] { "CRM-1042" }, lu.RefsExt);
				// The JSON's country "fr" comes back as the three-letter code "fra", and the shop
				// code as 1.
				Assert.Equal("Martin|Lille|fra|1", lu.Nom + "|" + lu.Adresse.Ville + "|" + lu.Adresse.CodePays + "|" + lu.CodeMagasin);
			}
		}

		[Fact]
		public void Clients_SharingAnExternalKey_AreMerged()
		{
			using (TestDatabase db = new TestDatabase("clients.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				// The first customer, created from the full JSON, is the one expected to survive
				// the merge.
				long garde = Import(ctx, Json).GetMembreNoMembre().Value;
				// A second customer with its own key SHOP-7, subscribed to list 2, gets a distinct
				// member number.
				long autre = Import(ctx, "{\"Nom\": \"Dupont\", \"RefsExt\": [\"SHOP-7\"], \"AjouterAListeDiffusions\": [2]}").GetMembreNoMembre().Value;
				Assert.NotEqual(garde, autre);

				// An import listing both keys is resolved to the first customer, which keeps its
				// number. The second customer's key is then expected among its references.
				Assert.Equal(garde, Import(ctx, Json.Replace("\"CRM-1042\"", "\"CRM-1042\", \"SHOP-7\"")).GetMembreNoMembre());
				Assert.Equal(new[] { "CRM-1042", "SHOP-7" }, MetierClient.FreepryClient.Load(ctx, Cfg, garde).RefsExt);
				// The merged customer is not deleted. Ordered by member number, the kept one has
				// quarantaine 0 and the other 1.
				Assert.Equal("0|1", db.Execute($"SELECT string_agg(quarantaine::text, '|' ORDER BY no_membre) FROM membre"));
				// The cache, card and mailing-list rows of both customers must now all reference
				// the kept member. DISTINCT reduces each table to that single number.
				Assert.Equal($"{garde}|{garde}|{garde}", db.Execute("SELECT string_agg(DISTINCT no_membre::text, '|') FROM cachemembre") + "|"
					+ db.Execute("SELECT string_agg(DISTINCT no_membre::text, '|') FROM carte") + "|" + db.Execute("SELECT string_agg(DISTINCT no_membre::text, '|') FROM listediffusionmembre"));
			}
		}

		[Fact]
		public void UnknownCountryOrShop_GivesItsMessage_AndWritesNothing()
		{
			using (TestDatabase db = new TestDatabase("clients.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				// A country code the database lacks raises LException with this exact text.
				// Assert.Throws also requires that exact exception type.
				Assert.Equal("Pays xx inconnu", Assert.Throws<LException>(() => Import(ctx, Json.Replace("\"fr\"", "\"xx\""))).Message);
				// A shop code the database lacks is refused the same way, with its own message.
				Assert.Equal("Code magasin 9 inconnu", Assert.Throws<LException>(() => Import(ctx, Json.Replace("\"CodeMagasin\": 1", "\"CodeMagasin\": 9"))).Message);
				// The sum of three counts is 0, so neither refused import left a member, address
				// or cache row behind.
				Assert.Equal(0L, db.Execute("SELECT (SELECT count(*) FROM membre) + (SELECT count(*) FROM adresses) + (SELECT count(*) FROM cachemembre)"));
			}
		}

		[Fact]
		public void LoyaltyCard_Dto_AndAddPoints_AddedToTheDatabaseValue_FloatingPointsValidTheirMonths()
		{
			using (TestDatabase db = new TestDatabase("clients.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				long no = Import(ctx, Json).GetMembreNoMembre().Value;
				// Execute returns the key boxed, hence the cast to long.
				long noCarte = (long)db.Execute("SELECT no_carte FROM carte WHERE no_membre = " + no);
				// Two codes and known counters for the card, written before MetierCarteClient
				// loads it.
				db.Execute($"INSERT INTO codecarte (no_carte, code) VALUES ({noCarte}, '2900000000029'), ({noCarte}, '2900000000012');"
					+ $"UPDATE carte SET date_validite = '2027-06-30', date_passage = '2026-12-01', n_point = 40, vente = 120.50, n_article = 3, n_passage = 2 WHERE no_carte = {noCarte}");
				MetierCarteClient carte = MetierCarteClient.LoadFromCarte(ctx, noCarte);

				// Changes the points behind the loaded object: the database goes from 40 to 50
				// while the object keeps what it loaded.
				db.Execute("UPDATE carte SET n_point = n_point + 10");
				// An undated addition goes onto the database value, 50 + 5 = 55. The two dated
				// ones, 13 and 2 months old, are expected to be kept apart as floating points, so
				// n_point stays at 55.
				new MetierClient.FreepryCarteFideliteModification { NbPoints = 5 }.Update(ctx, carte);
				new MetierClient.FreepryCarteFideliteModification { NbPoints = 7, DatePoints = DateTime.Today.AddMonths(-13) }.Update(ctx, carte);
				new MetierClient.FreepryCarteFideliteModification { NbPoints = 3, DatePoints = DateTime.Today.AddMonths(-2) }.Update(ctx, carte);
				// 55 = 40 seeded + 10 direct update + 5 undated. A sum over the object's loaded
				// value would not give it.
				Assert.Equal(55, db.Execute("SELECT n_point FROM carte"));

				// CreateFrom copies the card's state into the DTO that the JSON side sends out.
				MetierClient.FreepryCarteFidelite dto = MetierClient.FreepryCarteFidelite.CreateFrom(carte);
				Assert.Equal("2900000000012|2027-06-30|58|120.50|3|2|2026-12-01", string.Join("|", dto.CodeCarte, dto.DateValide?.ToString("yyyy-MM-dd"), dto.NbPoints,
					dto.MontantVentes.ToString(System.Globalization.CultureInfo.InvariantCulture), dto.NbArticles, dto.NbPassages, dto.DatePassage?.ToString("yyyy-MM-dd")));
				// Worked numbers: the DTO's 58 is 55 + 3, because the 13-month-old 7 has lapsed.
				// Seen from a day before twelve months ago, 62 = 55 + 7: the 3 points did not
				// exist yet and the 7 were still valid.
				Assert.Equal(62, carte.GetMetaCartePointFlottantRestant(DateTime.Today.AddMonths(-12).AddDays(-1)));
			}
		}

		[Fact]
		public void Client_ChildRows_AddedAndDeleted_WithTheirParentsKey()
		{
			using (TestDatabase db = new TestDatabase("clients.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				// Created in memory; nothing is written until Sauvegarde.
				MetierClient client = MetierClient.CreateClient(ctx);
				client.SetMembreNom("Durand");
				client.AddListDiffusion(1);
				client.AddListDiffusion(2);
				// Adding list 2 again must not give a second membership row, as the next assert
				// shows.
				client.AddListDiffusion(2);
				client.Sauvegarde(ctx);
				long no = client.GetMembreNoMembre().Value;
				// ORDER BY 1 sorts on the concatenated text. Each row carries the member number
				// that the save gave to the parent.
				Assert.Equal($"1:{no},2:{no}", db.Execute("SELECT string_agg(no_listediffusion || ':' || no_membre, ',' ORDER BY 1) FROM listediffusionmembre"));

				MetierClient lu = MetierClient.LoadFromClient(ctx, no);
				lu.RemoveListDiffustion(1);
				lu.AddListDiffusion(3);
				lu.SetAdressesVille("Roubaix");
				// On the reloaded client the removed list's row is deleted and the new one
				// inserted with the parent's key. The town change updates the existing address.
				lu.Sauvegarde(ctx, true);
				Assert.Equal($"2:{no},3:{no}", db.Execute("SELECT string_agg(no_listediffusion || ':' || no_membre, ',' ORDER BY 1) FROM listediffusionmembre"));
				// The counts prove the update added no second address or family row.
				Assert.Equal("Roubaix|1|1", db.Execute("SELECT ville || '|' || (SELECT count(*) FROM adresses) || '|' || (SELECT count(*) FROM familleclient) FROM adresses"));
			}
		}

		[Fact]
		public void Replicator_MagicKeyOfARowWrittenBefore_UpsertAddsIncrements()
		{
			using (TestDatabase db = new TestDatabase("clients.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				// A card, then twice 4 points dated 2026-12-01 on it, by its key that the card's insert gives
				MagicField carte = null;
				// Returns a fresh batch on each call, so the rolled-back send and the real one use
				// separate MagicField instances.
				Func<Instructions> lot = () =>
				{
					carte = new MagicField("no_carte", "");
					Instructions instructions = new Instructions { new InstructionInsert("carte", new Field[] { carte, new Field("no_typecarte", 1) }) };
					for (int i = 0; i < 2; i++)
						instructions.Add(new InstInsertToUpdateMagic("pointcarte", new Fields { carte, new Field("date_points", new DateTime(2026, 12, 1)), new UField("n_point", 4, "+") }));
					return instructions;
				};
				// Sent inside a transaction that is then rolled back: no part of the batch may
				// persist, not even the card insert.
				ctx.Transaction(true);
				ctx.SendToReplicateur(lot(), RepPriorities.Normal, JobTypes.Procedure);
				ctx.RollBack();
				Assert.Equal(0L, db.Execute("SELECT count(*) FROM carte"));

				// Sent with no open transaction, the batch commits. The card's generated key ends
				// up in carte.Valeur, and the window count confirms a single pointcarte row.
				ctx.SendToReplicateur(lot(), RepPriorities.Normal, JobTypes.Procedure);
				Assert.Equal($"{carte.Valeur}|8|1", db.Execute("SELECT no_carte || '|' || n_point || '|' || count(*) OVER () FROM pointcarte"));
			}
		}

		[Fact]
		public void Client_UpdatedWithoutAddress_KeepsItsAddress()
		{
			using (TestDatabase db = new TestDatabase("clients.sql"))
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				long no = Import(ctx, Json).GetMembreNoMembre().Value;
				// A partial JSON with just the key and a new mobile still resolves to the same
				// member.
				Assert.Equal(no, Import(ctx, "{\"RefsExt\": [\"CRM-1042\"], \"Mobile\": {\"Numero\": \"06 11 22 33 44\"}}").GetMembreNoMembre());
				// The address from the first import is intact and only tel1 changed, to the digits
				// of the new mobile. concat_ws skips NULLs, so a cleared column would shift the
				// fields and fail the comparison.
				Assert.Equal("12 rue Nationale|59000|Lille|1|0611223344", db.Execute("SELECT concat_ws('|', a.adresse1, a.code_postal, a.ville, a.no_pays, m.tel1) FROM membre m JOIN familleclient USING(no_familleclient) JOIN adresses a USING(no_adresses)"));
			}
		}
	}
}
