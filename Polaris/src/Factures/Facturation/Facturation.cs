/*
 * A Windows Forms window lists invoices in a Browse grid, filtered by the kind of recipient picked
 * with the radio buttons on the left panel: client, family, company or shop. Each radio click
 * rewrites the grid's extra WHERE clause, shows or hides the matching columns, stores the kind in
 * _CurrentType, picks the entry form the grid opens, and regenerates the list. Row callbacks set
 * each row's checkbox and status appearance. Ticking a checkbox saves an action flag in a
 * background Traitment. Printing, cancelling and forced automatic invoicing go through
 * MetierFacture, and the checkbox, print, create, clone, cancel and forced-invoicing paths first
 * stop with a message when the replicator is in isolated mode.
 */
using Browse;
using System;
using System.Data;
using System.Windows.Forms;
using AvForm;
using LoadResources;
using Listes;
using RepCommon;
using System.Drawing;
using System.Collections.Generic;
using VReport.Formaters;
using VReport;
using LienSGBDM.Impressions;
using System.Linq;
using DesignProgress;
using TemplateObjet;
using LienSGBDM;
using RepGestionBase;
using norteRo.Metier.Mouvement;
using TemplateRecord;
using Templates;
using ZalvarenControl;
using CustomReports;
using ManagedReports.Elements;
using RepMetier;
using VegaControl;
using ManagedReports;

namespace Factures.Facturation
{
    public class Facturation : AvForm.VForm
    {
        /// <summary>
        /// Recipient kind of the last applied filter, handed to the grid as BrowseContext on
        /// creation; it starts as membre to match the radio button checked in the designer.
        /// </summary>
        private norteRo.Metier.Mouvement.MetierFacture.TypeRecepteurFacture _CurrentType = norteRo.Metier.Mouvement.MetierFacture.TypeRecepteurFacture.membre;

        private System.ComponentModel.IContainer components;
        private VegaControl.Block.VPanelMetro vPanelMetro1;
        private VRadioButton vRadioButtonFactMag;
        private VRadioButton vRadioButtonFactSoc;
        private VRadioButton vRadioButtonFactFam;
        private VRadioButton vRadioButtonFactMembre;
        private VPanel vPanel1;
        private VButtonTemplate vButtonCreateFact;
        /// <summary>
        /// Its SqlChampDeReference is f.no_facture, so GetChampDeReference and GetSelectedNoInterne
        /// yield invoice numbers from that column.
        /// </summary>
        private Browse.Browse browseFactures;
        private BrowseColumnHeader browseColumnHeaderCodeFact;
        private BrowseColumnHeader browseColumnHeaderFamille;
        private BrowseColumnHeader browseColumnHeaderMembre;
        private BrowseColumnHeader browseColumnHeaderSociete;
        private BrowseColumnHeader browseColumnHeaderMag;
        private VButtonTemplate vButtonTemplateSeeFact;
        private ImageList imageListMenu;
        private BrowseColumnHeader browseColumnHeaderDateCrea;
        private BrowseColumnHeader browseColumnHeaderDatePai;
        private BrowseColumnHeader browseColumnHeaderTotHT;
        private BrowseColumnHeader browseColumnHeaderTotTTC;
        private VButtonTemplate vButtonTemplateClose;
        private BrowseColumnHeader browseColumnHeaderMagE;
        private BrowseColumnHeader browseColumnHeaderSocE;
        private BrowseColumnHeader browseColumnHeaderNote;
        private VButton vButtonPrint;
        /// <summary>
        /// Bound as the grid's clone button but made invisible in the designer, so cloning is
        /// reachable only through the grid itself.
        /// </summary>
        private VButton vButtonModif;
        private BrowseColumnHeader browseColumnHeaderStatus;
        private BStyle bStyleOk;
        private BStyle bStyleAnn;
        private ImageList imageListBrowse;
        private BrowseColumnHeader browseColumnHeaderPrinted;
        private BrowseColumnHeader browseColumnHeaderTypeFact;
        private VButton vButtonCancel;
        /// <summary>
        /// Labelled to force automatic invoicing; unlike the other radio buttons it does not change
        /// the list filter.
        /// </summary>
        private VRadioButton vRadioButton1;
        private BrowseColumnHeader bFrais;

        public Facturation()
        {
            InitializeComponent();
            // Registers Magasin and Societe with the grid's filter component as impossible
            // extractions.
            browseFactures.GetFilterComponent().AddImpossibleExtraction(new[] { "Magasin", "Societe" });

            // The order of adds sets the indices used below: 0 and 1 both get the clients image so
            // the client and family buttons share it, 2 is shops, 3 is companies.
            imageListMenu.Images.Add(LoadResources.LoadPack.Images("clients"));
            imageListMenu.Images.Add(LoadResources.LoadPack.Images("clients"));
            imageListMenu.Images.Add(LoadResources.LoadPack.Images("paramMagasin"));
            imageListMenu.Images.Add(LoadResources.LoadPack.Images("paramSociete"));

			// Index 0 is the checked icon and index 1 the error icon, matching ImageIndex 0 of
			// bStyleOk and 1 of bStyleAnn.
			imageListBrowse.Images.Add(LoadResources.LoadPack.Images("IconChecked16"));
			imageListBrowse.Images.Add(LoadResources.LoadPack.Images("IconError16"));

			vRadioButtonFactMembre.ImageIndex = 0;
            vRadioButtonFactFam.ImageIndex = 1;
            vRadioButtonFactMag.ImageIndex = 2;
            vRadioButtonFactSoc.ImageIndex = 3;


            // The last arguments are the table aliases also used in each column's ChampSQL, such
            // as m for the client and m2 for the family head, so the formatter reads fields of the
            // right joined table.
            AutoFormat.ForceFormat(browseColumnHeaderMembre, FormatHeaderType.membrePseudo, "m");

            AutoFormat.ForceFormat(browseColumnHeaderFamille, FormatHeaderType.membrePseudo, "m2");

            AutoFormat.ForceFormat(browseColumnHeaderCodeFact, FormatHeaderType.FactureNo, "f");

            AutoFormat.ForceFormat(browseColumnHeaderMag, FormatHeaderType.magasinlibelle, "mag");

            AutoFormat.ForceFormat(browseColumnHeaderMagE, FormatHeaderType.magasinlibelle, "mag2");

            // The TTC column is formatted with both the billed shop alias mag2 and the soc2 alias,
            // while HT uses only mag2.
            AutoFormat.ForceFormat(browseColumnHeaderTotTTC, FormatHeaderType.PUDeviseAvecFrancsConvert, "mag2", "soc2");

            AutoFormat.ForceFormat(browseColumnHeaderTotHT, FormatHeaderType.PUDeviseAvecFrancsConvert, "mag2");



            // PTypeFact turns the raw f.type value into its enum description for display.
            browseColumnHeaderTypeFact.procStyle = PTypeFact;

            // AddCheck runs for each row read, setting its checkbox and status appearance.
            browseFactures.procGT += AddCheck;

            browseColumnHeaderStatus.InfoToolTip = LoadResources.LoadPack.Translate("?IMG<IconError16>  Factures annulées ou d'annulation");

            // Replaces the PrixDevise casing set in the designer with Prix and a price style
            // procedure.
            browseColumnHeaderTotTTC.FormatChamp = ColumnCasing.Prix;

			browseColumnHeaderTotTTC.procStyle = RepCommon.ProcedureFormatage.PPrix;

			browseColumnHeaderMag.Text = LoadResources.LoadPack.Translate("Magasin facturé");
			browseColumnHeaderMagE.Text = LoadResources.LoadPack.Translate("Magasin émetteur");

        }

        /// <summary>
        /// Applying the client filter here means the first list generation always uses the client
        /// view; the handler ignores both arguments, so passing null is harmless.
        /// </summary>
        private void browseFactures_Load(object sender, EventArgs e)
        {
            vRadioButtonFactMembre_Click(null, null);
        }
        /// <summary>
        /// Reader[0] holds f.type. A null array, null or DBNull value yields an empty cell;
        /// otherwise the value is cast to MetierFacture.TypeFacture and its description is
        /// returned.
        /// </summary>
        private string PTypeFact(TemplateObjet.ParamsControl.IParamsValues UserParams, RepCommon.IDonneeTransform IDonneeTransform, params object[] Reader)
        {
            if (Reader == null || Reader[0] == DBNull.Value || Reader[0] == null)
            {
                return "";
            }

            return TemplateObjet.EnumDescription.ReturnDescription((MetierFacture.TypeFacture)Reader[0]);
        }

		/// <summary>
		/// Works on the last item of the collection, which is the row just built from the current
		/// reader record. The action and annulation columns come from SqlAddColSelect and are
		/// looked up by name, not position.
		/// </summary>
		private void AddCheck(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item)
		{
			// The code column is the one with CheckBox set, so its Tag carries the stored action
			// flag as a CheckState.
			items[items.Count - 1].data[browseColumnHeaderCodeFact.Index].Tag = Reader.GetBoolean(Reader.GetOrdinal("action")) ? CheckState.Checked : CheckState.Unchecked;

			// annulation is true when f.t_annulation is set or the invoice has a no_last_facture,
			// so cancelled and cancelling invoices both get appearance 3 in the first cell, the
			// status column; all others get 2.
			if(Reader.GetBoolean(Reader.GetOrdinal("annulation")))
			{
				items[items.Count - 1].data[0].Apparence = 3;
			}
			else
			{
				items[items.Count - 1].data[0].Apparence = 2;
			}
		}

		/// <summary>
		/// Every filter also requires f.nolien = f.t_nolien. Only this view shows the invoice type
		/// column.
		/// </summary>
		private void vRadioButtonFactMembre_Click(object sender, EventArgs e)
        {
            browseFactures.SqlAddWhere = "(f.no_membre IS NOT NULL OR (f.no_membre IS NULL AND f.no_familleclient IS NULL AND f.no_societe IS NULL AND f.no_magasin IS NULL)) AND f.nolien = f.t_nolien"; //on affiche aussi les factures qui n'ont pas de client
            browseColumnHeaderFamille.NonVisible = true;
            browseColumnHeaderMag.NonVisible = true;
            browseColumnHeaderMembre.NonVisible = false;
            browseColumnHeaderSociete.NonVisible = true;
            browseColumnHeaderTypeFact.NonVisible = false;

            _CurrentType = MetierFacture.TypeRecepteurFacture.membre;
            browseFactures.TypeFormSaisie = "Factures.Facturation.SaisieFactureMembre, Factures";
            browseFactures.GeneListe();
        }

        /// <summary>
        /// Family invoices open the same entry form as client invoices.
        /// </summary>
        private void vRadioButtonFactFam_Click(object sender, EventArgs e)
        {
            browseFactures.SqlAddWhere = "f.no_familleclient IS NOT NULL AND f.nolien = f.t_nolien";
            browseColumnHeaderFamille.NonVisible = false;
            browseColumnHeaderMag.NonVisible = true;
            browseColumnHeaderMembre.NonVisible = true;
            browseColumnHeaderSociete.NonVisible = true;
            browseColumnHeaderTypeFact.NonVisible = true;

            _CurrentType = MetierFacture.TypeRecepteurFacture.famille;
            browseFactures.TypeFormSaisie = "Factures.Facturation.SaisieFactureMembre, Factures";
            browseFactures.GeneListe();
        }

        /// <summary>
        /// Company and shop invoices use SaisieFacturePro instead of the member form.
        /// </summary>
        private void vRadioButtonFactSoc_Click(object sender, EventArgs e)
        {
            browseFactures.SqlAddWhere = "f.no_societe IS NOT NULL AND f.nolien = f.t_nolien";
            browseColumnHeaderFamille.NonVisible = true;
            browseColumnHeaderMag.NonVisible = true;
            browseColumnHeaderMembre.NonVisible = true;
            browseColumnHeaderSociete.NonVisible = false;
            browseColumnHeaderTypeFact.NonVisible = true;

            _CurrentType = MetierFacture.TypeRecepteurFacture.societe;
            browseFactures.TypeFormSaisie = "Factures.Facturation.SaisieFacturePro, Factures";
            browseFactures.GeneListe();
        }

        private void vRadioButtonFactMag_Click(object sender, EventArgs e)
        {
            browseFactures.SqlAddWhere = "f.no_magasin IS NOT NULL AND f.nolien = f.t_nolien";
            browseColumnHeaderFamille.NonVisible = true;
            browseColumnHeaderMag.NonVisible = false;
            browseColumnHeaderMembre.NonVisible = true;
            browseColumnHeaderSociete.NonVisible = true;
            browseColumnHeaderTypeFact.NonVisible = true;

            _CurrentType = MetierFacture.TypeRecepteurFacture.magasin;
            browseFactures.TypeFormSaisie = "Factures.Facturation.SaisieFacturePro, Factures";
            browseFactures.GeneListe();
        }

		/// <summary>
		/// In isolated mode it returns before saving, so the new tick state shown in the grid is
		/// not stored.
		/// </summary>
		private void browseFactures_EvCheckBoxChange(object sender, EventArgsCheckBox e)
		{
			if(SGBDM.Replicateur.CurrentService.IsolatedMode)
			{
				MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			// Collects the invoice numbers of every row whose checkbox changed, so the action
			// object loads only those invoices.
			List<string> nos = new List<string>();
			foreach (BListViewItem l in e.Items)
			{
				string s = browseFactures.GetChampDeReference(l).ToString();
				nos.Add(s);
			}

            // An empty change set starts no background work.
            if (nos.Count > 0)
            {
                MetierFacture.MetierActionFacture action = new MetierFacture.MetierActionFacture();

                Traitment t = new Traitment();
                t.TraitmentProc += delegate (Traitment Source, ProgressStats Stats)
                {
                    action.Load(new ContexteFrontEnd(Source), nos);
                    foreach (BListViewItem l in e.Items)
                    {
                        string s = browseFactures.GetChampDeReference(l).ToString();
                        // Reads the tick from the column that raised the event, then stores it for
                        // that invoice; for example, rows F1 ticked and F2 unticked give
                        // SetAction(F1, true) and SetAction(F2, false) before one save.
                        action.SetAction(s,l.data[e.Column.Index].Check == CheckState.Checked);
                    }
                    action.Sauvegarde(new ContexteFrontEnd(Source), false);
                };
                t.BeginExecute(this.FindForm());
            }
        }

        private void vButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void browseFactures_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A valid selection enables printing and viewing. The custom value at index 3 is read
            // as a bool; when it is true, Modif and Cancel stay disabled.
            if (browseFactures.SelectValide())
            {
                vButtonPrint.Enabled = true;
                vButtonTemplateSeeFact.Enabled = true;
                if ((bool)browseFactures.GetCustomData(3))
                {
                    vButtonModif.Enabled = false;
                    vButtonCancel.Enabled = false;
                }
                else
                {
                    vButtonModif.Enabled = true;
                    vButtonCancel.Enabled = true;
                }
            }
            else
            {
                vButtonPrint.Enabled = false;
                vButtonTemplateSeeFact.Enabled = false;
                vButtonModif.Enabled = false;
                vButtonCancel.Enabled = false;
            }

        }

        /// <summary>
        /// Passing the grid makes PrintFacture ask for a duplicate motive first and refresh the
        /// grid afterwards.
        /// </summary>
        private void vButtonPrint_Click(object sender, EventArgs e)
        {
            PrintFacture((VForm)this.FindForm(), browseFactures.GetSelectedNoInterne(), browseFactures);
        }

        /// <summary>
        /// With a grid, a ModificationDuplicata dialog is shown owned by the form, and printing
        /// runs only when it closes with OK, using its Motif. Without a grid, printing starts at
        /// once with an empty motive and no dialog.
        /// </summary>
        public static void PrintFacture(AvForm.VForm Form, string[] noFactures, Listes.ListeAvecBouton browse)
        {
            if(SGBDM.Replicateur.CurrentService.IsolatedMode)
            {
                MessageBox.Show(Form, LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            if (browse != null)
            {
                ModificationDuplicata mdf = new ModificationDuplicata();
                mdf.ApresParentReactive += delegate (object sender2, EventArgs e2)
                {
                    if (mdf.DialogResult == DialogResult.OK)
                    {
                        _PrintFacture(Form, mdf.Motif, noFactures, browse);
                    }
                };
                mdf.ShowOwned(Form);
            }
            else
            {
                _PrintFacture(Form, "", noFactures, browse);
            }
        }
        /// <summary>
        /// An empty number array does nothing. The first callback builds one CustomReport per
        /// invoice into a single formatter and returns null when there are none; Specimen is passed
        /// by ref so GetFacturesReports can set it.
        /// </summary>
        private static void _PrintFacture(AvForm.VForm Form, string Motif, string[] noFactures, Listes.ListeAvecBouton browse)
        {
            if (noFactures.Length > 0)
            {
                VReporter.LoadPrintEnvAndLaunch(Form, delegate (RepGestionBase.ContexteMetier ctx)
                {
                    bool Specimen = false;

                    CustomReport[] reports = MetierFacture.GetFacturesReports(ctx, noFactures, ref Specimen, Motif);

                    if (reports != null && reports.Length > 0)
                    {
                        // The SPECIMEN mark is applied in isolated mode, in school-till mode, or
                        // when the reports flagged a specimen.
                        CustomReportFormater f = new CustomReportFormater((ctx.IsolatedMode || ctx.ModeEcoleCaisse) || Specimen, "SPECIMEN");

                        foreach (CustomReport d in reports)
                        {
                            d.RenderInto(ctx, f);
                        }
                        return f;
                    }
                    else
                    {
                        return null;
                    }
                }, delegate ()
                {
                    // The second callback regenerates the grid when one was given.
                    if (browse != null)
                    {
                        browse.GeneListe();
                    }
                });
            }
        }

        private void browseFactures_EventCreation(object sender, BrowseEventDataArgs e)
        {
            // The context is set before the isolation check, so it is assigned even when creation
            // is then cancelled.
            e.BrowseContext = _CurrentType;
			if(SGBDM.Replicateur.CurrentService.IsolatedMode)
			{
				MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				e.Cancel = true;
			}
		}

        private void browseFactures_EventClone(object sender, BrowseEventDataArgs e)
		{
			if(SGBDM.Replicateur.CurrentService.IsolatedMode)
			{
				MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				e.Cancel = true;
			}
			// The clone receives the reference field of the grid as its context.
			e.BrowseContext = browseFactures.ChampDeReference;
        }

        /// <summary>
        /// Cancels the selected invoices one by one in a background Traitment, then reprints those
        /// that succeeded. ok, fact and annulFactures are captured, so the completion handler sees
        /// what the background loop left.
        /// </summary>
        private void vButtonCancel_Click(object sender, EventArgs e)
        {
			if(SGBDM.Replicateur.CurrentService.IsolatedMode)
			{
				MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

            if (browseFactures.SelectValide())
            {
                string[] noFactures = browseFactures.GetSelectedNoInterne();
                List<string> annulFactures = new List<string>();

                norteRo.Metier.Mouvement.MetierFacture fact = null;
                bool ok = false;
                VForm Form = (VForm)this.FindForm();
                Traitment t = new Traitment();
                t.TraitmentProc += delegate (Traitment Source, ProgressStats Stats)
                {
                    ContexteFrontEnd c = new ContexteFrontEnd(Source);

                    foreach (string l in noFactures)
                    {

                        fact = MetierFacture.ModifyFromNoFacture(c, l);
                        ok = fact.AnnulationFacture(c, false);
                        // Stops at the first invoice that cannot be cancelled. For example, with
                        // F1, F2, F3 where F2 fails, only F1's number is kept, ok ends false, and
                        // F3 is never tried.
                        if (!ok)
                        {
                            break;
                        }
                        // Stores the number that GetFactureNoFacture returns after the
                        // cancellation; these numbers are what gets printed.
                        annulFactures.Add(fact.GetFactureNoFacture().Value.ToString());
                    }
                };


                t.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    browseFactures.GeneListe();
                    // When a cancellation failed, a warning is shown, and the invoices already
                    // cancelled are still printed with an empty motive.
                    if (!ok)
                    {
                        MessageBox.Show(this.FindForm(), LoadPack.Translate("Il est impossible d'annuler une facture saisie 'en mode école' et 'en mode normal' et inversement"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        _PrintFacture(Form, "", annulFactures.ToArray(), browseFactures);
                    }
                    else
                    {
						_PrintFacture(Form, "", annulFactures.ToArray(), browseFactures);
					}
                };
                t.BeginExecute(this);

            }

        }

        private void vRadioButton1_Click(object sender, EventArgs e)
        {
			if(SGBDM.Replicateur.CurrentService.IsolatedMode)
			{
				MessageBox.Show(this.FindForm(), LoadPack.Translate("La base est en mode isolé. Il est impossible de créer ou de modifier une vente ou une facture"), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			// Runs automatic invoicing for all invoices through SGBDM.Action; the list is not
			// regenerated afterwards.
			SGBDM.Action(this.FindForm(), c => norteRo.Metier.Mouvement.MetierFacture.AutoCreateAllFactures(c));
        }

		/// <summary>
		/// Hooked to the grid's modification event but does nothing.
		/// </summary>
		private void browseFactures_EventModification(object sender, BrowseEventDataArgs e)
		{

		}

        /// <summary>
        /// Disposes the designer container that owns the two image lists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The grid's SqlAddTable join text comes from the form resources, and
        /// the four SqlAddColSelect expressions add two counts, the action flag and the boolean
        /// annulation used by AddCheck. Column order puts the status column first and the checkbox
        /// code column second, the positions AddCheck relies on.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Facturation));
            vPanelMetro1 = new VegaControl.Block.VPanelMetro();
            vRadioButton1 = new VRadioButton();
            imageListMenu = new ImageList(components);
            vRadioButtonFactMag = new VRadioButton();
            vRadioButtonFactSoc = new VRadioButton();
            vRadioButtonFactFam = new VRadioButton();
            vRadioButtonFactMembre = new VRadioButton();
            vPanel1 = new VPanel();
            vButtonCancel = new VButton();
            vButtonModif = new VButton();
            vButtonPrint = new VButton();
            vButtonTemplateClose = new VButtonTemplate();
            vButtonTemplateSeeFact = new VButtonTemplate();
            vButtonCreateFact = new VButtonTemplate();
            browseFactures = new Browse.Browse();
            browseColumnHeaderStatus = new BrowseColumnHeader();
            browseColumnHeaderCodeFact = new BrowseColumnHeader();
            browseColumnHeaderDateCrea = new BrowseColumnHeader();
            browseColumnHeaderDatePai = new BrowseColumnHeader();
            browseColumnHeaderFamille = new BrowseColumnHeader();
            browseColumnHeaderMembre = new BrowseColumnHeader();
            browseColumnHeaderSociete = new BrowseColumnHeader();
            browseColumnHeaderMag = new BrowseColumnHeader();
            browseColumnHeaderTotHT = new BrowseColumnHeader();
            browseColumnHeaderTotTTC = new BrowseColumnHeader();
            browseColumnHeaderMagE = new BrowseColumnHeader();
            browseColumnHeaderSocE = new BrowseColumnHeader();
            browseColumnHeaderNote = new BrowseColumnHeader();
            browseColumnHeaderPrinted = new BrowseColumnHeader();
            browseColumnHeaderTypeFact = new BrowseColumnHeader();
            bFrais = new BrowseColumnHeader();
            imageListBrowse = new ImageList(components);
            bStyleOk = new BStyle();
            bStyleAnn = new BStyle();
            vPanelMetro1.SuspendLayout();
            vPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // vToolTip
            // 
            vToolTip.AutoPopDelay = 4800;
            // 
            // vPanelMetro1
            // 
            vPanelMetro1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            vPanelMetro1.Controls.Add(vRadioButton1);
            vPanelMetro1.Controls.Add(vRadioButtonFactMag);
            vPanelMetro1.Controls.Add(vRadioButtonFactSoc);
            vPanelMetro1.Controls.Add(vRadioButtonFactFam);
            vPanelMetro1.Controls.Add(vRadioButtonFactMembre);
            vPanelMetro1.Location = new Point(12, 12);
            vPanelMetro1.Name = "vPanelMetro1";
            vPanelMetro1.Size = new Size(137, 537);
            vPanelMetro1.TabIndex = 0;
            vToolTip.SetToolTip(vPanelMetro1, "");
            // 
            // vRadioButton1
            // 
            vRadioButton1.Appearance = Appearance.Button;
            vRadioButton1.Dock = DockStyle.Bottom;
            vRadioButton1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            vRadioButton1.ImageAlign = ContentAlignment.MiddleLeft;
            vRadioButton1.ImageList = imageListMenu;
            vRadioButton1.Location = new Point(0, 492);
            vRadioButton1.Name = "vRadioButton1";
            vRadioButton1.Size = new Size(137, 45);
            vRadioButton1.TabIndex = 3;
            vRadioButton1.TabStop = true;
            vRadioButton1.Text = "Forcer la facturation auto";
            vRadioButton1.TextImageRelation = TextImageRelation.ImageBeforeText;
            vToolTip.SetToolTip(vRadioButton1, "Force l'exécution de la facturation automatique, avec les paramètres en cours");
            vRadioButton1.UseVisualStyleBackColor = true;
            vRadioButton1.Click += new EventHandler(vRadioButton1_Click);
            // 
            // imageListMenu
            // 
            imageListMenu.ColorDepth = ColorDepth.Depth8Bit;
            imageListMenu.ImageSize = new Size(32, 32);
            imageListMenu.TransparentColor = Color.Transparent;
            // 
            // vRadioButtonFactMag
            // 
            vRadioButtonFactMag.Appearance = Appearance.Button;
            vRadioButtonFactMag.Dock = DockStyle.Top;
            vRadioButtonFactMag.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            vRadioButtonFactMag.ImageAlign = ContentAlignment.MiddleLeft;
            vRadioButtonFactMag.ImageList = imageListMenu;
            vRadioButtonFactMag.Location = new Point(0, 135);
            vRadioButtonFactMag.Name = "vRadioButtonFactMag";
            vRadioButtonFactMag.Size = new Size(137, 45);
            vRadioButtonFactMag.TabIndex = 2;
            vRadioButtonFactMag.TabStop = true;
            vRadioButtonFactMag.Text = "Factures magasins";
            vRadioButtonFactMag.TextImageRelation = TextImageRelation.ImageBeforeText;
            vToolTip.SetToolTip(vRadioButtonFactMag, "");
            vRadioButtonFactMag.UseVisualStyleBackColor = true;
            vRadioButtonFactMag.Click += new EventHandler(vRadioButtonFactMag_Click);
            // 
            // vRadioButtonFactSoc
            // 
            vRadioButtonFactSoc.Appearance = Appearance.Button;
            vRadioButtonFactSoc.Dock = DockStyle.Top;
            vRadioButtonFactSoc.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            vRadioButtonFactSoc.ImageAlign = ContentAlignment.MiddleLeft;
            vRadioButtonFactSoc.ImageList = imageListMenu;
            vRadioButtonFactSoc.Location = new Point(0, 90);
            vRadioButtonFactSoc.Name = "vRadioButtonFactSoc";
            vRadioButtonFactSoc.Size = new Size(137, 45);
            vRadioButtonFactSoc.TabIndex = 2;
            vRadioButtonFactSoc.TabStop = true;
            vRadioButtonFactSoc.Text = "Factures société";
            vRadioButtonFactSoc.TextImageRelation = TextImageRelation.ImageBeforeText;
            vToolTip.SetToolTip(vRadioButtonFactSoc, "");
            vRadioButtonFactSoc.UseVisualStyleBackColor = true;
            vRadioButtonFactSoc.Click += new EventHandler(vRadioButtonFactSoc_Click);
            // 
            // vRadioButtonFactFam
            // 
            vRadioButtonFactFam.Appearance = Appearance.Button;
            vRadioButtonFactFam.Dock = DockStyle.Top;
            vRadioButtonFactFam.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            vRadioButtonFactFam.ImageAlign = ContentAlignment.MiddleLeft;
            vRadioButtonFactFam.ImageList = imageListMenu;
            vRadioButtonFactFam.Location = new Point(0, 45);
            vRadioButtonFactFam.Name = "vRadioButtonFactFam";
            vRadioButtonFactFam.Size = new Size(137, 45);
            vRadioButtonFactFam.TabIndex = 2;
            vRadioButtonFactFam.TabStop = true;
            vRadioButtonFactFam.Text = "Factures familles";
            vRadioButtonFactFam.TextImageRelation = TextImageRelation.ImageBeforeText;
            vToolTip.SetToolTip(vRadioButtonFactFam, "");
            vRadioButtonFactFam.UseVisualStyleBackColor = true;
            vRadioButtonFactFam.Click += new EventHandler(vRadioButtonFactFam_Click);
            // 
            // vRadioButtonFactMembre
            // 
            vRadioButtonFactMembre.Appearance = Appearance.Button;
            vRadioButtonFactMembre.Checked = true;
            vRadioButtonFactMembre.Dock = DockStyle.Top;
            vRadioButtonFactMembre.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            vRadioButtonFactMembre.ImageAlign = ContentAlignment.MiddleLeft;
            vRadioButtonFactMembre.ImageList = imageListMenu;
            vRadioButtonFactMembre.Location = new Point(0, 0);
            vRadioButtonFactMembre.Name = "vRadioButtonFactMembre";
            vRadioButtonFactMembre.Size = new Size(137, 45);
            vRadioButtonFactMembre.TabIndex = 1;
            vRadioButtonFactMembre.TabStop = true;
            vRadioButtonFactMembre.Text = "Factures clients";
            vRadioButtonFactMembre.TextImageRelation = TextImageRelation.ImageBeforeText;
            vToolTip.SetToolTip(vRadioButtonFactMembre, "");
            vRadioButtonFactMembre.UseVisualStyleBackColor = true;
            vRadioButtonFactMembre.Click += new EventHandler(vRadioButtonFactMembre_Click);
            // 
            // vPanel1
            // 
            vPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            vPanel1.Controls.Add(vButtonCancel);
            vPanel1.Controls.Add(vButtonModif);
            vPanel1.Controls.Add(vButtonPrint);
            vPanel1.Controls.Add(vButtonTemplateClose);
            vPanel1.Controls.Add(vButtonTemplateSeeFact);
            vPanel1.Controls.Add(vButtonCreateFact);
            vPanel1.Controls.Add(browseFactures);
            vPanel1.Location = new Point(155, 12);
            vPanel1.Name = "vPanel1";
            vPanel1.Size = new Size(841, 537);
            vPanel1.TabIndex = 1;
            vToolTip.SetToolTip(vPanel1, "");
            // 
            // vButtonCancel
            // 
            vButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vButtonCancel.IconSize = 32;
            vButtonCancel.ImageAlign = ContentAlignment.MiddleLeft;
            vButtonCancel.ImageFromIconPack = "Annuler";
            vButtonCancel.Location = new Point(246, 511);
            vButtonCancel.MultiLineLabel = true;
            vButtonCancel.Name = "vButtonCancel";
            vButtonCancel.Size = new Size(75, 23);
            vButtonCancel.TabIndex = 8;
            vButtonCancel.Text = "Annuler";
            vToolTip.SetToolTip(vButtonCancel, "Annuler la facture, et créer une facture d'annulation");
            vButtonCancel.UseVisualStyleBackColor = true;
            vButtonCancel.Click += new EventHandler(vButtonCancel_Click);
            // 
            // vButtonModif
            // 
            vButtonModif.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vButtonModif.IconSize = 32;
            vButtonModif.ImageAlign = ContentAlignment.MiddleLeft;
            vButtonModif.ImageFromIconPack = "Modifier";
            vButtonModif.Location = new Point(452, 511);
            vButtonModif.MultiLineLabel = true;
            vButtonModif.Name = "vButtonModif";
            vButtonModif.Size = new Size(110, 23);
            vButtonModif.TabIndex = 7;
            vButtonModif.Text = "Annuler / Copier";
            vToolTip.SetToolTip(vButtonModif, "Annuler la facture, et en récréer une nouvelle à partir de celle ci");
            vButtonModif.UseVisualStyleBackColor = true;
            vButtonModif.Visible = false;
            // 
            // vButtonPrint
            // 
            vButtonPrint.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            vButtonPrint.IconSize = 32;
            vButtonPrint.ImageAlign = ContentAlignment.MiddleLeft;
            vButtonPrint.ImageFromIconPack = "imprimer";
            vButtonPrint.Location = new Point(165, 511);
            vButtonPrint.MultiLineLabel = true;
            vButtonPrint.Name = "vButtonPrint";
            vButtonPrint.Size = new Size(75, 23);
            vButtonPrint.TabIndex = 5;
            vButtonPrint.Text = "Editer";
            vToolTip.SetToolTip(vButtonPrint, "");
            vButtonPrint.UseVisualStyleBackColor = true;
            vButtonPrint.Click += new EventHandler(vButtonPrint_Click);
            // 
            // vButtonTemplateClose
            // 
            vButtonTemplateClose.ButtonTemplate = VButtonTemplateType.Fermer;
            vButtonTemplateClose.Location = new Point(763, 511);
            vButtonTemplateClose.Name = "vButtonTemplateClose";
            vButtonTemplateClose.TabIndex = 4;
            vToolTip.SetToolTip(vButtonTemplateClose, "Ferme la fenêtre");
            vButtonTemplateClose.UseVisualStyleBackColor = true;
            vButtonTemplateClose.Click += new EventHandler(vButtonClose_Click);
            // 
            // vButtonTemplateSeeFact
            // 
            vButtonTemplateSeeFact.ButtonTemplate = VButtonTemplateType.Voir;
            vButtonTemplateSeeFact.Location = new Point(84, 511);
            vButtonTemplateSeeFact.Name = "vButtonTemplateSeeFact";
            vButtonTemplateSeeFact.TabIndex = 3;
            vToolTip.SetToolTip(vButtonTemplateSeeFact, "Voir le détail de l'enregistrement");
            vButtonTemplateSeeFact.UseVisualStyleBackColor = true;
            // 
            // vButtonCreateFact
            // 
            vButtonCreateFact.ButtonTemplate = VButtonTemplateType.Creer;
            vButtonCreateFact.Location = new Point(3, 511);
            vButtonCreateFact.Name = "vButtonCreateFact";
            vButtonCreateFact.TabIndex = 2;
            vToolTip.SetToolTip(vButtonCreateFact, "Crée un nouvel enregistrement");
            vButtonCreateFact.UseVisualStyleBackColor = true;
            // 
            // browseFactures
            // 
            browseFactures.ActiveGroupeBy = true;
            browseFactures.ActiveLecture = false;
            browseFactures.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            browseFactures.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            browseFactures.BackColor_ligne2 = SystemColors.Window;
            browseFactures.BClone = vButtonModif;
            browseFactures.BCreer = vButtonCreateFact;
            browseFactures.BLien = null;
            browseFactures.BModifier = vButtonTemplateSeeFact;
            browseFactures.BSelect = null;
            browseFactures.BSupprimer = null;
            browseFactures.ColorDisable = SystemColors.GrayText;
            browseFactures.ColorFondTotal = SystemColors.Window;
            browseFactures.ColorGrille = Color.LightGray;
            browseFactures.ColorPreSelectFond = Color.FromArgb(224, 238, 249);
            browseFactures.ColorSelectContour = SystemColors.Highlight;
            browseFactures.ColorSelectFond = Color.FromArgb(160, 208, 246);
            browseFactures.ColorTotal = SystemColors.WindowText;
            browseFactures.Columns.AddRange(new BColumnHeader[] {
                browseColumnHeaderStatus,
                browseColumnHeaderCodeFact,
                browseColumnHeaderDateCrea,
                browseColumnHeaderDatePai,
                browseColumnHeaderFamille,
                browseColumnHeaderMembre,
                browseColumnHeaderSociete,
                browseColumnHeaderMag,
                browseColumnHeaderTotHT,
                browseColumnHeaderTotTTC,
                browseColumnHeaderMagE,
                browseColumnHeaderSocE,
                browseColumnHeaderNote,
                browseColumnHeaderPrinted,
                browseColumnHeaderTypeFact,
                bFrais});
            browseFactures.ForeColor_ligne1 = SystemColors.WindowText;
            browseFactures.ForeColor_ligne2 = SystemColors.WindowText;
            browseFactures.GuidBrowse = "{5807C350-B58E-4323-9F02-493FF89AEE7A}";
            browseFactures.LinkedTabForms = null;
            browseFactures.Location = new Point(0, 0);
            browseFactures.Metro = false;
            browseFactures.MultiSelect = true;
            browseFactures.Name = "browseFactures";
            browseFactures.SelectNiveauTree = 0;
            browseFactures.Size = new Size(841, 505);
            browseFactures.SmallImageList = imageListBrowse;
            browseFactures.SqlAddColSelect = "COUNT(mvtf.no_mvtmagasinfacture), COUNT(vtef.no_ligvtefacture), f.action, f.t_annulation or f.no_last_facture is not null as annulation";
            browseFactures.SqlAddTable = resources.GetString("browseFactures.SqlAddTable");
            browseFactures.SqlChampDeReference = "f.no_facture";
            browseFactures.SQLLien = "";
            browseFactures.StyleCase.AddRange(new BStyle[] {
                bStyleOk,
                bStyleAnn});
            browseFactures.SupportLocalization = false;
            browseFactures.TabIndex = 0;
            browseFactures.TailleHeader = 20;
            browseFactures.Tailleligne = 18;
            browseFactures.TailleSupHeader = 20;
            browseFactures.Text = "browse1";
            vToolTip.SetToolTip(browseFactures, "");
            browseFactures.TreeColumn = null;
            browseFactures.TypeFormSaisie = "Factures.Facturation.SaisieFactureMembre, Factures";
            browseFactures.Load += new EventHandler(browseFactures_Load);
            browseFactures.EventCreation += new EventData(browseFactures_EventCreation);
            browseFactures.EventModification += new EventData(browseFactures_EventModification);
            browseFactures.EventClone += new EventData(browseFactures_EventClone);
            browseFactures.EvCheckBoxChange += new EventHandler<EventArgsCheckBox>(browseFactures_EvCheckBoxChange);
            browseFactures.SelectedIndexChanged += new BListView.PSelectedIndexChanged(browseFactures_SelectedIndexChanged);
            // 
            // browseColumnHeaderStatus
            // 
            browseColumnHeaderStatus.AutoGt = true;
            browseColumnHeaderStatus.ChampSQL = "f.t_annulation";
            browseColumnHeaderStatus.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderStatus.ColForeColor = Color.Black;
            browseColumnHeaderStatus.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderStatus.ForeColor = SystemColors.ControlText;
            browseColumnHeaderStatus.FormatChamp = ColumnCasing.Libre;
            browseColumnHeaderStatus.IconPackImg = null;
            browseColumnHeaderStatus.ListView = browseFactures;
            browseColumnHeaderStatus.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderStatus.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderStatus.Width = 20;
            // 
            // browseColumnHeaderCodeFact
            // 
            browseColumnHeaderCodeFact.AutoGt = true;
            browseColumnHeaderCodeFact.ChampSQL = "f.annee, f.codefacture";
            browseColumnHeaderCodeFact.CheckBox = true;
            browseColumnHeaderCodeFact.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderCodeFact.ColForeColor = Color.Black;
            browseColumnHeaderCodeFact.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderCodeFact.ForeColor = SystemColors.ControlText;
            browseColumnHeaderCodeFact.FormatChamp = ColumnCasing.Texte;
            browseColumnHeaderCodeFact.IconPackImg = null;
            browseColumnHeaderCodeFact.ListView = browseFactures;
            browseColumnHeaderCodeFact.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderCodeFact.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderCodeFact.Text = "Facture";
            browseColumnHeaderCodeFact.Width = 100;
            // 
            // browseColumnHeaderDateCrea
            // 
            browseColumnHeaderDateCrea.AutoGt = true;
            browseColumnHeaderDateCrea.ChampSQL = "f.datecreation";
            browseColumnHeaderDateCrea.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderDateCrea.ColForeColor = Color.Black;
            browseColumnHeaderDateCrea.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderDateCrea.ForeColor = SystemColors.ControlText;
            browseColumnHeaderDateCrea.FormatChamp = ColumnCasing.Date;
            browseColumnHeaderDateCrea.IconPackImg = null;
            browseColumnHeaderDateCrea.ListView = browseFactures;
            browseColumnHeaderDateCrea.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderDateCrea.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderDateCrea.Text = "Création";
            browseColumnHeaderDateCrea.Width = 90;
            // 
            // browseColumnHeaderDatePai
            // 
            browseColumnHeaderDatePai.AutoGt = true;
            browseColumnHeaderDatePai.ChampSQL = "f.dateexigibilite";
            browseColumnHeaderDatePai.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderDatePai.ColForeColor = Color.Black;
            browseColumnHeaderDatePai.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderDatePai.ForeColor = SystemColors.ControlText;
            browseColumnHeaderDatePai.FormatChamp = ColumnCasing.Date;
            browseColumnHeaderDatePai.IconPackImg = null;
            browseColumnHeaderDatePai.ListView = browseFactures;
            browseColumnHeaderDatePai.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderDatePai.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderDatePai.Text = "Exigibilité";
            browseColumnHeaderDatePai.Width = 90;
            // 
            // browseColumnHeaderFamille
            // 
            browseColumnHeaderFamille.AutoGt = true;
            browseColumnHeaderFamille.ChampSQL = "m2.nom, m2.prenom";
            browseColumnHeaderFamille.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderFamille.ColForeColor = Color.Black;
            browseColumnHeaderFamille.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderFamille.ForeColor = SystemColors.ControlText;
            browseColumnHeaderFamille.IconPackImg = null;
            browseColumnHeaderFamille.ListView = browseFactures;
            browseColumnHeaderFamille.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderFamille.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderFamille.Text = "Chef de famille";
            browseColumnHeaderFamille.Width = 90;
            // 
            // browseColumnHeaderMembre
            // 
            browseColumnHeaderMembre.AutoGt = true;
            browseColumnHeaderMembre.ChampSQL = "m.nom, m.prenom";
            browseColumnHeaderMembre.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderMembre.ColForeColor = Color.Black;
            browseColumnHeaderMembre.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderMembre.ForeColor = SystemColors.ControlText;
            browseColumnHeaderMembre.IconPackImg = null;
            browseColumnHeaderMembre.ListView = browseFactures;
            browseColumnHeaderMembre.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderMembre.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderMembre.Text = "Client";
            browseColumnHeaderMembre.Width = 90;
            // 
            // browseColumnHeaderSociete
            // 
            browseColumnHeaderSociete.AutoGt = true;
            browseColumnHeaderSociete.ChampSQL = "soc.nom";
            browseColumnHeaderSociete.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderSociete.ColForeColor = Color.Black;
            browseColumnHeaderSociete.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderSociete.ForeColor = SystemColors.ControlText;
            browseColumnHeaderSociete.IconPackImg = null;
            browseColumnHeaderSociete.ListView = browseFactures;
            browseColumnHeaderSociete.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderSociete.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderSociete.Text = "Société facturée";
            browseColumnHeaderSociete.Width = 90;
            // 
            // browseColumnHeaderMag
            // 
            browseColumnHeaderMag.AutoGt = true;
            browseColumnHeaderMag.ChampSQL = "mag.code_magasin,mag.nom,mag.ville,soc2.nom";
            browseColumnHeaderMag.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderMag.ColForeColor = Color.Black;
            browseColumnHeaderMag.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderMag.ForeColor = SystemColors.ControlText;
            browseColumnHeaderMag.IconPackImg = null;
            browseColumnHeaderMag.ListView = browseFactures;
            browseColumnHeaderMag.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderMag.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderMag.Text = "Magasin facturé";
            browseColumnHeaderMag.Width = 90;
            // 
            // browseColumnHeaderTotHT
            // 
            browseColumnHeaderTotHT.AutoGt = true;
            browseColumnHeaderTotHT.ChampSQL = "pvtht, f.t_symbole";
            browseColumnHeaderTotHT.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderTotHT.ColForeColor = Color.Black;
            browseColumnHeaderTotHT.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderTotHT.ForeColor = SystemColors.ControlText;
            browseColumnHeaderTotHT.FormatChamp = ColumnCasing.PrixDevise;
            browseColumnHeaderTotHT.IconPackImg = null;
            browseColumnHeaderTotHT.ListView = browseFactures;
            browseColumnHeaderTotHT.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderTotHT.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderTotHT.Text = "Prix HT";
            browseColumnHeaderTotHT.Width = 70;
            // 
            // browseColumnHeaderTotTTC
            // 
            browseColumnHeaderTotTTC.AutoGt = true;
            browseColumnHeaderTotTTC.ChampSQL = "pvtttc, f.t_symbole";
            browseColumnHeaderTotTTC.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderTotTTC.ColForeColor = Color.Black;
            browseColumnHeaderTotTTC.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderTotTTC.ForeColor = SystemColors.ControlText;
            browseColumnHeaderTotTTC.FormatChamp = ColumnCasing.PrixDevise;
            browseColumnHeaderTotTTC.IconPackImg = null;
            browseColumnHeaderTotTTC.ListView = browseFactures;
            browseColumnHeaderTotTTC.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderTotTTC.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderTotTTC.Text = "Prix TTC";
            browseColumnHeaderTotTTC.Width = 70;
            // 
            // browseColumnHeaderMagE
            // 
            browseColumnHeaderMagE.AutoGt = true;
            browseColumnHeaderMagE.ChampSQL = "mag2.code_magasin,mag2.nom,mag2.ville,soce2.nom";
            browseColumnHeaderMagE.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderMagE.ColForeColor = Color.Black;
            browseColumnHeaderMagE.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderMagE.ForeColor = SystemColors.ControlText;
            browseColumnHeaderMagE.IconPackImg = null;
            browseColumnHeaderMagE.ListView = browseFactures;
            browseColumnHeaderMagE.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderMagE.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderMagE.Text = "Magasin émetteur";
            browseColumnHeaderMagE.Width = 90;
            // 
            // browseColumnHeaderSocE
            // 
            browseColumnHeaderSocE.AutoGt = true;
            browseColumnHeaderSocE.ChampSQL = "soce.nom";
            browseColumnHeaderSocE.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderSocE.ColForeColor = Color.Black;
            browseColumnHeaderSocE.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderSocE.ForeColor = SystemColors.ControlText;
            browseColumnHeaderSocE.IconPackImg = null;
            browseColumnHeaderSocE.ListView = browseFactures;
            browseColumnHeaderSocE.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderSocE.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderSocE.Text = "Société émettrice";
            browseColumnHeaderSocE.Width = 90;
            // 
            // browseColumnHeaderNote
            // 
            browseColumnHeaderNote.AutoGt = true;
            browseColumnHeaderNote.ChampSQL = "f.note";
            browseColumnHeaderNote.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderNote.ColForeColor = Color.Black;
            browseColumnHeaderNote.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderNote.ForeColor = SystemColors.ControlText;
            browseColumnHeaderNote.IconPackImg = null;
            browseColumnHeaderNote.ListView = browseFactures;
            browseColumnHeaderNote.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderNote.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderNote.Text = "Note";
            browseColumnHeaderNote.Width = 90;
            // 
            // browseColumnHeaderPrinted
            // 
            browseColumnHeaderPrinted.AutoGt = true;
            browseColumnHeaderPrinted.ChampSQL = "f.dateimpression";
            browseColumnHeaderPrinted.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderPrinted.ColForeColor = Color.Black;
            browseColumnHeaderPrinted.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderPrinted.ForeColor = SystemColors.ControlText;
            browseColumnHeaderPrinted.FormatChamp = ColumnCasing.Date;
            browseColumnHeaderPrinted.IconPackImg = null;
            browseColumnHeaderPrinted.ListView = browseFactures;
            browseColumnHeaderPrinted.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderPrinted.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderPrinted.Text = "Imprimée le";
            browseColumnHeaderPrinted.Width = 75;
            // 
            // browseColumnHeaderTypeFact
            // 
            browseColumnHeaderTypeFact.AutoGt = true;
            browseColumnHeaderTypeFact.ChampSQL = "f.type";
            browseColumnHeaderTypeFact.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderTypeFact.ColForeColor = Color.Black;
            browseColumnHeaderTypeFact.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderTypeFact.ForeColor = SystemColors.ControlText;
            browseColumnHeaderTypeFact.FormatChamp = ColumnCasing.Libre;
            browseColumnHeaderTypeFact.IconPackImg = null;
            browseColumnHeaderTypeFact.ListView = browseFactures;
            browseColumnHeaderTypeFact.MargeColumn = new Rectangle(0, 0, 0, 0);
            browseColumnHeaderTypeFact.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            browseColumnHeaderTypeFact.Text = "Type";
            browseColumnHeaderTypeFact.Width = 85;
            // 
            // bFrais
            // 
            bFrais.AutoGt = true;
            bFrais.ChampSQL = "f.frais";
            bFrais.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bFrais.ColForeColor = Color.Black;
            bFrais.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bFrais.ForeColor = SystemColors.ControlText;
            bFrais.FormatChamp = ColumnCasing.Decimal;
            bFrais.IconPackImg = null;
            bFrais.ListView = browseFactures;
            bFrais.MargeColumn = new Rectangle(0, 0, 0, 0);
            bFrais.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bFrais.Text = "Frais";
            bFrais.Width = 60;
            // 
            // imageListBrowse
            // 
            imageListBrowse.ColorDepth = ColorDepth.Depth8Bit;
            imageListBrowse.ImageSize = new Size(16, 16);
            imageListBrowse.TransparentColor = Color.Transparent;
            // 
            // bStyleOk
            // 
            bStyleOk.BackColor = Color.White;
            bStyleOk.CadreColor = Color.Black;
            bStyleOk.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bStyleOk.ForeColor = SystemColors.ControlText;
            bStyleOk.IconPackImg = null;
            bStyleOk.IconSize = 32;
            bStyleOk.ImageIndex = 0;
            bStyleOk.SelectBackColor = SystemColors.Highlight;
            bStyleOk.SelectFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bStyleOk.SelectForeColor = SystemColors.ControlText;
            // 
            // bStyleAnn
            // 
            bStyleAnn.BackColor = Color.White;
            bStyleAnn.CadreColor = Color.Black;
            bStyleAnn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bStyleAnn.ForeColor = SystemColors.ControlText;
            bStyleAnn.IconPackImg = null;
            bStyleAnn.IconSize = 32;
            bStyleAnn.ImageIndex = 1;
            bStyleAnn.SelectBackColor = SystemColors.Highlight;
            bStyleAnn.SelectFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            bStyleAnn.SelectForeColor = SystemColors.ControlText;
            // 
            // Facturation
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1008, 561);
            Controls.Add(vPanelMetro1);
            Controls.Add(vPanel1);
            MinimumSize = new Size(514, 560);
            Name = "Facturation";
            Text = "Facturation";
            vToolTip.SetToolTip(this, "");
            vPanelMetro1.ResumeLayout(false);
            vPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }
	}
}
