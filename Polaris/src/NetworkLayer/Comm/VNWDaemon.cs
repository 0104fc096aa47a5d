/*
 * Exposes SMTP settings that only derived classes can set, and hands out unique temporary file
 * paths.
 */
using System;
using System.IO;

namespace NetworkLayer.Comm
{
	public class VNWDaemon
	{
		protected string _DossierTemporaire;

		public string SmtpServeur { get; protected set; }
		public int SmtpPort { get; protected set; }
		public string SmtpExpediteur { get; protected set; }

		public string GetNewTmpFilename()
		{
			// Ensures the folder exists; the file itself is not created.
			Directory.CreateDirectory(_DossierTemporaire);
			return Path.Combine(_DossierTemporaire, Guid.NewGuid().ToString("N") + ".tmp");
		}
	}
}
