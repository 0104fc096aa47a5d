using System;
using System.Windows.Forms;
using TemplateObjet;

namespace TemplateRecord.Block
{
	// Un bloc d'une fenêtre FormBlock : il montre et contrôle une partie de l'objet métier, puis l'enregistre.
	public partial class VBlockSaisie : UserControl
	{
		// Le bouton d'action que le bloc propose
		public enum BoutonAction
		{
			/// <summary>
			/// Aucun hides Enregistrer and leaves the block out of the checks at save.
			/// </summary>
			Aucun,
			Enregistrer
		}

		public class BoutonActionEventArgs : EventArgs
		{
			/// <summary>
			/// Defaults to Enregistrer, so a block with no EvBoutonAction handler is checked and
			/// saved.
			/// </summary>
			public BoutonAction BoutonAction { get; set; } = BoutonAction.Enregistrer;
		}

		public class ParametreEventArgs : EventArgs
		{
			public BlockParametre.ParametreIBlock ParametreIBlock { get; }

			public ParametreEventArgs(BlockParametre.ParametreIBlock ParametreIBlock)
			{
				this.ParametreIBlock = ParametreIBlock;
			}
		}

		// L'objet métier de la fenêtre, et la référence qu'il a reçue à son enregistrement
		public class MetierBlock
		{
			/// <summary>
			/// Set by FormBlock.LoadData; the internal setter keeps blocks from replacing it.
			/// </summary>
			public object Metier { get; internal set; }
			public object No { get; private set; }

			public void SetNo(object No)
			{
				this.No = No;
			}
		}

		// Le métier est donné au bloc
		public event EventHandler EvMetierInit;
		// Le bloc est montré : il se remplit
		public event EventHandler EvReAffectation;
		public event EventHandler<BoutonActionEventArgs> EvBoutonAction;
		// Le bloc ajuste son bouton et son texte au métier
		public event EventHandler<ParametreEventArgs> EvParametre;

		/// <summary>
		/// The MetierBlock shared by every block of the window; null before Initialise.
		/// </summary>
		protected MetierBlock _GetMetier { get; private set; }

		public VBlockSaisie()
		{
			InitializeComponent();
		}

		public virtual bool CheckData()
		{
			return true;
		}

		public virtual bool ActionEnregistrement(ProgressTraitment ProgressTraitment, object[] Options)
		{
			return true;
		}

		public virtual bool ApresEnregistrement(object[] Options)
		{
			return true;
		}

		internal void Initialise(MetierBlock Metier, BlockParametre.ParametreIBlock Parametre)
		{
			_GetMetier = Metier;
			// The business object is given before EvParametre, so a handler adjusting text can
			// read it.
			EvMetierInit?.Invoke(this, EventArgs.Empty);
			EvParametre?.Invoke(this, new ParametreEventArgs(Parametre));
		}

		internal void ReAffecte()
		{
			EvReAffectation?.Invoke(this, EventArgs.Empty);
		}

		internal BoutonAction Action()
		{
			// Asked anew on each call, so the answer can change with the business object.
			BoutonActionEventArgs args = new BoutonActionEventArgs();
			EvBoutonAction?.Invoke(this, args);
			return args.BoutonAction;
		}
	}
}
