/*
 * Exercises the business objects behind the record windows on a fresh test database: loading a
 * record by its key, the checks that report errors through a callback or an out list of codes, and
 * Sauvegarde writing through a ContexteMetier built on an open connection. Each test sets up rows
 * with SQL, works on the object, then reads the tables back. The expected values pin down
 * trimming, reloading after a save and the logging of a changed cheque payee. A last test checks
 * that a client made a copy leaves the original's mailing-list rows alone.
 */
using System;
using System.Collections.Generic;
using norteRo.Metier.BaseSetup;
using Npgsql;
using RepGestionBase;
using RepMetier;
using Xunit;

namespace Polaris.Tests
{
	// The business objects (RepMetier.CMetier) of 001's record windows: load by key, checks, save through the replicator.
	public class MetierTests
	{
		/// <summary>
		/// Gathers every error the check passes to its callback, in the order given.
		/// </summary>
		static List<CMetier.CheckError> Errors(CMetier metier, ContexteMetier ctx)
		{
			List<CMetier.CheckError> errors = new List<CMetier.CheckError>();
			metier.CheckData(ctx, delegate (object sender, CMetier.CheckDataEventArgs e) { errors.Add(e.Erreur); });
			return errors;
		}

		[Fact]
		public void Collection_CreatedThenLoadedByKeyAndChanged_WritesOnlyWhatChanged()
		{
			using (TestDatabase db = new TestDatabase())
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierCollection creee = new MetierCollection(null);
				// The label is expected to be stored trimmed, as the lookup by 'Été 2027' shows.
				creee.SetCollectionLibelle(" Été 2027 ");
				creee.SetCollectionDateDebut(new DateTime(2027, 3, 1));
				creee.Sauvegarde(ctx);
				long no = (long)db.Execute("SELECT no_collection FROM collection WHERE libelle = 'Été 2027' AND date_debut = '2027-03-01'");

				MetierCollection lue = MetierCollection.LoadFromCollection(ctx, no.ToString(), null);
				Assert.Equal("Été 2027", lue.GetCollectionLibelle());
				Assert.Equal(new DateTime(2027, 3, 1), lue.GetCollectionDateDebut());
				// Changes the date behind the loaded object's back. The save that follows is
				// expected to write only the label, and the object to then hold the database's new
				// date.
				db.Execute("UPDATE collection SET date_debut = '2027-04-01'");
				lue.SetCollectionLibelle("Printemps 2027");
				lue.Sauvegarde(ctx, true);
				// The count subquery shows the save updated the row instead of adding one.
				Assert.Equal("Printemps 2027|2027-04-01|1", db.Execute("SELECT string_agg(libelle || '|' || date_debut || '|' || (SELECT COUNT(*) FROM collection), ',') FROM collection"));
				Assert.Equal(new DateTime(2027, 4, 1), lue.GetCollectionDateDebut());

				// Saved again, the new object is the row it wrote, not a second one.
				creee.SetCollectionLibelle("Hiver 2027");
				creee.Sauvegarde(ctx);
				Assert.Equal("Hiver 2027|1", db.Execute("SELECT libelle || '|' || COUNT(*) OVER () FROM collection"));
			}
		}

		[Fact]
		public void Collection_Check_EmptyLabelOrLabelOfAnotherCollection()
		{
			using (TestDatabase db = new TestDatabase())
			using (NpgsqlConnection connection = db.Open())
			{
				db.Execute("INSERT INTO collection (no_collection, libelle) VALUES (10, 'Été 2026'), (11, 'Hiver 2026')");
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierCollection collection = MetierCollection.LoadFromCollection(ctx, "10", null);
				Assert.Empty(Errors(collection, ctx));
				collection.SetCollectionLibelle("Hiver 2026");
				// The enum code is cast to CheckError to compare with what the callback received;
				// only the duplicate-label error is expected.
				Assert.Equal((CMetier.CheckError)EnumCheckError.CHECK_ERROR_CODE_ALREADYEXIST, Assert.Single(Errors(collection, ctx)));
				collection.SetCollectionLibelle("  ");
				List<int> errors;
				// The out overload returns false and lists the codes as ints; a blank label gives
				// the single generic code.
				Assert.False(collection.CheckData(ctx, out errors));
				Assert.Equal(new[] { (int)EnumCheckError.CHECK_ERROR_CODE }, errors);
			}
		}

		[Fact]
		public void Societe_Check_EachErrorReachesTheWindowsHandler()
		{
			using (TestDatabase db = new TestDatabase())
			using (NpgsqlConnection connection = db.Open())
			{
				db.Execute("INSERT INTO pays (no_pays, pays) VALUES (1, 'France')");
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierSociete societe = new MetierSociete();
				societe.SetSocietesNom(" ");
				// Country 2 is missing from pays, where only 1 was inserted, so it is expected to
				// fail the check.
				societe.SetSocietesNoPays(2);
				societe.SetSocietesSiret("123 456 789 00012");
				societe.RCS = "Lille B 123 456 789";
				societe.CapitalSocial = "10 000 €";
				List<MetierSociete.SOC_EToCheckData> errors = new List<MetierSociete.SOC_EToCheckData>();
				Assert.False(societe.CheckData(ctx, (sender, e) => errors.Add(e.Erreur)));
				// Expected errors in order: blank name, unknown country, a SIRET too long with its
				// spaces, and a missing fiscal date, legal form and registry town.
				Assert.Equal("NomInvalide NoPaysInvalide SiretTropLong DateExerciceInvalide FormeJuridiqueInvalid VilleDuGreffeInvalid", string.Join(" ", errors));

				societe.SetSocietesNom("Polaris SA");
				societe.SetSocietesNoPays(1);
				societe.SetSocietesSiret("12345678900012");
				societe.SetSocietesDateExercice(new DateTime(2026, 12, 31));
				societe.FormeJuridique = "SA";
				societe.VilleDuGreffe = "Lille";
				List<int> none;
				// With every field valid the out overload is expected to return true.
				Assert.True(societe.CheckData(ctx, out none));
			}
		}

		[Fact]
		public void Societe_SavedAndReloaded_ChangeOfOrdreChequeIsLogged()
		{
			using (TestDatabase db = new TestDatabase())
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				MetierSociete creee = new MetierSociete();
				creee.SetSocietesNom("Polaris SA");
				creee.SetSocietesOrdreCheque("Polaris");
				creee.SetSocieteLibFacturation("Payable à 30 jours\r\nPas d'escompte");
				creee.SetSocietesDateExercice(new DateTime(2026, 12, 31));
				creee.Sauvegarde(ctx);
				long no = (long)db.Execute("SELECT no_societe FROM societe");

				List<string> logs = new List<string>();
				MetierSociete lue = MetierSociete.LoadFromSocietes(ctx, no.ToString());
				lue.EvLogChangementOrdre += (sender, e) => logs.Add(e.UMsgLogOrdre);
				// The text was saved with \r\n; splitting the reloaded value on \n giving clean
				// lines shows it comes back without \r.
				Assert.Equal(new[] { "Payable à 30 jours", "Pas d'escompte" }, lue.GetSocieteLibFacturation().Split('\n'));
				Assert.Equal(new DateTime(2026, 12, 31), lue.GetSocietesDateExercice());
				lue.SetSocietesVille("Lille");
				lue.Sauvegarde(ctx);
				// Changing only the town is expected to raise no log; only a cheque payee change
				// does.
				Assert.Empty(logs);
				lue.SetSocietesOrdreCheque("Polaris SA");
				lue.Sauvegarde(ctx);
				Assert.Equal("Ordre des chèques de la société Polaris SA : «Polaris» remplacé par «Polaris SA»", Assert.Single(logs));
				Assert.Equal("Lille|Polaris SA", db.Execute("SELECT ville || '|' || ordrecheque FROM societe"));
			}
		}

		// A client turned into a copy leaves the original's lines alone, the one removed from the copy included.
		[Fact]
		public void Client_Copy_WithALineRemoved_KeepsTheOriginalsLines()
		{
			using (TestDatabase db = new TestDatabase())
			using (NpgsqlConnection connection = db.Open())
			{
				// One member of one client family is subscribed to lists 1 and 2.
				db.Execute("INSERT INTO adresses (no_adresses) VALUES (100); INSERT INTO familleclient (no_familleclient, no_adresses) VALUES (100, 100);"
					+ "INSERT INTO membre (no_membre, no_familleclient, nom) VALUES (100, 100, 'Dupont'); INSERT INTO listediffusion (no_listediffusion, libelle) VALUES (1, 'Lettre'), (2, 'Promo');"
					+ "INSERT INTO listediffusionmembre (no_listediffusion, no_membre) VALUES (1, 100), (2, 100)");
				ContexteMetier ctx = new ContexteMetier(connection);
				torbeZo.MetierClient client = torbeZo.MetierClient.LoadFromClient(ctx, 100);
				// The list is removed before the client becomes a copy, so the removal applies to
				// the copy.
				client.RemoveListDiffustion(1);
				client.DevientCopie();
				client.Sauvegarde(ctx);
				// The original member's rows for lists 1 and 2 are expected to stay, with one
				// added row for the copy's member, numbered 1, on list 2 only.
				Assert.Equal("100:1,100:2,1:2", db.Execute("SELECT string_agg(no_membre || ':' || no_listediffusion, ',' ORDER BY no_listediffusionmembre) FROM listediffusionmembre"));
			}
		}
	}
}
