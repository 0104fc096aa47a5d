using System.Collections.Generic;
using System.Data.Common;
using TemplateObjet;

namespace RepGestionSQL
{
	// Exécute ses requêtes l'une après l'autre ; DatasTraitment reçoit le résultat de chacune et en lit les lignes.
	public class SQLDirectReader : ProgressTraitment
	{
		/// <summary>
		/// The handler must read its rows during the call, because the reader is disposed as soon
		/// as it returns.
		/// </summary>
		public delegate void DataTraitmentEventHandler(SQLDirectReader Reader, SQLReaderResult SqlDataResult);

		public event DataTraitmentEventHandler DatasTraitment;

		private ISqlConnectionsPool _Pool;
		private DbConnection _Connexion;
		private SQLQuery[] _Queries;

		public SQLDirectReader(ISqlConnectionsPool Pool, string SQL) : this(Pool, new SQLQuery[] { new SQLQuery(0, SQL) })
		{
		}

		public SQLDirectReader(ISqlConnectionsPool Pool, SQLQuery[] Queries) : base(null)
		{
			_Pool = Pool;
			_Queries = Queries;
		}

		public SQLDirectReader(DbConnection Connexion, string SQL) : base(null)
		{
			_Connexion = Connexion;
			_Queries = new SQLQuery[] { new SQLQuery(0, SQL) };
		}

		// Délai de chaque requête, en millisecondes (0 : celui du fournisseur)
		public int QueryTimeOut { get; set; }
		// Donnée des traitements : les arguments d'Execute, s'il en reçoit
		public object ContextData { get; set; }
		// Ce que rendent les traitements
		public object ContextReturnData { get; set; }

		public void Execute(ProgressTraitment Source, params object[] Args)
		{
			// Without arguments, ContextData keeps whatever was set before.
			if (Args.Length > 0)
				ContextData = Args;
			// A connection passed in is used as is and never released. Otherwise one pool
			// connection serves every query.
			DbConnection connexion = _Connexion ?? _Pool.GetConnection();
			try
			{
				foreach (SQLQuery query in _Queries)
				{
					using (DbCommand command = connexion.CreateCommand())
					{
						command.CommandText = query.SQL;
						if (QueryTimeOut > 0)
							command.CommandTimeout = QueryTimeOut / 1000;
						using (DbDataReader reader = command.ExecuteReader())
						{
							// Without a handler the query still runs and its rows go unread.
							if (DatasTraitment != null)
								DatasTraitment(this, new SQLReaderResult(new SQLDataReader(reader), query));
						}
					}
				}
			}
			finally
			{
				if (_Connexion == null)
					_Pool.ReleaseConnection(connexion);
			}
		}

		// Rien n'interrompt une lecture du démon.
		public override void CancelCheck()
		{
		}

		// La première valeur de la première ligne dans ContextReturnData (null pour NULL)
		public static void ReadScalarDataTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			// When there is no row or the value is NULL, ContextReturnData keeps its previous
			// value.
			if (SqlDataResult.DataReader.Read() && !SqlDataResult.DataReader.IsDBNull(0))
				Reader.ContextReturnData = SqlDataResult.DataReader.GetValue(0);
		}

		// La première colonne de chaque ligne, en chaîne, dans la List<string> passée en premier argument d'Execute
		public static void ReadScalarListStringDataTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			// Expects Execute(source, list). ContextData is the Args array, so the list is its
			// first item.
			List<string> liste = (List<string>)((object[])Reader.ContextData)[0];
			while (SqlDataResult.DataReader.Read())
			{
				// Does nothing here. A subclass overriding CancelCheck could stop the loop by
				// throwing.
				Reader.CancelCheck();
				liste.Add(SqlDataResult.DataReader.GetString(0));
			}
		}
	}
}
