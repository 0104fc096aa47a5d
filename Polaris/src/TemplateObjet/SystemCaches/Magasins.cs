/*
 * Loads all stores once, keyed by no_magasin, and filters out quarantined ones on lookup.
 */
using System.Collections.Generic;
using RepGestionBase;

namespace TemplateObjet.SystemCaches
{
	// Les magasins (table magasin)
	public class Magasins
	{
		private Dictionary<long, Magasin> _Magasins = new Dictionary<long, Magasin>();

		public Magasins(ContexteMetier Contexte)
		{
			// Ordered by code, so OrdreMagasin, the count taken before each insert, numbers the
			// stores 0, 1, 2 by code. A null quarantine counts as not quarantined.
			Contexte.SQLReader("SELECT no_magasin, code_magasin, nom, ville, t_nomsociete, COALESCE(quarantaine, 0) FROM magasin ORDER BY code_magasin", data =>
			{
				Magasin magasin = new Magasin
				{
					No = data.DataReader.GetInt64(0),
					Code = data.DataReader.IsDBNull(1) ? 0 : data.DataReader.GetInt32(1),
					Nom = data.DataReader.GetString(2),
					Ville = data.DataReader.GetString(3),
					NomSociete = data.DataReader.GetString(4),
					Quarantaine = data.DataReader.GetInt32(5) != 0,
					OrdreMagasin = _Magasins.Count
				};
				_Magasins[magasin.No] = magasin;
			});
		}

		// Quarantaine : aussi les magasins en quarantaine ; null pour un numéro inconnu
		public Magasin GetByNo(long? No, bool Quarantaine)
		{
			Magasin magasin;
			// A quarantined store is returned only when Quarantaine is true; a null or unknown
			// number gives null.
			if (No == null || !_Magasins.TryGetValue(No.Value, out magasin) || (magasin.Quarantaine && !Quarantaine))
				return null;
			return magasin;
		}
	}
}
