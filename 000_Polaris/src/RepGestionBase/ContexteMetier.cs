using System;
using System.Collections.Generic;
using System.Data.Common;
using RepGestionSQL;
using RepGestionSQL.AutoSql;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;

namespace RepGestionBase
{
	public class ContexteMetier
	{
		protected DbConnection _Connexion;

		public IParamsValues UserParams { get; }
		public ISqlConnectionsPool Pool { get; }
		public ProgressTraitment ProgressTraitment { get; }
		// Le service web du programme : celui du démon, ou l'adresse du paramètre WebServiceURI
		public WebAPI WebAPI { get; protected set; }
		// Caisse en mode école (paramètre ModeEcoleCaisse = 1) : ses factures sont numérotées à part et imprimées en spécimen.
		public bool ModeEcoleCaisse => UserParams.GetParametre("ModeEcoleCaisse") == "1";
		// Base isolée de son réplicateur : aucun autre site n'est répliqué ici, elle ne l'est jamais.
		public bool IsolatedMode => false;

		public ContexteMetier(DbConnection Connexion)
		{
			_Connexion = Connexion;
			Pool = new SqlConnectionsPool(Connexion);
			ProgressTraitment = new ProgressTraitment(new logger.ULog(Connexion));
			UserParams = new ParamsValues(this);
			WebAPI = new WebAPI(UserParams.GetParametre("WebServiceURI"));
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

		// La première colonne de chaque ligne, dans le type T
		public List<T> SqlQueryList<T>(string SQL)
		{
			List<T> liste = new List<T>();
			SQLReader(SQL, data => liste.Add((T)AutoSqlConvert.Convertit(data.DataReader.GetValue(0), typeof(T))));
			return liste;
		}

		public List<long> SqlQueryListInt64(string SQL)
		{
			return SqlQueryList<long>(SQL);
		}

		// La première valeur de la première ligne ; sans ligne, la valeur par défaut de T
		public T SqlQueryScalar<T>(string SQL)
		{
			List<T> liste = SqlQueryList<T>(SQL);
			return liste.Count > 0 ? liste[0] : default(T);
		}
	}
}
