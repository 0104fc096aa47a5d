/*
 * Reads stores from the database into an InfosMagasins list that holds each store's number and
 * name.
 */
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace InfosReaders
{
	public class InfosMagasin
	{
		public string NoMagasin { get; private set; }
		public string Nom { get; private set; }

		// Les magasins de la base, ceux qui répondent à Condition (SQL sur magasin AS m) si elle n'est pas null
		public static InfosMagasins CreateFromBase(ProgressTraitment Source, ISqlConnectionsPool Pool, string Condition)
		{
			InfosMagasins magasins = new InfosMagasins();
			// Stores that share a code_magasin are ordered by no_magasin.
			SQLDirectReader reader = new SQLDirectReader(Pool, "SELECT m.no_magasin, m.nom FROM magasin AS m" + (Condition == null ? "" : " WHERE " + Condition) + " ORDER BY m.code_magasin, m.no_magasin");
			// The handler is attached before Execute runs and fills the list during it, so the
			// list is complete only once Execute returns.
			reader.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			{
				while (SqlDataResult.DataReader.Read())
				{
					Reader.CancelCheck();
					magasins.Add(new InfosMagasin { NoMagasin = SqlDataResult.DataReader.GetString(0), Nom = SqlDataResult.DataReader.GetString(1) ?? "" });
				}
			};
			reader.Execute(Source);
			return magasins;
		}

		/// <summary>
		/// UserParams is not used, and the store's name is returned.
		/// </summary>
		public string ToString(IParamsValues UserParams)
		{
			return Nom;
		}
	}
}
