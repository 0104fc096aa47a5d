using System;
using Npgsql;
using RepGestionBase;
using RepGestionBase.Replication;
using Xunit;

namespace Polaris.Tests
{
	// The SQL layer under the parts: the replicator's transaction.
	public class SqlLayerTests
	{
		[Fact]
		public void Replicator_WritesAllOrNothing()
		{
			using (TestDatabase db = new TestDatabase())
			using (NpgsqlConnection connection = db.Open())
			{
				db.Execute("CREATE TABLE mere (no_mere bigserial PRIMARY KEY, libelle text, quarantaine integer NOT NULL DEFAULT 0); CREATE TABLE fille (no_fille bigserial PRIMARY KEY, no_mere bigint, valeur integer)");
				Instruction mere = new InstructionInsert("mere", new[] { new Field("libelle", "a") });
				mere.Instructions.Add(new InstructionInsert("fille", new[] { new Field("no_mere", ""), new Field("valeur", 7) }));
				Replicateur.Applique(connection, new Instructions { mere });
				Assert.Equal("1|7", db.Execute("SELECT string_agg(no_mere || '|' || valeur, ',') FROM fille"));

				Instructions echec = new Instructions { new InstructionUpdate("mere", new[] { new Field("libelle", "%nil%") }, "1"), new InstructionDelete("inconnue", "1") };
				Assert.ThrowsAny<Exception>(() => Replicateur.Applique(connection, echec));
				Assert.Equal("a", db.Execute("SELECT libelle FROM mere"));
			}
		}
	}
}
