/*
 * Loads every row of table parametre once, at construction, and answers lookups from that copy;
 * later database changes are not seen.
 */
using System.Collections.Generic;
using RepGestionBase;

namespace TemplateObjet.ParamsControl
{
	public class ParamsValues : IParamsValues
	{
		private Dictionary<string, string> _Parametres = new Dictionary<string, string>();

		public ParamsValues(ContexteMetier ctx)
		{
			SystemCache = new SystemCaches.SystemCache(ctx);
			ctx.SQLReader("SELECT nom, valeur FROM parametre", data =>
			{
				// A name read twice keeps the last value read.
				_Parametres[data.DataReader.GetString(0)] = data.DataReader.GetString(1);
			});
		}

		public string GetParametre(string Nom)
		{
			string valeur;
			// The lookup is case-sensitive; an absent name gives null.
			return _Parametres.TryGetValue(Nom, out valeur) ? valeur : null;
		}

		public string XmlFilter
		{
			get { return GetParametre("XmlFilter") ?? ""; }
		}

		public SystemCaches.SystemCache SystemCache { get; }

		public LocalComportement LocalComportement
		{
			get { return new LocalComportement(this); }
		}
	}
}
