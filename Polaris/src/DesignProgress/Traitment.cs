using System;
using System.Threading;
using System.Windows.Forms;
using TemplateObjet;

namespace DesignProgress
{
	// Un travail fait hors du fil de l'interface (TraitmentProc), puis achevé sur lui (TraitmentComplete, avec l'erreur s'il y en a eu une).
	public class Traitment : ProgressTraitment
	{
		public delegate void TraitmentEventHandler(Traitment Source, ProgressStats Stats);
		public delegate void TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled);

		public event TraitmentEventHandler TraitmentProc;
		public event TraitmentCompleteEventHandler TraitmentComplete;

		/// <summary>
		/// Cancel sets this flag on the calling thread, and the worker reads it in CancelCheck.
		/// </summary>
		private volatile bool _Annule;

		public Traitment() : base(null)
		{
		}

		public bool Annule
		{
			get { return _Annule; }
		}

		public void Cancel()
		{
			_Annule = true;
		}

		// Arrête le travail quand il a été annulé.
		public override void CancelCheck()
		{
			if (_Annule)
				throw new CancelException();
		}

		// Le travail et sa fin, à la suite
		public Traitment OnDo(TraitmentEventHandler Travail)
		{
			TraitmentProc += Travail;
			return this;
		}

		public Traitment OnEnd(TraitmentCompleteEventHandler Fin)
		{
			TraitmentComplete += Fin;
			return this;
		}

		public void BeginExecute(Form Owner)
		{
			// Completion runs on Owner if its handle exists, else on the main window. If there is
			// neither, it runs on the pool thread.
			Control interfaceFil = Owner != null && Owner.IsHandleCreated ? Owner : AvForm.WindowsManager.Manager.MainWindow;
			ProgressStats stats = new ProgressStats();
			ThreadPool.QueueUserWorkItem(etat =>
			{
				Exception erreur = null;
				try
				{
					// A cancelled run ends without error, so TraitmentComplete receives null.
					TraitmentProc?.Invoke(this, stats);
				}
				catch (CancelException)
				{
				}
				catch (Exception ex)
				{
					erreur = ex;
				}
				Action fin = () =>
				{
					// A handler sets ExceptionHandled to true to suppress the default error box.
					bool traitee = false;
					TraitmentComplete?.Invoke(this, erreur, ref traitee);
					if (erreur != null && !traitee)
						MessageBox.Show(interfaceFil as Form, erreur.Message, LoadResources.LoadPack.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				};
				if (interfaceFil == null)
				{
					fin();
					return;
				}
				try
				{
					interfaceFil.BeginInvoke(fin);
				}
				catch (InvalidOperationException)
				{
					// La fenêtre a été fermée entre-temps : rien à achever sur elle
				}
			});
		}
	}
}
