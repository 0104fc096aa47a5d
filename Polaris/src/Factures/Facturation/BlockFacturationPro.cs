/*
 * Hosts one company billing panel inside an entry block for a MetierFacture and drives the block's
 * validation, save and after-save steps. On reassignment, the invoice is passed to the panel on
 * the control's thread, with true for receiver types Aucun, Auto and Magasin and false for
 * Societe. CheckData sends error codes to the panel. ActionEnregistrement saves and records the
 * invoice reference, and ApresEnregistrement prints that invoice and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvForm;
using logger;
using LienSGBDM;
using norteRo.Metier.Mouvement;
using RepGestionBase;
using RepMetier;
using TemplateObjet;
using TemplateRecord.Block;

namespace Factures.Facturation {
    public partial class BlockFacturationPro : VBlockSaisie, IBlockSaisie<MetierFacture> {
        public BlockFacturationPro() {
            InitializeComponent();
            // The handler acts only while the block is attached and visible, and Invoke runs the
            // panel update on the control's thread; an unknown receiver type throws
            // NotSupportedException.
            this.EvReAffectation += (object sender, EventArgs e) => {
                if (Parent != null && Visible) {
                    this.Invoke(new System.Threading.ThreadStart(() => {
                        switch (Metier.GetFactureTypeRecepteur()) {
                            case MetierFacture.TypeRecepteurFacture.Aucun:
                            case MetierFacture.TypeRecepteurFacture.Auto:
                            case MetierFacture.TypeRecepteurFacture.Magasin:
                                panelFacturationSociete1.SetMetier(Metier, true);
                                break;
                            case MetierFacture.TypeRecepteurFacture.Societe:
                                panelFacturationSociete1.SetMetier(Metier, false);
                                break;
                            default:
                                throw new NotSupportedException();
                        }
                    }));
                }
            };
        }

        /// <summary>
        /// The cast throws InvalidCastException if the held business object is not a MetierFacture.
        /// </summary>
        public MetierFacture Metier => (MetierFacture)this._GetMetier.Metier;

        public override bool CheckData() {
            List<int> errors = new List<int>();
            Metier.CheckData(new ContexteFrontEnd(new ProgressTraitment(null)), out errors);
            // Every known receiver type sends the errors to the same panel; any error makes
            // validation fail.
            if (errors.Count > 0) {
                switch (Metier.GetFactureTypeRecepteur()) {
                    case MetierFacture.TypeRecepteurFacture.Aucun:
                    case MetierFacture.TypeRecepteurFacture.Auto:
                        panelFacturationSociete1.ShowErrors(errors);
                        break;
                    case MetierFacture.TypeRecepteurFacture.Magasin:
                    case MetierFacture.TypeRecepteurFacture.Societe:
                        panelFacturationSociete1.ShowErrors(errors);
                        break;
                    default:
                        throw new NotSupportedException();
                }
                return false;
            }
            return true;
        }

        public override bool ActionEnregistrement(ProgressTraitment ProgressTraitment, object[] Options) {
            // A new invoice gets a full save and then the block number from RetourRef; an existing
            // one saves only its note.
            if (Metier.IsCreation()) {
                Metier.Sauvegarde(new ContexteFrontEnd(ProgressTraitment), true);
                this._GetMetier.SetNo(Metier.RetourRef());
            } else {
                Metier.SauvegardeNote(new ContexteFrontEnd(ProgressTraitment));
            }
            return true;
        }

        public override bool ApresEnregistrement(object[] Options) {
            // The invoice number is passed as the single print argument, with the form's owner as
            // parent, or null when it is not a VForm.
            Facturation.PrintFacture(this.FindForm().Owner as VForm, new string[] { Metier.GetFactureNoFacture().ToString() }, null);
            this.FindForm().Close();
            return true;
        }
    }
}
