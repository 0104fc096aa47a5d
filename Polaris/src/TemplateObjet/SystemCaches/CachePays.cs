/*
 * Loads all countries once, at construction, and finds them by a linear search over the list.
 */
using System.Collections.Generic;
using System.Linq;
using RepCommon.Tables;
using RepGestionBase;

namespace TemplateObjet.SystemCaches
{
	// Les pays (table pays), par leurs codes ISO 3166 ; null pour un code inconnu
	public class CachePays
	{
		private List<Pays> _Pays = new List<Pays>();

		public CachePays(ContexteMetier Contexte)
		{
			Contexte.SQLReader("SELECT no_pays, iso_3166a2, iso_3166a3, iso_3166n1 FROM pays", data =>
			{
				// A null numeric code is kept as null, so that country is never found by
				// GetByISO3166n1.
				_Pays.Add(new Pays(data.DataReader.GetInt64(0), data.DataReader.GetString(1), data.DataReader.GetString(2), data.DataReader.IsDBNull(3) ? (short?)null : (short)data.DataReader.GetInt32(3)));
			});
		}

		public Pays GetByISO3166a2(string Code)
		{
			// Case is ignored, so fr and FR find the same country; when codes are duplicated, the
			// first one read wins.
			return _Pays.FirstOrDefault(p => string.Equals(p.ISO3166a2, Code, System.StringComparison.OrdinalIgnoreCase));
		}

		public Pays GetByISO3166a3(string Code)
		{
			return _Pays.FirstOrDefault(p => string.Equals(p.ISO3166a3, Code, System.StringComparison.OrdinalIgnoreCase));
		}

		public Pays GetByISO3166n1(short Code)
		{
			return _Pays.FirstOrDefault(p => p.ISO3166n1 == Code);
		}
	}
}
