/*
 * Builds the invoice entry form on FormBlock<MetierFacture>: the constructor sets the titles, adds
 * one selection block (BlockFacturationPro) for the items to invoice, and registers three
 * handlers. The creation handler makes a new MetierFacture and pre-fills it according to the
 * runtime type of Data. The load and clone handlers fetch an existing invoice by its reference
 * number instead. All three handlers capture the same choixDebits settings object, so label
 * changes made in one call persist on it afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using LoadResources;
using Templates;
using TemplateMetier;
using TemplateMetier.Args;
using TemplateMetier.Blockage;
using TemplateRecord.Block;
using InfosReaders;

using Parametre.Blockage;
using Parametre.Maj;
using Parametre.Session;
using Parametre.Registre;
using Browse;

using torbeZo.Metier.Client;
using norteRo.Metier;
using norteRo.Metier.Mouvement;
using logger;
using TemplateRecord;
using TemplateMetier.Filters;

namespace Factures.Facturation
{
    public class SaisieFacturePro : FormBlock<MetierFacture>
    {
        private IContainer components;

        public SaisieFacturePro()
        {
            // Ajout du composant pour l'éditer
            InitializeComponent();

            // Création des paramétrage du block de l'éditon de facture.
            BlockParametre param = new BlockParametre();
            param.TitreEnCreation = LoadPack.Translate("Création d'une facture");
            param.TytreEnModification = LoadPack.Translate("Visualisation d'une facture");
            param.TitreAction = LoadPack.Translate("Création d'une facture");

            // Création du block de sélection des débits à faturer.
            BlockParametre.ParametreIBlock choixDebits = new BlockParametre.ParametreIBlock(new BlockFacturationPro(),
                                                                                            LoadPack.Translate("Ventes à facturer"),
                                                                                            LoadPack.Translate("Choisissez les débits à facturer"),
                                                                                            "");
            param.ListBlock.Add(choixDebits);
            SetBlockParametre(param);

            // Data is tested in order: a bare receiver type, detail arguments (sale lines),
            // transfer arguments (store movements), and anything else, which is treated as entry
            // by the user.
            EvCreationMetierTraitement += (sender, e) =>
            {
                e.Metier = new MetierFacture();
                if (Data is MetierFacture.TypeRecepteurFacture)
                {
                    // Only the button text and hint change here; the invoice itself only receives
                    // its receiver type.
                    choixDebits.TitreBouton = LoadPack.Translate("Transferts à facturer");
                    choixDebits.Information = LoadPack.Translate("Choisissez les transferts à facturer");
                    e.Metier.SetTypeRecepteurFacture((MetierFacture.TypeRecepteurFacture)Data);
                }
                // Si c'est la premiere facture passent par le formulaire de données.
                else if (Data is MetierFacture.SaisieFactureArgsDet)
                {
                    MetierFacture.SaisieFactureArgsDet data = (MetierFacture.SaisieFactureArgsDet)Data;

                    // Passage des paramètre pour renseigner la facture.
                    e.Metier.SetTypeRecepteurFacture(data.Type);

                    // NoEmet fills either the emitting store or the emitting company: the store
                    // when the mode is MagasinEmetteur, the company for any other mode.
                    if (data.ModeMembre == MetierFacture.ModeFacturationMembre.MagasinEmetteur)                    
                        e.Metier.SetFactureNoMagasinE(data.NoEmet);                    
                    else                    
                        e.Metier.SetFactureNoSocieteE(data.NoEmet);

                    // Each entry of Nos is parsed with long.Parse, so a non-numeric or
                    // out-of-range string throws and aborts the creation; an empty list simply
                    // adds no line.
                    foreach (String iNo in data.Nos)
                        e.Metier.AddLigVte(e.ContexteMetier, long.Parse(iNo));

                    // Facture aux membres
                    if (data.Type == MetierFacture.TypeRecepteurFacture.Membre)
                        e.Metier.SetFactureNoMembre(data.NoRecept);
                    // Facture à la famille
                    else
                        e.Metier.SetFactureNoFamilleClient(data.NoRecept);
                }
                else if (Data is MetierFacture.SaisieFactureArgsTra)
                {
                    choixDebits.TitreBouton = LoadPack.Translate("Transferts à facturer");
                    choixDebits.Information = LoadPack.Translate("Choisissez les transferts à facturer");

                    MetierFacture.SaisieFactureArgsTra data = (MetierFacture.SaisieFactureArgsTra)Data;

                    // Passage des paramètre pour renseigner la facture.
                    e.Metier.SetTypeRecepteurFacture(data.Type);
                    // Same emitter rule as for sales, but driven by ModeTra instead of ModeMembre.
                    if (data.ModeTra == MetierFacture.ModeFacturationTra.MagasinEmetteur)                    
                        e.Metier.SetFactureNoMagasinE(data.NoEmet);                    
                    else                    
                        e.Metier.SetFactureNoSocieteE(data.NoEmet);

                    // Transfers add store movements (AddMvtMagasin) where the sales path adds sale
                    // lines (AddLigVte).
                    foreach (String iNo in data.Nos)
                        e.Metier.AddMvtMagasin(e.ContexteMetier, long.Parse(iNo));

                    // Unlike the sales path, which sends every non-member receiver to a client
                    // family, transfers accept only member, store or company receivers; any other
                    // type, such as a family, throws NotSupportedException.
                    switch (data.Type)
                    {
                        case MetierFacture.TypeRecepteurFacture.Membre:
                            e.Metier.SetFactureNoMembre(data.NoRecept);
                            break;
                        case MetierFacture.TypeRecepteurFacture.Magasin:
                            e.Metier.SetFactureNoMagasin(data.NoRecept);
                            break;
                        case MetierFacture.TypeRecepteurFacture.Societe:
                            e.Metier.SetFactureNoSociete(data.NoRecept);
                            break;
                        default:
                             throw new NotSupportedException();
                    }
                }
                // Si si c'est l'utilisateur.
                else
                {
                    // The invoice was just constructed, so this reads the type a new MetierFacture
                    // starts with; any type other than Normale gets the transfer wording.
                    if (e.Metier.GetFactureType() != MetierFacture.TypeFacture.Normale)
                    {
                        choixDebits.TitreBouton = LoadPack.Translate("Transferts à facturer");
                        choixDebits.Information = LoadPack.Translate("Choisissez les transferts à facturer");
                    }
                }

                return;
            };

            EvLoadMetier += (sender, e) =>
            {
                // Loading an existing invoice also makes the selection block the default one.
                e.Metier = MetierFacture.LoadFromNoFacture(e.ContexteMetier, e.No_Reference);
                SetDefaultBlock(choixDebits);
            };

            EvCloneMetier += (sender, e) =>
            {
                // The clone handler obtains its invoice through ModifyFromNoFacture rather than
                // LoadFromNoFacture, then sets the same default block.
                e.Metier = MetierFacture.ModifyFromNoFacture(e.ContexteMetier, e.No_Reference);
                SetDefaultBlock(choixDebits);
            };
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed on an explicit Dispose call, not from a finalizer, and
            // may be null if InitializeComponent never ran.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            // Permet de définir le font pour éviter des probkème d'affichage de label dans les usercontrol.
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

    }
}
