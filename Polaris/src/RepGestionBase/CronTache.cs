/*
 * Base for scheduled tasks. Execute records the profile number and the last error-free run time,
 * has the subclass parse its XML arguments, then runs it and returns the result object the
 * subclass filled. SendFiles lets a task email files as attachments and upload them to a URL.
 */
using System;
using System.Net;
using System.Net.Mail;
using NetworkLayer.Utilitaires;

namespace RepGestionBase
{
	public abstract class CronTache
	{
		public class CronTacheRunOutArgs
		{
			public bool IsError { get; set; }
			public string Message { get; set; } = "";
		}

		public string NoProfil { get; private set; }
		public DateTime LastExecutionWithoutErrorBase { get; private set; }

		protected abstract void Run(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs);

		internal abstract void LoadArguments(string XML);

		// Le XML des arguments d'une nouvelle tâche de ce type.
		internal abstract string ArgumentsParDefaut();

		/// <summary>
		/// The order matters: NoProfil and LastExecutionWithoutErrorBase are set and LoadArguments
		/// runs before Run, so Run can read them along with its parsed arguments.
		/// </summary>
		internal CronTacheRunOutArgs Execute(ContexteReplicateur ctx, string Arguments, string NoProfil, DateTime LastExecutionWithoutError)
		{
			this.NoProfil = NoProfil;
			LastExecutionWithoutErrorBase = LastExecutionWithoutError;
			LoadArguments(Arguments);
			CronTacheRunOutArgs outArgs = new CronTacheRunOutArgs();
			Run(ctx, outArgs);
			return outArgs;
		}

		// Les fichiers partent en pièces jointes d'un seul message HTML aux adresses, puis sont copiés vers l'URL.
		protected void SendFiles(ContexteReplicateur ctx, VNWURL URL, string EmailAddress, string NoDestinataire, string Destinataires, string Subject, string HtmlBody, string[] Files, string[] Names, bool Reserve1, bool Reserve2)
		{
			if (!string.IsNullOrEmpty(EmailAddress))
			{
				// Semicolons become commas, so "a@x;b@y" is read as a list of two recipients.
				using (MailMessage mail = new MailMessage(ctx.Daemon.SmtpExpediteur, EmailAddress.Replace(';', ',')))
				{
					mail.Subject = Subject;
					mail.Body = HtmlBody;
					mail.IsBodyHtml = true;
					// Names is read by the same index as Files, so it must be at least as long.
					for (int i = 0; i < Files.Length; i++)
					{
						Attachment attachment = new Attachment(Files[i]);
						attachment.Name = Names[i];
						attachment.ContentDisposition.FileName = Names[i];
						mail.Attachments.Add(attachment);
					}
					using (SmtpClient smtp = new SmtpClient(ctx.Daemon.SmtpServeur, ctx.Daemon.SmtpPort))
					{
						smtp.Send(mail);
					}
				}
			}
			if (URL != null && !string.IsNullOrEmpty(URL.Url))
			{
				using (WebClient client = new WebClient())
				{
					for (int i = 0; i < Files.Length; i++)
					{
						// Trailing slashes are trimmed from the base, so exactly one slash
						// separates it from each file's name.
						client.UploadFile(URL.Url.TrimEnd('/') + "/" + Names[i], Files[i]);
					}
				}
			}
		}
	}
}
