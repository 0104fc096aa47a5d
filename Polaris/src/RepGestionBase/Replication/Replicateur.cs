using System.Data.Common;

namespace RepGestionBase.Replication
{
	// Le réplicateur : applique à la base des instructions, chacune suivie de ses filles, en une transaction.
	public static class Replicateur
	{
		public static void Applique(DbConnection Connexion, Instructions Instructions)
		{
			using (DbTransaction transaction = Connexion.BeginTransaction())
			{
				// If an instruction throws, Commit is skipped and disposing the transaction rolls
				// it back.
				Applique(transaction, Instructions);
				transaction.Commit();
			}
		}

		// Dans une transaction ouverte, que l'appelant termine.
		public static void Applique(DbTransaction Transaction, Instructions Instructions)
		{
			// One command serves every instruction and child, so they all run in order within the
			// same transaction.
			using (DbCommand command = Transaction.Connection.CreateCommand())
			{
				command.Transaction = Transaction;
				foreach (Instruction instruction in Instructions)
					Applique(command, instruction, null);
			}
		}

		private static void Applique(DbCommand Command, Instruction Instruction, Field CleParent)
		{
			string no = Instruction.Applique(Command, CleParent);
			foreach (Instruction fille in Instruction.Instructions)
				Applique(Command, fille, new Field("no_" + Instruction.Table, no));
		}
	}
}
