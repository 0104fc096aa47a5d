/*
 * Header block of the invoice entry screen for customer or customer-family recipients. On each
 * reassignment it rebuilds a PanelInfosMembre for the current MetierFacture and passes it the
 * preselected recipient, and CheckData defers to that panel. It offers a Save button only for a
 * new invoice, performs no save itself, and closes its form after saving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TemplateRecord.Block;
using norteRo.Metier.Mouvement;
using static RepMetier.CMetier;
using System.Threading;
using static norteRo.Metier.Mouvement.MetierFacture;
using RepGestionBase;
using RepCommon.Metier.Client;
using torbeZo.Metier.Client;
using RepCommon.Metier.InfosReaders;
using torbeZo.Metier.Associations;
using RepGestionBase.Controls.Filters;
using AvForm;
using TemplateObjet;
using VegaControl;
using LienSGBDM;
using RepGestionBase.Templates;
using static TemplateRecord.Block.VBlockSaisie;

namespace Factures.Facturation
{
	public partial class BlockFacturationMembreEnt : VBlockSaisie, IBlockSaisie<MetierFacture>
	{
		private PanelInfosMembre _InnerUserControl = null;

		/// <summary>
		/// Recipient to preselect; empty means none. It is applied only when the panel is rebuilt,
		/// so it must be set before the next reassignment.
		/// </summary>
		private string _PreSelectedRecept = "";
		public string PreSelectedRecept
		{
			set
			{
				_PreSelectedRecept = value;
			}
		}

		public BlockFacturationMembreEnt()
		{
			InitializeComponent();

		EvMetierInit += (sender, e) =>
		{
		};

		EvReAffectation += (sender, e) =>
		{
			// Rebuilds only while parented and visible; Invoke runs the work on the UI thread.
			if (Parent != null && Visible)
			{
				Invoke(new ThreadStart(() =>
				{
					// The old panel is disposed and every child is removed before the new one is
					// added, so only one panel is hosted at a time.
					_InnerUserControl?.Dispose();
					Controls.Clear();
					switch (Metier.GetFactureTypeRecepteur())
					{
						case TypeRecepteurFacture.Client:
						case TypeRecepteurFacture.Familleclient:
							_InnerUserControl = new PanelInfosMembre();

							if (_PreSelectedRecept != "")
							{
								_InnerUserControl.PreSelect = _PreSelectedRecept;
							}

							Controls.Add(_InnerUserControl);
							// The flag tells the panel whether the recipient is a customer family
							// rather than a single customer.
							_InnerUserControl.SetMetier(Metier, Metier.GetFactureTypeRecepteur() == TypeRecepteurFacture.Familleclient);
							break;
						default:
							throw new NotImplementedException();
					}

					// The panel fills the block less a 12-pixel height margin, sits 6 pixels in,
					// and is anchored on all sides so it follows later resizes.
					_InnerUserControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
					_InnerUserControl.Width = Width;
					_InnerUserControl.Height = Height - 12;
					_InnerUserControl.Location = new Point(6, 6);
				}));
			}
		};

		EvBoutonAction += (sender, e) => {
			// Only a new invoice gets the Save button; an existing one is shown without an action.
			if (Metier.IsCreation())
			{
				e.BoutonAction = BoutonAction.Enregistrer;
			}
			else
			{
				e.BoutonAction = BoutonAction.Aucun;
			}
		};
		}

		public MetierFacture Metier
		{
			get
			{
				return _GetMetier.Metier as MetierFacture;
			}
		}

		public override bool CheckData()
		{
				return _InnerUserControl.CheckData();
		}

		override public bool ActionEnregistrement(ProgressTraitment ProgressTraitment, object[] Options)
		{
			return true;
		}

		override public bool ApresEnregistrement(object[] Options)
		{
			FindForm().Close();
			return true;
		}
	}
}
