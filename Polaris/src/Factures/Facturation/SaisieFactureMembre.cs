/*
 * Sets up a two-step invoice entry form, with a client step followed by a step for choosing the
 * lines to invoice. The constructor builds the block parameters and then wires three events. The
 * creation handler builds a new MetierFacture and seeds it from whatever Data holds: a receiver
 * type, sales arguments or transfer arguments. The load and clone handlers fetch an existing
 * invoice by its reference number and pass the line-choice block to SetDefaultBlock.
 */
using LoadResources;
using norteRo.Metier.Mouvement;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TemplateRecord.Block;

namespace Factures.Facturation
{
    public class SaisieFactureMembre : FormBlock<MetierFacture>
    {
        private IContainer components = null;

        public SaisieFactureMembre()
        {
            InitializeComponent();
            
            var block = new BlockParametre
            {
                TitreEnCreation = LoadPack.Translate("Création d'une facture"),
                TytreEnModification = LoadPack.Translate("Visualisation d'une facture"),
                TitreAction = LoadPack.Translate("Création d'une facture")
            };
            // Kept in a local so the creation handler can set PreSelectedRecept on this same
            // instance later.
            var blockEnt = new BlockFacturationMembreEnt();
            var blockTiers = new BlockParametre.ParametreIBlock(blockEnt, LoadPack.Translate("Client"), LoadPack.Translate("Saisissez les informations client"), "", 0, true, true, false, true);
            block.ListBlock.Add(blockTiers);

            // Its labels are not fixed here, because the creation handler may reword them for
            // transfers.
            var choixDebits = new BlockParametre.ParametreIBlock(new BlockFacturationMembreLig(), LoadPack.Translate("Ventes à facturer"), LoadPack.Translate("Choisissez les débits à facturer"), "", 0, true, true, false, true);
            block.ListBlock.Add(choixDebits);

            SetBlockParametre(block);

            EvCreationMetierTraitement += (sender, e) =>
            {
                e.Metier = new MetierFacture();
                // The pattern checks run in order and only the first match applies, so a bare
                // receiver type sets nothing but the receiver.
                if (Data is MetierFacture.TypeRecepteurFacture r)
                    e.Metier.SetTypeRecepteurFacture(r);
                else if (Data is MetierFacture.SaisieFactureArgsDet args)
                {
                    e.Metier.SetTypeRecepteurFacture(args.Type);
                    // The issuer number is applied as a store number only in SurMagasin mode, and
                    // as a company number in every other mode.
                    if (args.ModeMembre == MetierFacture.ModeFacturationMembre.SurMagasin)
                        e.Metier.SetFactureNoMagasinE(args.NoEmet);
                    else
                        e.Metier.SetFactureNoSocieteE(args.NoEmet);
                    foreach (var n in args.Nos)
                    {
                        e.Metier.AddLigVte(e.ContexteMetier, long.Parse(n));
                    }
                    if (args.Type == MetierFacture.TypeRecepteurFacture.Membre)
                        e.Metier.SetFactureNoMembre(args.NoRecept);
                    else
                        e.Metier.SetFactureNoFamilleClient(args.NoRecept);
                    // The receiver number is handed over as text, so 42 becomes "42".
                    blockEnt.PreSelectedRecept = args.NoRecept.ToString();
                }
                else if (Data is MetierFacture.SaisieFactureArgsTra argst)
                {
                    // The same block object is relabelled at creation time, so the second step
                    // reads as transfers rather than sales.
                    choixDebits.TitreBouton = LoadPack.Translate("Transferts à facturer");
                    choixDebits.Information = LoadPack.Translate("Choisissez les transferts à facturer");
                    e.Metier.SetTypeRecepteurFacture(argst.Type);
                    if (argst.ModeTra == MetierFacture.ModeFacturationTra.SurMagasin)
                        e.Metier.SetFactureNoMagasinE(argst.NoEmet);
                    else
                        e.Metier.SetFactureNoSocieteE(argst.NoEmet);
                    foreach (var n in argst.Nos)
                    {
                        e.Metier.AddMvtMagasin(e.ContexteMetier, long.Parse(n));
                    }
                    // By this point the movements have already been added; an unsupported receiver
                    // type then throws NotImplementedException.
                    switch (argst.Type)
                    {
                        case MetierFacture.TypeRecepteurFacture.Membre:
                            e.Metier.SetFactureNoMembre(argst.NoRecept);
                            break;
                        case MetierFacture.TypeRecepteurFacture.Non_Tiers:
                            e.Metier.SetFactureNoMagasin(argst.NoRecept);
                            break;
                        case MetierFacture.TypeRecepteurFacture.Societe:
                            e.Metier.SetFactureNoSociete(argst.NoRecept);
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
                else if (e.Metier.GetFactureType() != MetierFacture.TypeFacture.VO)
                {
                    choixDebits.TitreBouton = LoadPack.Translate("Transferts à facturer");
                    choixDebits.Information = LoadPack.Translate("Choisissez les transferts à facturer");
                }
            };

            EvLoadMetier += (sender, e) =>
            {
                // Loads the invoice identified by e.No_Reference through the business context.
                e.Metier = MetierFacture.LoadFromNoFacture(e.ContexteMetier, e.No_Reference);
                SetDefaultBlock(new BlockParametre.ParametreIBlock[] { choixDebits });
            };

            EvCloneMetier += (sender, e) =>
            {
                // Cloning uses ModifyFromNoFacture rather than LoadFromNoFacture, but still opens
                // on the same line-choice block.
                e.Metier = MetierFacture.ModifyFromNoFacture(e.ContexteMetier, e.No_Reference);
                SetDefaultBlock(new BlockParametre.ParametreIBlock[] { choixDebits });
            };
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit dispose, not during finalisation.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
