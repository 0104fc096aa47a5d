/*
 * Lines block of the invoice entry screen. EvParametre titles the block by invoice type, retail or
 * wholesale, and EvReAffectation hosts PanelDetailsGros for customer and family recipients or
 * PanelFacturationSociete for shops and suppliers. CheckData runs the invoice's own checks and
 * sends any error codes to the hosted panel, using the same recipient switch. Saving stores a new
 * invoice in full, or only the note of an existing one, then prints the invoice and closes the
 * form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TemplateRecord.Block;
using System.Threading;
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
using norteRo.Metier.Mouvement;
using static TemplateRecord.Block.VBlockSaisie;
using static norteRo.Metier.Mouvement.MetierFacture;
using static RepMetier.CMetier;

namespace Factures.Facturation
{
	public partial class BlockFacturationMembreLig : VBlockSaisie, IBlockSaisie<MetierFacture>
	{
		private VUserControl _InnerUserControl = null;

		public BlockFacturationMembreLig()
		{
			InitializeComponent();

		EvParametre += (sender, e) =>
		{
				// Any invoice type other than Vente or Gros throws, so a new type needs a case
				// here.
				switch (Metier.GetFactureType())
				{
					case TypeFacture.Vente:
						e.ParametreIBlock.Information = LoadResources.LoadPack.Translate("Choisissez les débits à facturer");
						e.ParametreIBlock.TitreBouton = LoadResources.LoadPack.Translate("Ventes à facturer");
						break;
					case TypeFacture.Gros:
						e.ParametreIBlock.Information = LoadResources.LoadPack.Translate("Choisissez les ventes à facturer");
						e.ParametreIBlock.TitreBouton = LoadResources.LoadPack.Translate("Ventes en gros à facturer");
						break;
					default:
						throw new NotSupportedException();
				}
			};

		EvReAffectation += (sender, e) =>
		{
			if (Parent != null && Visible)
			{
				Invoke(new System.Threading.ThreadStart(() =>
				{
					_InnerUserControl?.Dispose();
					Controls.Clear();
					// The recipient type picks the panel. The flag passed to SetMetier is true for
					// a customer family in PanelDetailsGros and for a shop in
					// PanelFacturationSociete.
					switch (Metier.GetFactureTypeRecepteur())
					{
						case TypeRecepteurFacture.Client:
							Controls.Add(_InnerUserControl = new PanelDetailsGros());
							((PanelDetailsGros)_InnerUserControl).SetMetier(Metier, false);
							break;
						case TypeRecepteurFacture.Familleclient:
							Controls.Add(_InnerUserControl = new PanelDetailsGros());
							((PanelDetailsGros)_InnerUserControl).SetMetier(Metier,true);
							break;
						case TypeRecepteurFacture.Magasin:
						case TypeRecepteurFacture.Fournisseur:
							Controls.Add(_InnerUserControl = new PanelFacturationSociete());
							((PanelFacturationSociete)_InnerUserControl).SetMetier(Metier, Metier.GetFactureTypeRecepteur() == TypeRecepteurFacture.Magasin);
							break;
						default:
							throw new NotImplementedException();
					}

					_InnerUserControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
					_InnerUserControl.Width = Width;
					_InnerUserControl.Height = Height - 12;
					_InnerUserControl.Location = new Point(6, 6);
				}));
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
			List<int> errors = new List<int>();
			// Errors come back as integer codes; an empty list means the invoice passed.
			Metier.CheckData(new ContexteFrontEnd(new ProgressTraitment(null)), out errors);
			if(errors.Count > 0)
			{
				// These casts mirror the switch in EvReAffectation, so the two switches must stay
				// in step when a recipient type is added.
				switch (Metier.GetFactureTypeRecepteur())
				{
					case TypeRecepteurFacture.Client:
					case TypeRecepteurFacture.Familleclient:
						((PanelDetailsGros)_InnerUserControl).ShowErrors(errors);
						break;
					case TypeRecepteurFacture.Magasin:
					case TypeRecepteurFacture.Fournisseur:
						((PanelFacturationSociete)_InnerUserControl).ShowErrors(errors);
						break;
					default:
						throw new NotImplementedException();
				}

				return false;
			}
			return true;
		}

		override public bool ActionEnregistrement(ProgressTraitment ProgressTraitment, object[] Options)
		{
			// A new invoice is saved in full and its reference is handed to the block host through
			// SetNo; an existing invoice only has its note saved.
			if (Metier.IsCreation())
			{
				Metier.Sauvegarde(new ContexteFrontEnd(ProgressTraitment), true);
				_GetMetier.SetNo(Metier.RetourRef());
			}
			else
			{
				Metier.SauvegardeNote(new ContexteFrontEnd(ProgressTraitment));
			}

			return true;
		}

		override public bool ApresEnregistrement(object[] Options)
		{
			// Prints the saved invoice by its number with the entry form's owner as parent, then
			// closes the entry form.
			Facturation.PrintFacture((VForm)FindForm().Owner, new string[] { Metier.GetFactureNoFacture().ToString() }, null);
			FindForm().Close();
			return true;
		}
	}
}
