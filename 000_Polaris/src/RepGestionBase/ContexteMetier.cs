using System;
using System.Data.Common;
using RepGestionSQL;
using TemplateObjet.ParamsControl;

namespace RepGestionBase
{
	public class ContexteMetier
	{
		protected DbConnection _Connexion;

		public IParamsValues UserParams { get; }

		public ContexteMetier(DbConnection Connexion)
		{
			_Connexion = Connexion;
			UserParams = new ParamsValues(this);
		}

		public void SQLReader(string SQL, Action<SQLReaderResult> Traitement)
		{
			using (DbCommand command = _Connexion.CreateCommand())
			{
				command.CommandText = SQL;
				using (DbDataReader reader = command.ExecuteReader())
				{
					SQLReaderResult result = new SQLReaderResult(new SQLDataReader(reader));
					while (reader.Read())
					{
						Traitement(result);
					}
				}
			}
		}
	}
}
