using System;
using System.Windows.Forms;
using DesignProgress;

namespace LienSGBDM
{
	// Le lien du poste de travail à sa base
	public static class SGBDM
	{
		/// <summary>
		/// Single shared instances for the whole workstation.
		/// </summary>
		public static readonly ListeConnexions ListeConnexions = new ListeConnexions();
		public static readonly ReplicateurFrontEnd Replicateur = new ReplicateurFrontEnd();
		public static readonly Magasins Magasins = new Magasins();

		// Work sur un contexte hors du fil de l'interface, puis Done sur lui
		public static void Action(Form Owner, Action<ContexteFrontEnd> Work, Action<Traitment> Done = null)
		{
			// Work runs on the Traitment's own Source; Done gets the Traitment once it completes.
			Traitment traitment = new Traitment();
			traitment.TraitmentProc += (Source, Stats) =>
			{
				Work(new ContexteFrontEnd(Source));
			};
			traitment.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
			{
				// On error Done is skipped, and ExceptionHandled is left as it came in.
				if (Error == null)
					Done?.Invoke(Source);
			};
			traitment.BeginExecute(Owner);
		}
	}
}
