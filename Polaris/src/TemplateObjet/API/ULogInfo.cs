using System;
using System.Collections.Concurrent;
using logger;

namespace TemplateObjet.API
{
	// Le journal d'un traitement du service web, que son lien (ULogInfo.Lit?id=…) relit par le service.
	public class ULogInfo
	{
		/// <summary>
		/// Static and never emptied here, so every link stays readable while the process runs.
		/// </summary>
		private static ConcurrentDictionary<string, string> _Journaux = new ConcurrentDictionary<string, string>();

		public string Texte { get; }

		public ULogInfo(ULog ULog)
		{
			Texte = ULog?.ToString() ?? "";
		}

		// Absolu : l'adresse du service devant
		public string GetLienURL(bool Absolu)
		{
			// A fresh id on each call, so two links to the same text both work.
			string id = Guid.NewGuid().ToString("N");
			_Journaux[id] = Texte;
			return "ULogInfo.Lit?id=" + id;
		}

		public static string Lit(string id)
		{
			string texte;
			// A null or unknown id gives null.
			return id != null && _Journaux.TryGetValue(id, out texte) ? texte : null;
		}
	}
}
