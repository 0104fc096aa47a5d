using logger;

namespace TemplateObjet
{
	// Suivi d'un traitement : son journal.
	public class ProgressTraitment
	{
		public ULog Logs { get; }

		public ProgressTraitment(ULog Logs)
		{
			this.Logs = Logs;
		}

		// Ce qui peut être annulé le vérifie ici.
		public virtual void CancelCheck()
		{
		}
	}
}
