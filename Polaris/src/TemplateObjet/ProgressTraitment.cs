using System;
using logger;

namespace TemplateObjet
{
	// Suivi d'un traitement : son journal.
	public class ProgressTraitment
	{
		public ULog Logs { get; }
		// Le journal du poste de travail
		public static ULog Log => ULog.AppLog;

		public ProgressStats Stats { get; } = new ProgressStats();

		// Le journal d'une opération, en place jusqu'à Dispose
		public class LogSwitch : IDisposable
		{
			private Action _Retour;

			public LogSwitch(Action Retour)
			{
				_Retour = Retour;
			}

			public void Dispose()
			{
				// Retour is cleared after running, so a second Dispose does nothing.
				_Retour?.Invoke();
				_Retour = null;
			}
		}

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
