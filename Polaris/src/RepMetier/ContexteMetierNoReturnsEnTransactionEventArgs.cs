using RepGestionBase;

namespace RepMetier
{
	// Après l'écriture de l'objet, dans sa transaction : ce qu'envoie ContexteMetier au réplicateur en fait partie.
	public class ContexteMetierNoReturnsEnTransactionEventArgs : ContexteMetierEventArgs
	{
		/// <summary>
		/// Raised after SendToReplicateur and before a Commit made by Sauvegarde.
		/// </summary>
		public ContexteMetierNoReturnsEnTransactionEventArgs(ContexteMetier ContexteMetier) : base(ContexteMetier)
		{
		}
	}
}
