/*
 * Reads an XML configuration into a PostgreSQL connection string plus SMTP and folder settings,
 * then runs the scheduled tasks of the crontache table without end. Run starts the optional local
 * web service and then loops. Each pass, ExecuteTachesDues opens one connection, reads the tasks,
 * runs each one that is due through _Execute and returns the earliest next due time. Run then
 * sleeps until that time, clamped between one second and one minute. _Execute creates the task
 * class from the plugin entries, runs it, prints the outcome and writes it back to crontache,
 * which returns the new due time.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading;
using System.Xml;
using LoadResources;
using NetworkLayer.Comm;
using Npgsql;
using PlugIns;
using RepGestionBase;
using RepGestionSQL;

namespace RepDaemon
{
	public class RepDaemon : VNWDaemon
	{
		private string _ChaineConnexion;

		public SqlConnectionsPool SqlPool { get; private set; }
		// Port du service web (<WebService><Port>), 0 sans service
		public int WebServicePort { get; }
		public string WebServiceURI => WebServicePort > 0 ? "http://127.0.0.1:" + WebServicePort : null;

		public RepDaemon(string FichierConfiguration)
		{
			XmlDocument conf = new XmlDocument();
			try
			{
				conf.Load(FichierConfiguration);
			}
			catch (Exception ex)
			{
				throw new Exception(LoadPack.StringFormat("Configuration {0} illisible : {1}", FichierConfiguration, ex.Message));
			}
			// Every required element is read through this helper, relative to the RepDaemon root,
			// so a missing one stops construction with the file and path in the message.
			Func<string, string> valeur = chemin =>
			{
				XmlNode noeud = conf.SelectSingleNode("/RepDaemon/" + chemin);
				if (noeud == null)
				{
					throw new Exception(LoadPack.StringFormat("Configuration {0} : l'élément {1} manque.", FichierConfiguration, chemin));
				}
				return noeud.InnerText;
			};
			// Only the connection string is kept; Connexion builds a new connection from it on
			// each call.
			_ChaineConnexion = new NpgsqlConnectionStringBuilder
			{
				Host = valeur("Base/Serveur"),
				Port = int.Parse(valeur("Base/Port")),
				Database = valeur("Base/Nom"),
				Username = valeur("Base/Utilisateur"),
				Password = valeur("Base/MotDePasse")
			}.ConnectionString;
			SmtpServeur = valeur("Smtp/Serveur");
			SmtpPort = int.Parse(valeur("Smtp/Port"));
			SmtpExpediteur = valeur("Smtp/Expediteur");
			_DossierTemporaire = valeur("DossierTemporaire");
			// WebService is optional: without it the port stays 0 and Run starts no web service;
			// with it, Port is required.
			if (conf.SelectSingleNode("/RepDaemon/WebService") != null)
			{
				WebServicePort = int.Parse(valeur("WebService/Port"));
			}
		}

		public void Run()
		{
			if (WebServicePort > 0)
			{
				new WebService2.ServiceWeb(this, WebServicePort).Start();
			}
			while (true)
			{
				// With no task, prochaine stays DateTime.MaxValue and the wait is clamped to one
				// minute; a due time already past gives a one-second wait. Example: next task in
				// 10 minutes gives a 1-minute sleep.
				TimeSpan attente = ExecuteTachesDues() - DateTime.Now;
				if (attente > TimeSpan.FromMinutes(1))
				{
					attente = TimeSpan.FromMinutes(1);
				}
				Thread.Sleep(attente > TimeSpan.FromSeconds(1) ? attente : TimeSpan.FromSeconds(1));
			}
		}

		// Exécute l'une après l'autre les tâches dues ; rend l'heure de la prochaine tâche due.
		public DateTime ExecuteTachesDues()
		{
			DateTime prochaine = DateTime.MaxValue;
			using (NpgsqlConnection connexion = Connexion())
			{
				// The pool is replaced each pass by one built on this pass's connection.
				SqlPool = new SqlConnectionsPool(connexion);
				ContexteReplicateur ctx = new ContexteReplicateur(this, connexion);
				var taches = new List<(string No, string Classe, string Arguments, string NoProfil, DateTime DerniereOk, DateTime Echeance)>();
				// Tasks are read into a list first, so the reader is finished before _Execute runs
				// its UPDATE on the same connection.
				ctx.SQLReader("SELECT no_crontache, classe, arguments, no_profil, derniere_execution_ok, derniere_execution + planification * interval '1 minute' FROM crontache ORDER BY no_crontache", data =>
				{
					taches.Add((data.DataReader.GetString(0), data.DataReader.GetString(1), data.DataReader.GetString(2), data.DataReader.GetString(3), data.DataReader.GetDateTime(4), data.DataReader.GetDateTime(5)));
				});
				foreach (var tache in taches)
				{
					DateTime echeance = tache.Echeance;
					if (echeance <= DateTime.Now)
					{
						// The due time returned by the UPDATE replaces the stale one, so the
						// minimum reflects the next run of this task.
						echeance = _Execute(connexion, new ContexteReplicateur(this, connexion), tache.No, tache.Classe, tache.Arguments, tache.NoProfil, tache.DerniereOk);
					}
					if (echeance < prochaine)
					{
						prochaine = echeance;
					}
				}
			}
			return prochaine;
		}

		// Une connexion ouverte à la base du démon
		public NpgsqlConnection Connexion()
		{
			// The caller owns and disposes the returned connection; on a failed open it is
			// disposed here before the error naming the database is thrown.
			NpgsqlConnection connexion = new NpgsqlConnection(_ChaineConnexion);
			try
			{
				connexion.Open();
			}
			catch (Exception ex)
			{
				connexion.Dispose();
				throw new Exception(LoadPack.StringFormat("Connexion impossible à la base {0} : {1}", connexion.Database, ex.Message));
			}
			return connexion;
		}

		private DateTime _Execute(NpgsqlConnection connexion, ContexteReplicateur ctx, string no, string classe, string arguments, string noProfil, DateTime derniereExecutionOk)
		{
			DateTime debut = DateTime.Now;
			bool erreur;
			string message;
			try
			{
				// The outcome is IsError and Message from the task; on an exception it is the
				// message of every exception in the inner chain, joined by spaces.
				CronTache.CronTacheRunOutArgs outArgs = _CreeTache(classe).Execute(ctx, arguments, noProfil, derniereExecutionOk);
				erreur = outArgs.IsError;
				message = outArgs.Message ?? "";
			}
			catch (Exception ex)
			{
				erreur = true;
				message = ex.Message;
				for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
				{
					message += " " + inner.Message;
				}
			}
			Console.WriteLine(LoadPack.StringFormat("{0:yyyy-MM-dd HH:mm:ss} tâche {1} ({2}) : {3} {4}", debut, no, classe, LoadPack.Translate(erreur ? "erreur" : "exécutée"), message));
			// The progress log is printed only if it is non-empty, and is stored as the report
			// either way.
			string rapport = ctx.ProgressTraitment.Logs.ToString();
			if (rapport != "")
			{
				Console.WriteLine(rapport);
			}
			// derniere_execution_ok moves to the start time only on success, so a failing task
			// keeps its last success. Example: start 10:00 with planification 15 returns 10:15.
			using (NpgsqlCommand command = new NpgsqlCommand("UPDATE crontache SET derniere_execution = @debut, derniere_execution_ok = CASE WHEN @erreur THEN derniere_execution_ok ELSE @debut END, message = @message, erreur = @erreur, rapport = @rapport WHERE no_crontache = @no RETURNING derniere_execution + planification * interval '1 minute'", connexion))
			{
				command.Parameters.AddWithValue("rapport", rapport);
				command.Parameters.AddWithValue("debut", debut);
				command.Parameters.AddWithValue("erreur", erreur);
				command.Parameters.AddWithValue("message", message);
				command.Parameters.AddWithValue("no", long.Parse(no));
				return (DateTime)command.ExecuteScalar();
			}
		}

		// Resynchronisation générale : les tâches qui ne reprennent que ce qui a changé depuis leur dernière exécution réussie (l'export de 008) reprennent tout à la prochaine.
		public void GeneralResync(ContexteReplicateur ctx)
		{
			using (DbCommand command = ctx.SqlConnection.CreateCommand())
			{
				command.CommandText = "UPDATE crontache SET derniere_execution_ok = NULL WHERE derniere_execution_ok IS NOT NULL";
				// The logged number is the count of tasks whose last success was cleared.
				ctx.ProgressTraitment.Logs.Info(LoadPack.StringFormat("Resynchronisation générale : {0} tâche(s) reprendront tout à leur prochaine exécution.", command.ExecuteNonQuery()));
			}
		}

		/// <summary>
		/// Compares crontache.classe with the full name of each plugin's cron task type and builds
		/// the first match through its parameterless constructor.
		/// </summary>
		private static CronTache _CreeTache(string classe)
		{
			foreach (PluginEntry entry in Plugin.GetAllEntries())
			{
				PluginCronTache cron = entry as PluginCronTache;
				if (cron != null && cron.Tache.FullName == classe)
				{
					return (CronTache)Activator.CreateInstance(cron.Tache);
				}
			}
			throw new Exception(LoadPack.StringFormat("La tâche {0} n'est déclarée par aucun plugin.", classe));
		}
	}
}
