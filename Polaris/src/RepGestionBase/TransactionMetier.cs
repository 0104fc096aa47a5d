using System;
using System.Data.Common;

namespace RepGestionBase
{
	// La transaction ouverte d'un contexte, sur une connexion de son pool ; EvCloture suit son Commit.
	public class TransactionMetier
	{
		public event EventHandler<ContexteMetier.ContextEventCommitArgs> EvCloture;

		internal DbTransaction DbTransaction { get; }
		internal DbConnection Connexion { get; }

		internal TransactionMetier(DbConnection Connexion)
		{
			this.Connexion = Connexion;
			// The transaction begins here, and ContexteMetier commits or rolls it back and
			// releases the connection.
			DbTransaction = Connexion.BeginTransaction();
		}

		internal void Cloture(ContexteMetier ContexteMetier)
		{
			// Handlers run on commit only, never on rollback.
			EvCloture?.Invoke(this, new ContexteMetier.ContextEventCommitArgs(ContexteMetier));
		}
	}
}
