using System;
using System.Data.Common;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace RepGestionBase
{
	public class ContexteMetier
	{
		protected DbConnection _Connexion;

		public IParamsValues UserParams { get; }
		public ISqlConnectionsPool Pool { get; }
		public ProgressTraitment ProgressTraitment { get; }

		public ContexteMetier(DbConnection Connexion)
		{
			_Connexion = Connexion;
			Pool = new SqlConnectionsPool(Connexion);
			ProgressTraitment = new ProgressTraitment(new logger.ULog(Connexion));
			UserParams = new ParamsValues(this);
		}

		public void SQLReader(string SQL, Action<SQLReaderResult> Traitement)
		{
			SQLDirectReader reader = new SQLDirectReader(_Connexion, SQL);
			reader.DatasTraitment += (r, result) =>
			{
				while (result.DataReader.Read())
				{
					Traitement(result);
				}
			};
			reader.Execute(ProgressTraitment);
		}
	}
}
