/*
 * Automated task that selects unprinted invoices of the configured recipient types, limited to one
 * store or else to one company, renders each into a temporary PDF and mails them together to the
 * configured address. Once that mail has gone, each invoice may also go to its own customer. A
 * failure before then resets every selected invoice's print date through the replicator and
 * rethrows. Temporary files are deleted in all cases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using CustomReports;
using LoadResources;
using norteRo.Metier.Mouvement;
using RepCommon.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using static RepGestionBase.Utilitaire.TacheCron;

namespace EditionsSpec.Cron
{
	// Édition des factures : un PDF par facture pas encore imprimée des types voulus, envoyés ensemble à l'adresse du message, et chacun à son client si voulu.
	public class CronEditFactures : CronTacheWithArgs<EditFactureArgs>
	{
		protected override void Run(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
		{
			RepDaemon.RepDaemon daemon = (RepDaemon.RepDaemon)ctx.Daemon;
			// Duplicates are dropped. With no type chosen, no query runs and the task reports 0
			// invoices.
			int[] types = _Configuration.WantedTypes.Select(t => (int)t).Distinct().ToArray();
			List<string> nos = new List<string>();
			if (types.Length > 0)
			{
				string requete = "SELECT no_facture FROM facture WHERE dateimpression IS NULL AND typerecepteur IN (" + string.Join(", ", types) + ")";
				// A store filter wins over a company one. long.Parse throws on non-numeric values.
				if (_Configuration.NoMagasinE != "")
					requete += " AND no_magasine = " + long.Parse(_Configuration.NoMagasinE);
				else if (_Configuration.NoSocieteE != "")
					requete += " AND no_societee = " + long.Parse(_Configuration.NoSocieteE);
				ctx.SQLReader(requete + " ORDER BY no_facture", r => nos.Add(r.DataReader.GetString(0)));
			}

			List<string> fichiers = new List<string>();
			List<string> noms = new List<string>();
			bool envoyees = false;
			try
			{
				foreach (string no in nos)
				{
					bool specimen = false;
					CustomReport report = MetierFacture.GetFacturesReports(ctx, new[] { no }, ref specimen, "")[0];
					// Watermarked SPECIMEN in isolated mode, in ModeEcoleCaisse, or when the
					// report call sets specimen.
					CustomReportFormater formater = new CustomReportFormater(ctx.IsolatedMode || ctx.ModeEcoleCaisse || specimen, "SPECIMEN");
					report.RenderInto(ctx, formater);
					string fichier = daemon.GetNewTmpFilename();
					formater.Save(fichier);
					fichiers.Add(fichier);
					// This is the attachment name: for example, report name FA/12 gives FA-12.pdf.
					noms.Add(report.Nom.Replace('/', '-') + ".pdf");
				}
				if (fichiers.Count > 0)
				{
					StringBuilder msg = new StringBuilder();
					msg.AppendLine("<p>" + LoadPack.Translate("Bonjour,") + "</p>");
					msg.AppendLine("<p>" + LoadPack.StringFormat("Vous trouverez jointes à ce message les {0} facture(s) éditée(s) par la tâche automatisée {1}.", fichiers.Count, LoadPack.ProductName) + "</p>");
					msg.AppendLine("<p>" + LoadPack.Translate("Le robot de tâches automatisées.") + "</p>");
					SendFiles(ctx, null, _Configuration.EmailAddress, "", "", _Configuration.EmailSubject != "" ? _Configuration.EmailSubject : LoadPack.Translate("Factures éditées"),
						msg.ToString(), fichiers.ToArray(), noms.ToArray(), false, false);
					// Set only after the grouped mail, so later failures skip the reset below.
					envoyees = true;
					if (_Configuration.SendToCustomers)
						_EnvoiClients(ctx, nos, fichiers, noms);
				}
			}
			catch when (!envoyees)
			{
				// Rien n'est parti : les factures restent à éditer au passage suivant
				Instructions instructions = new Instructions();
				// Covers every selected invoice, even ones not yet rendered.
				foreach (string no in nos)
					instructions.Add(new InstructionUpdate("facture", new Field[] { new Field("dateimpression", null) }, no));
				ctx.SendToReplicateur(instructions, RepPriorities.Normal, JobTypes.Default);
				throw;
			}
			finally
			{
				foreach (string fichier in fichiers)
				{
					// Deletion errors are swallowed, so they neither stop the loop nor replace an
					// exception already in flight.
					try { File.Delete(fichier); }
					catch { }
				}
			}
			OutArgs.Message = LoadPack.StringFormat("{0} facture(s) éditée(s).", fichiers.Count);
		}

		// Chaque facture à son client (membre, chef de famille, société) dont le mail est connu, avec MessageToCustomers
		private void _EnvoiClients(ContexteReplicateur ctx, List<string> Nos, List<string> Fichiers, List<string> Noms)
		{
			Dictionary<string, string> mails = new Dictionary<string, string>();
			// Takes the mail of the member found by no_membre, else no_familleclient, else the
			// company's mail1. A repeated invoice number keeps its last row.
			ctx.SQLReader("SELECT f.no_facture, COALESCE(m.mail, s.mail1)"
				+ " FROM facture f LEFT JOIN membre m ON m.no_membre = COALESCE(f.no_membre, f.no_familleclient) LEFT JOIN societe s ON s.no_societe = f.no_societe WHERE f.no_facture IN (" + string.Join(", ", Nos) + ")",
				r => mails[r.DataReader.GetString(0)] = r.DataReader.GetString(1));
			// HTML-encoded first, then CRLF or LF becomes <br/>: Hi\r\nBye gives
			// <p>Hi<br/>Bye</p>.
			string message = "<p>" + WebUtility.HtmlEncode(_Configuration.MessageToCustomers).Replace("\r\n", "\n").Replace("\n", "<br/>") + "</p>";
			// Nos, Fichiers and Noms share their order from the render loop. Invoices without a
			// non-blank mail are skipped, and the subject is the file name without .pdf.
			for (int i = 0; i < Nos.Count; i++)
			{
				string mail;
				if (mails.TryGetValue(Nos[i], out mail) && !string.IsNullOrWhiteSpace(mail))
					SendFiles(ctx, null, mail, "", "", Path.GetFileNameWithoutExtension(Noms[i]), message, new[] { Fichiers[i] }, new[] { Noms[i] }, false, false);
			}
		}
	}
}
