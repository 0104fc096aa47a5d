using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AvForm;
using LienSGBDM;
using RepGestionBase;
using TemplateObjet;

namespace TemplateRecord.Block
{
	// Fenêtre d'un objet métier T faite de blocs (BlockParametre) : un bouton par bloc, le bloc choisi au centre ;
	// Enregistrer contrôle les blocs à enregistrer vus et montre le premier pas encore vu, puis les enregistre dans l'ordre et laisse le dernier conclure.
	public partial class FormBlock<T> : VForm, IBrowseRecordFormTemplate where T : class
	{
		/// <summary>
		/// The handler of an event sets Metier; LoadData hands it to every block, and it stays null
		/// if no handler sets it.
		/// </summary>
		public class MetierEventArgs : EventArgs
		{
			public T Metier { get; set; }
			public ContexteMetier ContexteMetier { get; }

			public MetierEventArgs(ContexteMetier ContexteMetier)
			{
				this.ContexteMetier = ContexteMetier;
			}
		}

		/// <summary>
		/// Carries the reference converted to text, never empty, since an empty reference raises
		/// the creation event instead.
		/// </summary>
		public class LoadMetierEventArgs : MetierEventArgs
		{
			public string No_Reference { get; }

			public LoadMetierEventArgs(ContexteMetier ContexteMetier, string No_Reference) : base(ContexteMetier)
			{
				this.No_Reference = No_Reference;
			}
		}

		// Un nouvel objet (Data : le contexte donné par la liste)
		public event EventHandler<MetierEventArgs> EvCreationMetierTraitement;
		/// <summary>
		/// Raised for a non-empty reference: EvCloneMetier when Clone is true, EvLoadMetier
		/// otherwise.
		/// </summary>
		public event EventHandler<LoadMetierEventArgs> EvLoadMetier;
		public event EventHandler<LoadMetierEventArgs> EvCloneMetier;

		private BlockParametre _Parametre = new BlockParametre();
		private BlockParametre.ParametreIBlock _Defaut;
		private BlockParametre.ParametreIBlock _Courant;
		/// <summary>
		/// Blocks shown at least once; Enregistrer shows an unseen saving block instead of checking
		/// it.
		/// </summary>
		private HashSet<BlockParametre.ParametreIBlock> _Vus = new HashSet<BlockParametre.ParametreIBlock>();
		private VBlockSaisie.MetierBlock _Metier = new VBlockSaisie.MetierBlock();
		/// <summary>
		/// Set only once every block's ActionEnregistrement has returned true.
		/// </summary>
		private bool _Valide;

		public FormBlock()
		{
			InitializeComponent();
		}

		public object Data { get; private set; }

		public void SetBlockParametre(BlockParametre Parametre)
		{
			_Parametre = Parametre;
		}

		// Le bloc montré à l'ouverture
		public void SetDefaultBlock(params BlockParametre.ParametreIBlock[] Blocks)
		{
			// Only the first block given is kept; with none, OnShown falls back to the first block
			// of ListBlock.
			_Defaut = Blocks.FirstOrDefault();
		}

		public VForm CreateRecordWindow(Form Owner)
		{
			return this;
		}

		public void SetBrowseContext(object Context)
		{
			Data = Context;
		}

		public void LoadData(object Reference, bool Clone, string Options)
		{
			ContexteFrontEnd ctx = new ContexteFrontEnd(new ProgressTraitment(null));
			// Convert.ToString turns null into an empty string, so a null reference also means
			// creation.
			string no = Convert.ToString(Reference);
			MetierEventArgs args;
			if (no == "")
			{
				args = new MetierEventArgs(ctx);
				EvCreationMetierTraitement?.Invoke(this, args);
			}
			else
			{
				LoadMetierEventArgs load = new LoadMetierEventArgs(ctx, no);
				(Clone ? EvCloneMetier : EvLoadMetier)?.Invoke(this, load);
				args = load;
			}
			// All blocks share this one MetierBlock, so what one block sets is seen by the others.
			_Metier.Metier = args.Metier;
			// A clone gets the creation title, like an empty reference.
			Text = no == "" || Clone ? _Parametre.TitreEnCreation : _Parametre.TytreEnModification;

			// Cleared so a repeated LoadData does not add a second row of buttons; every block is
			// initialised again.
			panelBoutons.Controls.Clear();
			foreach (BlockParametre.ParametreIBlock parametre in _Parametre.ListBlock)
			{
				parametre.Block.Initialise(_Metier, parametre);
				// Tag holds the parameter so _Affiche can find and bold this button by reference.
				Button bouton = new Button { Text = parametre.TitreBouton, Width = panelBoutons.Width - 8, Height = 40, Tag = parametre };
				bouton.Click += (sender, e) => _Affiche(parametre);
				panelBoutons.Controls.Add(bouton);
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// An empty ListBlock with no default block shows nothing.
			BlockParametre.ParametreIBlock premier = _Defaut ?? _Parametre.ListBlock.FirstOrDefault();
			if (premier != null)
				_Affiche(premier);
		}

		private void _Affiche(BlockParametre.ParametreIBlock Parametre)
		{
			// Enregistrer compares a failing block with this one to know whether its bubble is
			// visible.
			_Courant = Parametre;
			_Vus.Add(Parametre);
			labelInformation.Text = Parametre.Information;
			foreach (Button bouton in panelBoutons.Controls.OfType<Button>())
				bouton.Font = new System.Drawing.Font(bouton.Font, bouton.Tag == Parametre ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
			// Only one block is hosted at a time; Clear removes the previous block without
			// disposing it.
			panelBlock.Controls.Clear();
			Parametre.Block.Dock = DockStyle.Fill;
			panelBlock.Controls.Add(Parametre.Block);
			// Asked each time the block is shown, so the button follows the block's current
			// answer.
			buttonEnregistrer.Visible = Parametre.Block.Action() == VBlockSaisie.BoutonAction.Enregistrer;
			// Called after the block is docked and added, so it fills itself while on the form.
			Parametre.Block.ReAffecte();
		}

		private void buttonEnregistrer_Click(object sender, EventArgs e)
		{
			// Dans l'ordre, les blocs à enregistrer (les autres sont en lecture) : un bloc en faute reste montré (sa bulle), le premier pas encore vu est montré
			foreach (BlockParametre.ParametreIBlock parametre in _Parametre.ListBlock)
			{
				if (parametre.Block.Action() != VBlockSaisie.BoutonAction.Enregistrer)
					continue;
				// The user must press Enregistrer again once this block has been seen.
				if (!_Vus.Contains(parametre))
				{
					_Affiche(parametre);
					return;
				}
				if (!parametre.Block.CheckData())
				{
					// Hors de la fenêtre, le bloc n'a pu montrer sa bulle : il est montré, puis contrôlé à nouveau
					if (parametre != _Courant)
					{
						_Affiche(parametre);
						parametre.Block.CheckData();
					}
					return;
				}
			}
			// Every block is saved in list order, read-only ones included; a false stops at once,
			// earlier saves stand and _Valide stays false.
			ProgressTraitment progression = new ProgressTraitment(null);
			foreach (BlockParametre.ParametreIBlock parametre in _Parametre.ListBlock)
			{
				if (!parametre.Block.ActionEnregistrement(progression, new object[0]))
					return;
			}
			_Valide = true;
			// Called from the last block to the first; stops if one of them has closed and
			// disposed the form.
			for (int i = _Parametre.ListBlock.Count - 1; i >= 0 && !IsDisposed; i--)
				_Parametre.ListBlock[i].Block.ApresEnregistrement(new object[0]);
		}

		private void buttonFermer_Click(object sender, EventArgs e)
		{
			Close();
		}

		public bool GetIfRecordValidated()
		{
			return _Valide;
		}

		public bool GetIfWantToBeRecalled()
		{
			return false;
		}

		/// <summary>
		/// Null until a block calls MetierBlock.SetNo.
		/// </summary>
		public object GetActiveReference()
		{
			return _Metier.No;
		}

		public List<long> TagSelect { get; } = new List<long>();

		public void SetAgainFlag(bool Again)
		{
		}

		// Une fenêtre de blocs ne supprime rien.
		public void DeleteRecord(object[] Nos, object[] Quarantaines, EventHandler Apres)
		{
			throw new NotSupportedException();
		}
	}
}
