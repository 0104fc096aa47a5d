using System;
using System.IO;
using LoadResources;
using Newtonsoft.Json;
using Npgsql;
using RepGestionBase;
using torbeZo;

namespace ClientsLIB
{
	// Exemple du connecteur clients de 007 : le client du fichier JSON (un FreepryClientUpdateable) est créé ou mis à jour
	// dans la base, puis relu par FreepryClient.Load et écrit en JSON.
	// ClientsLIB.exe FICHIER.json host=H port=P user=U pass=W [base=polaris] [prefix=exemple]
	internal static class Program
	{
		static int Main(string[] args)
		{
			NpgsqlConnectionStringBuilder connexion = new NpgsqlConnectionStringBuilder { Database = "polaris" };
			MetierClient.FreepryConfig cfg = new MetierClient.FreepryConfig { Prefix = "exemple", ImportClients = true, ModifyClients = true };
			foreach (string arg in args)
			{
				string[] nv = arg.Split(new[] { '=' }, 2);
				switch (nv.Length == 2 ? nv[0] : "")
				{
					case "host": connexion.Host = nv[1]; break;
					case "port": connexion.Port = int.Parse(nv[1]); break;
					case "user": connexion.Username = nv[1]; break;
					case "pass": connexion.Password = nv[1]; break;
					case "base": connexion.Database = nv[1]; break;
					case "prefix": cfg.Prefix = nv[1]; break;
				}
			}
			MetierClient.FreepryClientUpdateable client = JsonConvert.DeserializeObject<MetierClient.FreepryClientUpdateable>(File.ReadAllText(args[0]));
			using (NpgsqlConnection cnx = new NpgsqlConnection(connexion.ConnectionString))
			{
				cnx.Open();
				ContexteMetier ctx = new ContexteMetier(cnx);
				try
				{
					MetierClient metier = client.GetOrCreateMetierClient(ctx, cfg);
					Console.WriteLine(JsonConvert.SerializeObject(MetierClient.FreepryClient.Load(ctx, cfg, metier.GetMembreNoMembre().Value), Formatting.Indented));
				}
				catch (LException ex)
				{
					Console.Error.WriteLine(ex.Message);
					return 1;
				}
			}
			return 0;
		}
	}
}
