/*
 * Reads all sellers ordered by last name, first name, then number, and links each one to its store
 * by looking up its store number in a list that is already loaded.
 */
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace InfosReaders
{
	public class InfosVendeur
	{
		public string NoVendeur { get; private set; }
		public string Nom { get; private set; }
		public string Prenom { get; private set; }
		// Le magasin du vendeur parmi ceux reçus par CreateFromBase, null s'il n'en a pas
		public InfosMagasin Magasin { get; private set; }

		/// <summary>
		/// Magasins must hold the stores to link. A seller whose store is missing from it, for
		/// example because a condition filtered that store out, gets a null Magasin.
		/// </summary>
		public static InfosVendeurs CreateFromBase(ProgressTraitment Source, ISqlConnectionsPool Pool, InfosMagasins Magasins)
		{
			InfosVendeurs vendeurs = new InfosVendeurs();
			SQLDirectReader reader = new SQLDirectReader(Pool, "SELECT v.no_vendeur, v.nom, v.prenom, v.no_magasin FROM vendeur AS v ORDER BY v.nom, v.prenom, v.no_vendeur");
			reader.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			{
				while (SqlDataResult.DataReader.Read())
				{
					Reader.CancelCheck();
					vendeurs.Add(new InfosVendeur
					{
						NoVendeur = SqlDataResult.DataReader.GetString(0),
						Nom = SqlDataResult.DataReader.GetString(1) ?? "",
						Prenom = SqlDataResult.DataReader.GetString(2) ?? "",
						Magasin = Magasins.GetByNo(SqlDataResult.DataReader.GetString(3))
					});
				}
			};
			reader.Execute(Source);
			return vendeurs;
		}

		public string ToString(IParamsValues UserParams)
		{
			// Trim removes the joining space when the first name is empty: Prenom "" and Nom "X"
			// give "X".
			return (Prenom + " " + Nom).Trim();
		}
	}
}
