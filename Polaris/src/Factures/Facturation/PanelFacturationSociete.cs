/*
 * Lets the user pick the store or company to invoice and the stock transfers the invoice covers,
 * keeping the invoice business object in step with the rows checked in the list. SetMetier must be
 * called first: it stores the business object, sets _Inited and triggers the first list build, and
 * until then the list handlers and _LoadBrowse return at once. Choosing a recipient or a new
 * emitter rebuilds the list's SQL filter in _LoadBrowse. Each rebuild or check change runs
 * browseTraNoFact_ApresConstructionListe, which compares the checked rows with _OldTra and adds or
 * deletes movements on the invoice. An existing invoice is shown restricted to its own movements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DesignProgress;
using TemplateObjet;
using RepMetier;
using TemplateRecord;
using Parametre;
using Browse;
using VegaControl.Block;
using VegaControl;
using LoadResources;
using AvForm;
using LienSGBDM;
using AvTextBox;
using Listes;
using System.Data;
using System.Data.Common;
using RepGestionBase;

namespace Factures.Facturation
{
    public partial class PanelFacturationSociete : VUserControl
    {
        /// <summary>
        /// True bills a single store, false a company; this picks the search table and the
        /// recipient part of the list filter.
        /// </summary>
        private bool _Magasin = false;
        private norteRo.Metier.Mouvement.MetierFacture _MetierFacture;
        /// <summary>
        /// Movement numbers already pushed to the invoice by the last sync, compared with the
        /// checked rows to find additions and removals.
        /// </summary>
        private List<long> _OldTra = new List<long>();
        /// <summary>
        /// Movement numbers to re-check after each list build, seeded from the invoice's existing
        /// lines and cleared by the first user check change.
        /// </summary>
        private List<long> _NewTra = new List<long>();
        /// <summary>
        /// Set when creating an invoice that has a previous invoice number; that invoice's
        /// movements are then let back into the list.
        /// </summary>
        private bool _Annulation = false;
        /// <summary>
        /// Stays false until SetMetier finishes, so list events raised during setup are ignored.
        /// </summary>
        private bool _Inited = false;
        /// <summary>
        /// Set for an existing invoice that is not a replacement, so user check changes do not
        /// clear _NewTra.
        /// </summary>
        private bool _Locked = false;

        public PanelFacturationSociete()
        {
            InitializeComponent();
            if (!Params.DesignMode)
            {
                AutoFormat.ForceFormat(browseColumnHeaderCodeTra, FormatHeaderType.MvtStock, "m");
                AutoFormat.ForceFormat(bFournisseur, FormatHeaderType.Fournisseur, "fo");
                // The supplier column is formatted but kept hidden.
                bFournisseur.Cacher();
                AutoFormat.ForceFormat(browseColumnHeaderTypeTra, FormatHeaderType.TypeMvtStock, "m");
                AutoFormat.ForceFormat(browseColumnHeaderMagE, FormatHeaderType.Magasin, "mag");
                AutoFormat.ForceFormat(browseColumnHeaderPvHtTra, FormatHeaderType.Prix, "mag");
                AutoFormat.ForceFormat(browseColumnHeaderPvTtcTra, FormatHeaderType.Prix, "mag");
                AutoFormat.ForceFormat(browseColumnHeaderMagR, FormatHeaderType.Magasin, "magr");
                browseColumnHeaderMagE.Text = LoadPack.Translate("Magasin émetteur");
                browseTraNoFact.GetFilterComponent().AddImpossibleExtraction(new List<string>() { "Magasin" });
            }
        }

        public void SetMetier(norteRo.Metier.Mouvement.MetierFacture MetierFacture, bool Magasin)
        {
            _MetierFacture = MetierFacture;
            _Magasin = Magasin;
            // A creation that carries a previous invoice number is treated as a replacement.
            if (_MetierFacture.IsCreation())
            {
                if(_MetierFacture.GetFactureNoLastFacture() != null)
                {
                    _Annulation = true;
                }
            }
            if (_Magasin)
            {
                avRechFileMembre.TableToUse = AvRechFile.table.magasin;

                // For a store recipient the receiving-store column is hidden and its SQL becomes
                // four constants, one per field of the normal column expression.
                browseColumnHeaderMagR.NonVisible = true;
                browseColumnHeaderMagR.ChampSQL = "0, '', '', ''";
            }
            else
            {
                avRechFileMembre.TableToUse = AvRechFile.table.Societe;
                browseColumnHeaderMagR.NonVisible = false;
                vChoixBoutonMag.TitreInfo = LoadPack.Translate("Société");
                vLabel1.Text = LoadPack.Translate("Sélectionnez la société à facturer");
                AutoFormat.ForceFormat(browseColumnHeaderMagR, FormatHeaderType.Magasin, "magr");
                browseColumnHeaderMagR.Text = LoadPack.Translate("Magasin récepteur");
            }
         
            if (_MetierFacture.IsCreation())
            {
                // Due date is today plus the FactTraDelay setting in days, e.g. 30 gives a date 30
                // days ahead; only set on creation.
                _MetierFacture.SetFactureDateExigibilite(DateTime.Now.AddDays(CurrentUser.Params.GetInt32("FactTraDelay")));

            }

            panelFacture1.SetMetier(MetierFacture, norteRo.Metier.Mouvement.MetierFacture.TypeFacture.TransfertStock);
        

            if (_Magasin)
            {
                if (_MetierFacture.GetFactureNoMagasin() != null)
                {
                    avRechFileMembre.ChoixNo = _MetierFacture.GetFactureNoMagasin().Value;
                }
            }
            else
            {
                if (_MetierFacture.GetFactureNoSociete() != null)
                {
                    avRechFileMembre.ChoixNo = _MetierFacture.GetFactureNoSociete().Value;
                }
            }

            // Existing invoice lines seed _NewTra so their rows come up checked after the list is
            // built.
            foreach(var mhf in _MetierFacture.GetMvtMagasinFactures())
            {
                _NewTra.Add(mhf.No_MvtMagasin);
            }
          
            // An existing or replacement invoice keeps its recipient, so the search box is
            // disabled.
            if (!_MetierFacture.IsCreation() || _Annulation)
            {
                avRechFileMembre.Enabled = false;
                if (!_Annulation)
                {
                    _Locked = true;
                    // The list shows only this invoice's movements, single-select; it is built
                    // while _Inited is still false, so the after-build sync does nothing for this
                    // build.
                    browseTraNoFact.SqlAddWhere = string.Format("m.maj = 2 AND m.no_mvtmagasin IN (SELECT no_mvtmagasin FROM mvtmagasinfacture WHERE no_facture = {0}) ",
                     _MetierFacture.GetFactureNoFacture());

                    browseTraNoFact.MultiSelect = false;
                    browseTraNoFact.GeneListe();
                }
                // Totals here come from the stored invoice, not from the checked rows.
                vLabelPvHT.Text = LoadPack.StringFormat("Total HT : {0}", CurrentUser.Params.FormatDecimal(_MetierFacture.GetFacturePVHT()));
                vLabelTotTTC.Text = LoadPack.StringFormat("Total TTC : {0}", CurrentUser.Params.FormatDecimal(_MetierFacture.GetFacturePVTTC()));
            }
            _Inited = true;
            // _Inited is set first so _LoadBrowse can run; for an existing invoice it returns
            // without building.
            _LoadBrowse();
        }

        private void avRechFileMembre_DataValidated(object sender, EventArgs e)
        {
            // The list stays disabled until a recipient is validated.
            browseTraNoFact.Enabled = true;
            if (_MetierFacture.IsCreation())
            {
              
                if (_Magasin)
                {
                    // NextGenChoix is stored as a store or a company number depending on _Magasin.
                    _MetierFacture.SetFactureNoMagasin(avRechFileMembre.NextGenChoix);
                }
                else
                {
                    _MetierFacture.SetFactureNoSociete(avRechFileMembre.NextGenChoix);
                }

                // Checks are cleared before the list is rebuilt for the new recipient.
                browseTraNoFact.AnnuleMultiSelect();
                _LoadBrowse();

            }
        }

        private void browseTraNoFact_EvMultiSelectCheckChange(object sender, EventArgs e)
        {
            // After setup, a user check change drops the initial preselection so later rebuilds
            // re-check nothing and the sync works from the current checks alone.
            if (_Inited && !_Locked)
            {
                _NewTra.Clear();
            }
            browseTraNoFact_ApresConstructionListe(sender, e);
        }

        private void browseTraNoFact_ApresConstructionListe(object sender, EventArgs e)
        {
            if (!_Inited)
            {
                return;
            }
            // The handler is detached while rows are re-checked, so any check-change event raised
            // by AddMultiCheck neither clears _NewTra nor re-enters this method.
            browseTraNoFact.EvMultiSelectCheckChange -= new EventHandler(browseTraNoFact_EvMultiSelectCheckChange);
            foreach (long val in _NewTra)
            {
                browseTraNoFact.AddMultiCheck(browseTraNoFact.GetIndexForChampDeReference(val.ToString()));
                // Removing the number from _OldTra makes a still-checked row count as new, so it
                // is added to the invoice again in this pass.
                _OldTra.Remove(val);
            }
            browseTraNoFact.EvMultiSelectCheckChange += new EventHandler(browseTraNoFact_EvMultiSelectCheckChange);
            // Only a creation syncs the invoice with the checks.
            if (_MetierFacture.IsCreation())
            {
                List<BListViewItem> checks = browseTraNoFact.GetMultiSelectCheck();
                List<long> _tempTra = new List<long>();
                List<long> toAdd = new List<long>();
                List<long> toDel = new List<long>();
                decimal pvttc = 0;
                decimal pvht = 0;
                foreach (BListViewItem item in checks)
                {
                    // Each price is the first value of its cell; the column SQL multiplies by
                    // -m.sens, so a row with sens -1 and amount 100 adds 100, and sens 1 adds
                    // -100.
                    pvttc += Convert.ToDecimal(((object[])item.data[browseColumnHeaderPvTtcTra.Index].donnee)[0]);
                    pvht += Convert.ToDecimal(((object[])item.data[browseColumnHeaderPvHtTra.Index].donnee)[0]);
                    long no = Convert.ToInt64(browseTraNoFact.GetNoReference(item));
                    _tempTra.Add(no);
                    if (!_OldTra.Contains(no))
                    {
                        toAdd.Add(no);
                    }
                }
                vLabelPvHT.Text = LoadPack.StringFormat("Total HT : {0}", CurrentUser.Params.FormatDecimal(pvht));
                vLabelTotTTC.Text = LoadPack.StringFormat("Total TTC : {0}", CurrentUser.Params.FormatDecimal(pvttc));

                // Example: _OldTra {10, 11} and checked {11, 12} give toAdd {12}, toDel {10}, and
                // _OldTra becomes {11, 12}.
                foreach (long no in _OldTra)
                {
                    if (!_tempTra.Contains(no))
                    {
                        toDel.Add(no);
                    }
                }
                _OldTra = _tempTra;

                if (toAdd.Count > 0)
                {
                    // Additions run inside a Traitment on the form, each with a ContexteFrontEnd
                    // built from its source; removals below run directly on the business object.
                    Traitment traitment = new Traitment();
                    traitment.TraitmentProc += (Source, Stats) =>
                    {
                        ContexteFrontEnd context = new ContexteFrontEnd(Source);
                        foreach (long no in toAdd)
                        {
                            _MetierFacture.AddMvtMagasin(context, no);
                        }
                    };
                    traitment.BeginExecute(FindForm());
                }
                if (toDel.Count > 0)
                {
                    foreach (long no in toDel)
                    {
                        _MetierFacture.DeleteMvtMagasin(no);
                    }
                }
            }
        }

        /// <summary>
        /// Each known error code puts a hotspot on the list; codes not tested here show nothing.
        /// </summary>
        public void ShowErrors(List<int> Errs)
        {
            if (Errs.Contains((int)norteRo.Metier.Mouvement.MetierFacture.FAC_EToCheckData.AucuneLigne))
            {
                new VCtrlHotSpot(browseTraNoFact, (long)EnumMessages.AucuneLigneAFacturer);
            }
            if (Errs.Contains((int)norteRo.Metier.Mouvement.MetierFacture.FAC_EToCheckData.EmetteurInvalide))
            {
                new VCtrlHotSpot(browseTraNoFact, (long)EnumMessages.EmetteurFactureInvalide);
            }
            // These four line-level errors share one missing-information message.
            if (Errs.Contains((int)norteRo.Metier.Mouvement.MetierFacture.FAC_EToCheckData.LigneDejaFacturee) || Errs.Contains((int)norteRo.Metier.Mouvement.MetierFacture.FAC_EToCheckData.MonnaiesDifferentes)
                || Errs.Contains((int)norteRo.Metier.Mouvement.MetierFacture.FAC_EToCheckData.LigneAnnulee) || Errs.Contains((int)norteRo.Metier.Mouvement.MetierFacture.FAC_EToCheckData.LigneAutreEmetteur))
            {
                new VCtrlHotSpot(browseTraNoFact, (long)EnumMessages.InformationManquante);
            }
        }

        private void _LoadBrowse()
        {
            if (!_Inited)
            {
                return;
            }
            // Emitter store or company comes from the invoice, which panelFacture1 can change.
            object noMagE = _MetierFacture.GetFactureNoMagasinE();
            object noSocE = _MetierFacture.GetFactureNoSocieteE();

            if (!_MetierFacture.IsCreation())
            {
                return;
            }

            // With no recipient, no emitter or a non-numeric choice, the list keeps its previous
            // filter and content.
            if(avRechFileMembre.Choix == "" || (noMagE == null && noSocE == null))
            {
                return;
            }

            long noChoix;
            if (!long.TryParse(avRechFileMembre.Choix, out noChoix))
            {
                return;
            }
           
            string mf = "";
            string fil = "";
            string filX = "";
            if (_Magasin)
            {
                // fil and filX hold the same recipient restriction, appended to each branch of the
                // type condition.
                fil = " AND m.no_magasinlien = " + noChoix;
                filX = " AND m.no_magasinlien = " + noChoix;
            }
            else
            {
                fil = " AND m.no_magasinlien IN (SELECT no_magasin FROM magasin WHERE no_societe = " + noChoix + ")";
                filX = " AND m.no_magasinlien IN (SELECT no_magasin FROM magasin WHERE no_societe = " + noChoix + ")";
            }
            // An emitter store takes priority over an emitter company.
            if(noMagE != null)
            {
                mf += " AND mag.no_magasin = " + noMagE.ToString();

            }
            else
            {
                mf += " AND mag.no_societe = " + noSocE.ToString();

            }
            string fi = "";
            if (_Annulation)
            {
                // fi is appended after the closing parenthesis, so it is ORed with the whole
                // filter and the previous invoice's movements are listed whatever the other
                // conditions.
                fi = string.Format(" OR m.no_mvtmagasin IN (SELECT no_mvtmagasin FROM mvtmagasinfacture WHERE no_facture = {0})", _MetierFacture.GetFactureNoLastFacture().ToString());
            }
            
                // Keeps movements with maj = 2, not cancelled, and on no invoice that is not
                // cancelled and has no previous-invoice link; the numeric type constants fill {0}
                // to {2}; a low soustype byte of all ones is kept only when the linked-movement
                // subquery counts exactly one.
                browseTraNoFact.SqlAddWhere = string.Format("(m.maj = 2 " +
                       " AND annulation = false " +
                       " AND (SELECT COUNT(*) FROM facture" +
                       " LEFT JOIN mvtmagasinfacture USING(no_facture)" +
                       " WHERE facture.t_annulation = false" +
                       " and facture.no_last_facture is null" +
                       " AND mvtmagasinfacture.no_mvtmagasin = m.no_mvtmagasin) = 0" +
                       " AND ((m.typeent = {0} and m.soustype <> {1}{3})" +
                       " or (m.soustype = {2}{4}))" +
                       " AND ((soustype & x'FF'::integer) <> x'FF'::integer" +
                       " OR ((soustype & x'FF'::integer) = x'FF'::integer AND (SELECT count(*)" +
                       " FROM mvtmagasinlien AS maglien" +
                       " LEFT JOIN mvtmagasin ON (mvtmagasin.no_mvtmagasin = maglien.no_mvtmagasinref and mvtmagasin.annulation)" +
                       " LEFT JOIN mvtmagasinfacture ON (mvtmagasinfacture.no_mvtmagasin = mvtmagasin.no_mvtmagasin)" +
                       " LEFT JOIN facture ON(facture.no_facture = mvtmagasinfacture.no_facture)" +
                       " WHERE m.no_mvtmagasin = maglien.no_mvtmagasinvers" +
                       " and facture.t_annulation = false and facture.t_no_new_facture is null) = 1))",
                       64, 4202496, 8396800, fil, filX) + mf + ")" + fi;
            
            browseTraNoFact.GeneListe();
        }

        private void panelFacture1_FactureEmetChanged(object sender, EventArgs e)
        {
            // The emitter is part of the filter (mf), so the list is rebuilt.
            _LoadBrowse();
        }
    }
}
