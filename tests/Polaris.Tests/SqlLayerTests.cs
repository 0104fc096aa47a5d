/*
 * Checks the SQL layer on a throwaway database. UserFilterComponent turns XML criteria into a
 * WHERE clause written with the aliases of the FROM clause it is given. SQLDirectReader runs a
 * query on the context's pool, and Replicateur.Applique writes a tree of instructions. Each test
 * wraps one connection of its own TestDatabase in a ContexteMetier, and both are disposed when the
 * using block ends.
 */
using System;
using System.Collections.Generic;
using Filters;
using Npgsql;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using Xunit;

namespace Polaris.Tests
{
	// The SQL layer under the parts: the reader on the context's pool, the XML filter turned into SQL, the replicator's transaction.
	public class SqlLayerTests
	{
		/// <summary>
		/// The filter writes its terms with the aliases e, l and a. Magasin has no alias here, and
		/// its key comes out as e.no_magasin.
		/// </summary>
		const string Ventes = "FROM detvte AS d LEFT JOIN ligvte AS l ON (l.no_ligvte = d.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) LEFT JOIN article AS a ON (a.no_article = d.no_article)";

		[Fact]
		public void Filter_ReachesATableByItsAliasOrByItsKey_DropsWhatTheQueryCannotExtract()
		{
			using (TestDatabase db = new TestDatabase())
			using (NpgsqlConnection connection = db.Open())
			{
				ContexteMetier ctx = new ContexteMetier(connection);
				// This constructor filter stays the first term of SQLFilter once FilterQuery has
				// bound the FROM clause, even after XMLFilter is replaced twice.
				UserFilterComponent filter = new UserFilterComponent(ctx.Pool, ctx.UserParams, "<Filtre><Critere Table=\"magasin\" Champ=\"no_magasin\"><Valeur>1</Valeur><Valeur>2</Valeur></Critere></Filtre>");
				filter.FilterQuery(Ventes);
				filter.AddImpossibleExtraction(new string[] { "Date.Vte" });
				filter.XMLFilter = "<Filtre Quarantaine=\"OnlyNormal\">"
					+ "<Critere Extraction=\"Date.Vte\" Table=\"entvte\" Champ=\"date_vte\" Operateur=\"&gt;=\"><Valeur>2024-01-01</Valeur></Critere>"
					+ "<Critere Table=\"modele\" Champ=\"libelle\" Operateur=\"LIKE\"><Valeur>x%</Valeur></Critere>"
					+ "<Critere Table=\"article\" Champ=\"code barre\"><Valeur>1</Valeur></Critere>"
					+ "<Critere Table=\"ligvte\" Champ=\"n_debit\" Operateur=\"&lt;&gt;\"><Valeur>3</Valeur><Valeur>O'Neil</Valeur></Critere>"
					+ "</Filtre>";

				// Only the n_debit criterion adds a term: the Date.Vte one is excluded, modele has
				// no alias in Ventes, and code barre yields nothing. The <> operator with two
				// values becomes NOT IN, and the apostrophe in a value is doubled.
				Assert.Equal("e.no_magasin IN ('1', '2') AND l.n_debit NOT IN ('3', 'O''Neil')", filter.SQLFilter);
				Assert.Equal(Filters.Extractor.Filters.QuarantineState.OnlyNormal, filter.RAWFilter.QuarantineMethod);

				filter.XMLFilter = "<Filtre><Critere Table=\"article\" Champ=\"no_article\" Operateur=\"&gt;\"><Valeur>5</Valeur></Critere></Filtre>";
				List<string> rows = new List<string>();
				// The sale tables hold no rows, so the count comes back as the single string 0 in
				// the list passed through the parameter array.
				SQLDirectReader reader = new SQLDirectReader(ctx.Pool, "SELECT count(*) " + Ventes + " WHERE " + filter.SQLFilter);
				reader.DatasTraitment += SQLDirectReader.ReadScalarListStringDataTraitment;
				reader.Execute(ctx.ProgressTraitment, new object[] { rows });
				Assert.Equal(new[] { "0" }, rows);
				Assert.Equal("e.no_magasin IN ('1', '2') AND a.no_article > '5'", filter.SQLFilter);

				filter.XMLFilter = "<Filtre><Critere Table=\"article\" Champ=\"no_article\" Operateur=\"; DROP\"><Valeur>5</Valeur></Critere></Filtre>";
				// An operator outside the accepted set makes reading SQLFilter throw rather than
				// put its text into the query.
				Assert.Throws<NotSupportedException>(() => filter.SQLFilter);
			}
		}

		[Fact]
		public void Replicator_WritesAllOrNothing()
		{
			using (TestDatabase db = new TestDatabase())
			using (NpgsqlConnection connection = db.Open())
			{
				db.Execute("CREATE TABLE mere (no_mere bigserial PRIMARY KEY, libelle text, quarantaine integer NOT NULL DEFAULT 0); CREATE TABLE fille (no_fille bigserial PRIMARY KEY, no_mere bigint, valeur integer)");
				Instruction mere = new InstructionInsert("mere", new[] { new Field("libelle", "a") });
				// The empty no_mere of the child insert comes out as the parent's new key, 1, as
				// the next assertion reads.
				mere.Instructions.Add(new InstructionInsert("fille", new[] { new Field("no_mere", ""), new Field("valeur", 7) }));
				Replicateur.Applique(connection, new Instructions { mere });
				Assert.Equal("1|7", db.Execute("SELECT string_agg(no_mere || '|' || valeur, ',') FROM fille"));

				Instructions echec = new Instructions { new InstructionUpdate("mere", new[] { new Field("libelle", "%nil%") }, "1"), new InstructionDelete("inconnue", "1") };
				// The delete on a missing table fails, and libelle still reads a afterwards, so
				// the update before it was not kept either.
				Assert.ThrowsAny<Exception>(() => Replicateur.Applique(connection, echec));
				Assert.Equal("a", db.Execute("SELECT libelle FROM mere"));
			}
		}
	}
}
