using System;

namespace TemplateObjet
{
	// Levée par CancelCheck quand le traitement a été annulé
	public class CancelException : Exception
	{
		// Afficher : l'annulation est à signaler à l'utilisateur
		public bool Afficher { get; }

		/// <summary>
		/// Afficher stays false, so the cancellation is not shown.
		/// </summary>
		public CancelException()
		{
		}

		public CancelException(bool Afficher)
		{
			this.Afficher = Afficher;
		}
	}
}
