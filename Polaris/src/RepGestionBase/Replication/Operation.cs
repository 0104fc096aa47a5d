using System.Data.Common;
using RepCommon.Constantes;
using TemplateObjet;

namespace RepGestionBase.Replication
{
	// Des instructions envoyées ensemble au réplicateur, qui les applique à la base en une transaction (aucun autre site n'attend : la priorité ne change rien).
	public class Operation
	{
		public Instructions Instructions { get; } = new Instructions();
		public RepPriorities Priority { get; set; }

		/// <summary>
		/// Applies every instruction in one transaction and commits it; an exception stops
		/// everything before the commit.
		/// </summary>
		public NoReturns TraitementOperation(ProgressTraitment Source, RepEnvironment RepEnvironment, DbConnection SqlConnection)
		{
			Replicateur.Applique(SqlConnection, Instructions);
			return new NoReturns();
		}
	}
}
