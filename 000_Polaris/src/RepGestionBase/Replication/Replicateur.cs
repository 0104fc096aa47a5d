using System.Data.Common;

namespace RepGestionBase.Replication
{
	// Le réplicateur : applique à la base des instructions, chacune suivie de ses filles, en une transaction.
	public static class Replicateur
	{
		public static void Applique(DbConnection Connexion, Instructions Instructions)
		{
			using (DbTransaction transaction = Connexion.BeginTransaction())
			using (DbCommand command = Connexion.CreateCommand())
			{
				command.Transaction = transaction;
				foreach (Instruction instruction in Instructions)
					Applique(command, instruction, null);
				transaction.Commit();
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
