/*
 * Gives each test a database under a fresh unique name, plus a temporary folder. It loads the
 * schema script and any data files named, and drops both on Dispose. Every connection string turns
 * pooling off, and Execute opens a short-lived connection per call, returning the first column of
 * the first row.
 */
using System;
using System.IO;
using Npgsql;

namespace Polaris.Tests
{
	// A database of its own on the local PostgreSQL (role polaris, made by .ci/run), loaded with Polaris/sql/polaris.sql, dropped after.
	public sealed class TestDatabase : IDisposable
	{
		/// <summary>
		/// Found once per process by walking up from the test assembly's folder until a directory
		/// holds Polaris.sln; the schema and data paths are taken relative to it.
		/// </summary>
		public static readonly string Root = FindRoot();
		/// <summary>
		/// The N format gives 32 lowercase hex digits with no hyphens, so the name needs no quoting
		/// in CREATE and DROP DATABASE.
		/// </summary>
		public readonly string Name = "polaris_test_" + Guid.NewGuid().ToString("N");
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "polaris-test-" + Guid.NewGuid().ToString("N"));

		public TestDatabase(params string[] dataFiles)
		{
			Directory.CreateDirectory(Folder);
			// Runs on the postgres database, since the new database exists only once this
			// statement has run.
			Execute("CREATE DATABASE " + Name, "postgres");
			Execute(File.ReadAllText(Path.Combine(Root, "Polaris/sql/polaris.sql")));
			foreach (string file in dataFiles)
			{
				Execute(File.ReadAllText(Path.Combine(Root, "tests/Polaris.Tests/Data", file)));
			}
		}

		static string FindRoot()
		{
			string dir = Path.GetDirectoryName(typeof(TestDatabase).Assembly.Location);
			while (!File.Exists(Path.Combine(dir, "Polaris.sln")))
			{
				dir = Path.GetDirectoryName(dir);
			}
			return dir;
		}

		public string ConnectionString(string database = null, string password = "polaris")
		{
			// With pooling off, disposing a connection ends its session, so none of these lingers
			// to block the drop.
			return new NpgsqlConnectionStringBuilder { Host = "127.0.0.1", Port = 5432, Database = database ?? Name, Username = "polaris", Password = password, Pooling = false }.ConnectionString;
		}

		public NpgsqlConnection Open()
		{
			NpgsqlConnection connection = new NpgsqlConnection(ConnectionString());
			connection.Open();
			return connection;
		}

		public object Execute(string sql, string database = null)
		{
			using (NpgsqlConnection connection = new NpgsqlConnection(ConnectionString(database)))
			using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
			{
				connection.Open();
				return command.ExecuteScalar();
			}
		}

		// The daemon's configuration file, pointing at this database and at an SMTP server on 127.0.0.1.
		public string Conf(int smtpPort, string password = "polaris")
		{
			string file = Path.Combine(Folder, "polaris.conf");
			File.WriteAllText(file, "<RepDaemon><Base><Serveur>127.0.0.1</Serveur><Port>5432</Port><Nom>" + Name + "</Nom><Utilisateur>polaris</Utilisateur><MotDePasse>" + password + "</MotDePasse></Base>"
				+ "<Smtp><Serveur>127.0.0.1</Serveur><Port>" + smtpPort + "</Port><Expediteur>polaris@localhost</Expediteur></Smtp>"
				+ "<DossierTemporaire>" + Path.Combine(Folder, "tmp") + "</DossierTemporaire></RepDaemon>");
			return file;
		}

		public void Dispose()
		{
			// Pools opened elsewhere in the process are cleared before the drop, and WITH (FORCE)
			// ends any remaining sessions. The 42501 retry runs at most 20 times, 500 ms apart,
			// and the 21st failure propagates.
			NpgsqlConnection.ClearAllPools();
			// A login still being refused (42501: its backend has no role yet) keeps the drop from ending it: try again.
			for (int i = 0; ; i++)
			{
				try
				{
					Execute("DROP DATABASE " + Name + " WITH (FORCE)", "postgres");
					break;
				}
				catch (PostgresException ex) when (ex.SqlState == "42501" && i < 20)
				{
					System.Threading.Thread.Sleep(500);
				}
			}
			Directory.Delete(Folder, true);
		}
	}
}
