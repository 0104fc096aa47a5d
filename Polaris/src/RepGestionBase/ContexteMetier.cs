using System;
using System.Collections.Generic;
using System.Data.Common;
using RepCommon.Constantes;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepGestionSQL.AutoSql;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;

namespace RepGestionBase
{
	/// <summary>
	/// Connection, parameters, log and at most one open transaction of a piece of work; Dispose
	/// rolls back whatever is still open.
	/// </summary>
	public class ContexteMetier : IDisposable
	{
		protected DbConnection _Connexion;
		private TransactionMetier _Transaction;
		private bool _ConnexionDuPool;

		public class ContextEventCommitArgs : EventArgs
		{
			public ContexteMetier ContexteMetier { get; }

			public ContextEventCommitArgs(ContexteMetier ContexteMetier)
			{
				this.ContexteMetier = ContexteMetier;
			}
		}

		public IParamsValues UserParams { get; }
		public ISqlConnectionsPool Pool { get; }
		public ProgressTraitment ProgressTraitment { get; }
		// Le service web du programme : celui du démon, ou l'adresse du paramètre WebServiceURI
		public WebAPI WebAPI { get; protected set; }
		// Caisse en mode école (paramètre ModeEcoleCaisse = 1) : ses factures sont numérotées à part et imprimées en spécimen.
		public bool ModeEcoleCaisse => UserParams.GetParametre("ModeEcoleCaisse") == "1";
		// Base isolée de son réplicateur : aucun autre site n'est répliqué ici, elle ne l'est jamais.
		public bool IsolatedMode => false;

		/// <summary>
		/// Order matters: ParamsValues receives this once Pool and ProgressTraitment are set, and
		/// WebAPI reads a parameter through it.
		/// </summary>
		public ContexteMetier(DbConnection Connexion)
		{
			_Connexion = Connexion;
			Pool = new SqlConnectionsPool(Connexion);
			ProgressTraitment = new ProgressTraitment(new logger.ULog(Connexion));
			UserParams = new ParamsValues(this);
			WebAPI = new WebAPI(UserParams.GetParametre("WebServiceURI"));
		}

		private logger.ULog _Log;

		// Le journal de l'opération en cours (UseLog), sinon celui du traitement
		public logger.ULog Logs => _Log ?? ProgressTraitment.Logs;

		// Le contexte d'un traitement long du démon (TLR) : son contexte de réplicateur
		public bool IsTLR => this is ContexteReplicateur;

		// Ouvre le journal de l'opération Nom jusqu'au Dispose (Propagate : ses lignes vont aussi au journal d'avant)
		public ProgressTraitment.LogSwitch UseLog(string Nom, bool Propagate = false, bool Nouveau = false)
		{
			// Kept so that disposing the switch restores the enclosing log; nested UseLog calls
			// must be disposed in reverse order.
			logger.ULog precedent = _Log;
			_Log = Logs.CreateLogOperation(Nom);
			_Log.Propagate = Propagate;
			return new ProgressTraitment.LogSwitch(() => _Log = precedent);
		}

		// La première valeur de la première ligne (les entiers en Int64), null sans ligne ou pour NULL
		public object SQLReader(string SQL)
		{
			object valeur = null;
			bool lue = false;
			SQLReader(SQL, data =>
			{
				// Only the first row is kept, but the reader still goes through the rest.
				if (lue)
					return;
				lue = true;
				valeur = data.DataReader.IsDBNull(0) ? null : data.DataReader.GetValue(0);
			});
			// Example: an int 5 comes back as long 5, so callers can cast to long whatever the
			// column width.
			return valeur is int || valeur is short ? Convert.ToInt64(valeur) : valeur;
		}

		public void SQLReader(string SQL, Action<SQLReaderResult> Traitement)
		{
			SQLDirectReader reader = new SQLDirectReader(_Connexion, SQL);
			reader.DatasTraitment += (r, result) =>
			{
				// Traitement runs once per row, always with the same result object positioned on
				// the current row.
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
			// A NULL column reaches AutoSqlConvert as DBNull.Value.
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
			// Example: for int, no row gives 0, not null.
			return liste.Count > 0 ? liste[0] : default(T);
		}

		// Un contexte sur une nouvelle connexion du pool, rendue à son Dispose
		public ContexteMetier GetNewConnexion()
		{
			// _ConnexionDuPool is set only here, so Dispose returns to the pool only connections
			// taken this way.
			return new ContexteMetier(Pool.GetConnection()) { _ConnexionDuPool = true };
		}

		// Annule la transaction restée ouverte ; rend la connexion que GetNewConnexion a prise
		public void Dispose()
		{
			// The transaction's own connection is released first, then this context's connection
			// if it came from the pool.
			RollBack();
			if (_ConnexionDuPool)
				Pool.ReleaseConnection(_Connexion);
		}

		// La transaction en cours (Ouvre : en ouvre une s'il n'y en a pas) ; les envois au réplicateur y sont appliqués jusqu'à Commit ou RollBack.
		public TransactionMetier Transaction(bool Ouvre)
		{
			// The transaction gets its own pool connection, not _Connexion, so SQLReader on this
			// context runs outside it.
			if (_Transaction == null && Ouvre)
				_Transaction = new TransactionMetier(Pool.GetConnection());
			return _Transaction;
		}

		public bool EnTransaction
		{
			get { return _Transaction != null; }
		}

		public void Commit()
		{
			// _Transaction is cleared first, so a second Commit or RollBack returns at once.
			TransactionMetier transaction = _Termine();
			if (transaction == null)
				return;
			transaction.DbTransaction.Commit();
			_Libere(transaction);
			// EvCloture handlers run only after the commit and the release, with the context no
			// longer in a transaction.
			transaction.Cloture(this);
		}

		public void RollBack()
		{
			TransactionMetier transaction = _Termine();
			if (transaction == null)
				return;
			transaction.DbTransaction.Rollback();
			_Libere(transaction);
		}

		private TransactionMetier _Termine()
		{
			TransactionMetier transaction = _Transaction;
			_Transaction = null;
			return transaction;
		}

		private void _Libere(TransactionMetier Transaction)
		{
			Transaction.DbTransaction.Dispose();
			Pool.ReleaseConnection(Transaction.Connexion);
		}

		public void SendToReplicateur(Instruction Instruction, RepPriorities Priorite, JobTypes JobType)
		{
			SendToReplicateur(new Instructions { Instruction }, Priorite, JobType);
		}

		// Hors transaction, appliquées en une transaction ; Synchrone : le réplicateur les applique ici toujours aussitôt.
		public void SendToReplicateur(Instructions Instructions, RepPriorities Priorite, JobTypes JobType, string[] Magasins = null, bool Synchrone = true)
		{
			if (Instructions.Count == 0)
				return;
			// In an open transaction the instructions join it and are committed or rolled back
			// with it.
			if (_Transaction != null)
			{
				Replicateur.Applique(_Transaction.DbTransaction, Instructions);
				return;
			}
			// Otherwise a pooled connection applies them in a transaction of their own, and it is
			// returned even if one fails.
			DbConnection connexion = Pool.GetConnection();
			try
			{
				Replicateur.Applique(connexion, Instructions);
			}
			finally
			{
				Pool.ReleaseConnection(connexion);
			}
		}

		// Par blocs de Bloc instructions
		public void SendToReplicateur(int Bloc, Instructions Instructions, RepPriorities Priorite, JobTypes JobType, string[] Magasins = null)
		{
			// Example: 250 instructions with Bloc 100 go as 100, 100 and 50. Bloc must be
			// positive: with 0 the loop never ends.
			for (int i = 0; i < Instructions.Count; i += Bloc)
			{
				Instructions bloc = new Instructions();
				bloc.AddRange(Instructions.GetRange(i, Math.Min(Bloc, Instructions.Count - i)));
				SendToReplicateur(bloc, Priorite, JobType, Magasins);
			}
		}
	}
}
