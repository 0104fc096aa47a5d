using logger;

namespace TemplateObjet
{
	// Suivi d'un traitement : son journal.
	public class ProgressTraitment
	{
		public ULog Logs { get; }
		// Le journal du poste de travail
		public static ULog Log => ULog.AppLog;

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
