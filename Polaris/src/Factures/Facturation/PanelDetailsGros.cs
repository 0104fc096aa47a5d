/*
 * Lets the user pick which sales lines (direct invoice) or warehouse movements (wholesale invoice)
 * an invoice covers, and keeps the invoice business object in step with those picks. SetMetier
 * binds the business object, loads the links it already holds, shows the one panel matching the
 * invoice type, and then calls _FilterBrowse, which narrows the list by member or client family
 * and by issuing store or company. Both lists share the same handlers. Whenever a list is rebuilt
 * or a box is toggled, browseDebitsNoFact_ApresConstructionListe re-ticks preset ids, keeps only
 * rows in one currency, totals their amounts and diffs the ticked ids against _OldDebits to add or
 * delete links on the invoice. SetMetier must run before any list event fires, because every
 * handler reads _MetierFacture without a null check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvControl;
using VegaControl;
using VegaControl.Block;
using RepCommon;
using AvForm.FormFlottante;
using AvForm;
using RepMetier;
using RepMetier.Gestion;
using AvSaisie;
using Browse;
using Listes;
using RepGestionBase;
using Parametre;
using AvSaisie.Lieur;
using LoadResources;
using LienSGBDM;

namespace Factures.Facturation
{
    public partial class PanelDetailsGros : VUserControl
    {
        /// <summary>
        /// Set when an invoice in creation already carries a previous invoice number, i.e. it
        /// replaces that invoice; the filter then also lists the items linked to that previous
        /// invoice.
        /// </summary>
        bool _Annulation = false;
        /// <summary>
        /// When true, rows are matched through the client family number instead of a single member.
        /// </summary>
        bool _Famille = false;
        norteRo.Metier.Mouvement.MetierFacture _MetierFacture;
        /// <summary>
        /// Stays false until SetMetier has finished, so _FilterBrowse does nothing during setup and
        /// toggles during setup do not clear _NewTra.
        /// </summary>
        bool _Inited = false;
        /// <summary>
        /// Ids to tick after every list build: sales line ids for DIRECTE, movement ids for GROS.
        /// It is cleared on the first user toggle unless _Locked is set.
        /// </summary>
        List<long> _NewTra = new List<long>();
        /// <summary>
        /// Ids currently linked on the invoice object; the baseline that each pass diffs against to
        /// decide what to add and what to delete.
        /// </summary>
        List<long> _OldDebits = new List<long>();
        /// <summary>
        /// Currency number of the first ticked row, kept as the text of column 0's custom data;
        /// empty means no currency is fixed yet.
        /// </summary>
        string _NoMonnaies = "";
        /// <summary>
        /// Set when an existing invoice is shown read-only, so user toggles never clear _NewTra and
        /// the preset ticks are restored on each rebuild.
        /// </summary>
        bool _Locked = false;


        /// <summary>
        /// Builds the designer controls and then applies formats and translated headers. A
        /// LieurDebit is bound to the debit list at the debit column index, and "Magasin"
        /// extraction is blocked in the movement list's filter.
        /// </summary>
        public PanelDetailsGros()
        {
            InitializeComponent();
            AutoFormat.ForceFormat(browseColumnHeaderDebit, FormatHeaderType.No, "l");
            LieurDebit li = new LieurDebit(browseDebitsNoFact, browseColumnHeaderDebit.Index, false);
            AutoFormat.ForceFormat(browseColumnHeaderMagE, FormatHeaderType.Magasin, "mag");
            browseColumnHeaderMagE.Text = LoadPack.Translate("Magasin émetteur");
            browseColumnHeaderMontant.ChampSQL = "SUM(d.pvt - d.remise)";
            AutoFormat.ForceFormat(browseColumnHeaderMontant, FormatHeaderType.Monnaie, "mag");
            AutoFormat.ForceFormat(browseColumnHeaderTra, FormatHeaderType.Membre, "m");
            AutoFormat.ForceFormat(browseColumnHeaderMontantTra, FormatHeaderType.Monnaie, "mag");
            AutoFormat.ForceFormat(browseColumnHeaderMagEVte, FormatHeaderType.Magasin, "mag");
            browseColumnHeaderMagEVte.Text = LoadPack.Translate("Magasin");
            browseTraNoFact.GetFilterComponent().AddImpossibleExtraction((new string[] { "Magasin" }));
        }

        /// <summary>
        /// Entry point; call once with the invoice business object. The order matters: _UpdateUI,
        /// then _Inited = true, then _FilterBrowse, because _FilterBrowse returns early while
        /// _Inited is false.
        /// </summary>
        public void SetMetier(norteRo.Metier.Mouvement.MetierFacture MetierFacture, bool Famille)
        {
            _MetierFacture = MetierFacture;
            _Famille = Famille;
            // A new invoice that carries a previous invoice number is treated as a replacement of
            // that invoice.
            if (_MetierFacture.IsCreation() && _MetierFacture.GetFactureNoLastFacture() != null)
                _Annulation = true;
            // Due date is counted from now. With FactTraMembreDelay = 30, the due date is 30 days
            // from today. It is only set on creation.
            if (_MetierFacture.IsCreation())
                _MetierFacture.SetFactureDateExigibilite(DateTime.Now.AddDays(Parametre.CurrentUser.Params.GetInt32("FactTraMembreDelay")));
            panelFacture1.SetMetier(MetierFacture, norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE);
            // An existing invoice or a replacement starts from the links the business object
            // already holds.
            if (!_MetierFacture.IsCreation() || _Annulation)
            {
                List<norteRo.Metier.Mouvement.MetierFacture.LigVteFacture> factures = _MetierFacture.GetLigVteFactures();
                List<norteRo.Metier.Mouvement.MetierFacture.MvtMagasinFacture> tras = _MetierFacture.GetMvtMagasinFactures();
                // Preset ticks follow the invoice type: sales line numbers for DIRECTE, movement
                // numbers for GROS. Any other type throws.
                switch (_MetierFacture.GetFactureType())
                {
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE:
                        foreach (var f in factures)
                        {
                            _NewTra.Add(f.No_LigVte);
                        }
                        break;
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.GROS:
                        foreach (var f in tras)
                        {
                            _NewTra.Add(f.No_MvtMagasin);
                        }
                        break;
                        default: throw new NotImplementedException();
                }

                // The baseline is chosen by which list is non-empty, not by invoice type. Sales
                // lines win whenever there are any.
                if (factures.Count > 0)
                {
                    foreach (var f in factures)
                    {
                        _OldDebits.Add(f.No_LigVte);
                    }
                }
                else
                {
                    foreach (var f in tras)
                    {
                        _OldDebits.Add(f.No_MvtMagasin);
                    }
                }
                // Viewing an existing invoice: the list is limited to that invoice's own items,
                // single selection is set, _Locked is set, and the list is rebuilt. For sales
                // lines, HAVING COUNT(d.no_detvte) > 0 keeps only lines that have detail rows.
                if (!_Annulation)
                {
                    switch (_MetierFacture.GetFactureType())
                    {
                        case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE:
                            _Locked = true;
                            browseDebitsNoFact.SqlAddWhere = string.Format("l.no_ligvte IN (SELECT no_ligvte FROM ligvtefacture WHERE no_facture = {0})", _MetierFacture.GetFactureNoFacture());
                            browseDebitsNoFact.SqlHaving = "COUNT(d.no_detvte) > 0";
                            browseDebitsNoFact.MultiSelect = false;
                            browseDebitsNoFact.GeneListe();
                            break;
                        case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.GROS:
                            _Locked = true;
                            browseTraNoFact.SqlAddWhere = string.Format("m.maj = 2 AND m.no_mvtmagasin IN (SELECT no_mvtmagasin FROM mvtmagasinfacture WHERE no_facture = {0})", _MetierFacture.GetFactureNoFacture());
                            browseTraNoFact.MultiSelect = false;
                            browseTraNoFact.GeneListe();
                            break;
                        default: throw new NotImplementedException();
                    }
                }
                    // Outside creation no recomputation happens, so the label shows the total
                    // stored on the invoice.
                    vLabelTotTTC.Text = LoadPack.StringFormat("Total TTC : {0}", Parametre.CurrentUser.Params.FormatDecimal(_MetierFacture.GetFacturePVTTC()));

            }
            _UpdateUI();
            
            
            
            _Inited = true;
            _FilterBrowse();

        }

        /// <summary>
        /// Rebuilds the unbilled list's extra WHERE clause, and only for an invoice in creation. It
        /// changes the list only when an issuing store or company is known; otherwise the filter
        /// set in the designer or by an earlier call stays as it is.
        /// </summary>
        void _FilterBrowse()
        {
            if (!_Inited)
                return;
            if (!_MetierFacture.IsCreation())
                return;
            string Where = "";
            if (!_Famille)
            {

                // DIRECTE with no member keeps only lines without a card (l.no_carte IS NULL).
                // GROS always filters on e.no_membre.
                object noMemb = _MetierFacture.GetFactureNoMembre();
                switch (_MetierFacture.GetFactureType())
                {
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE:
                        if(noMemb != null)
                            Where = "AND m.no_membre = " + _MetierFacture.GetFactureNoMembre().Value;
                        else
                            Where = "AND l.no_carte IS NULL";
                        break;
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.GROS:
                        Where = "AND e.no_membre = " + _MetierFacture.GetFactureNoMembre().Value;
                        break;
                        default: throw new NotImplementedException();
                }                        
            }
            else
            {
                // In family mode, DIRECTE matches any member whose family equals that of the
                // member number returned by GetFactureNoFamilleClient, while GROS compares
                // e.no_membre directly to that number.
                switch (_MetierFacture.GetFactureType())
                {
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE:
                        Where = string.Format("AND m.no_familleclient = (SELECT no_familleclient FROM membre WHERE no_membre = {0}) ", _MetierFacture.GetFactureNoFamilleClient().Value);
                        break;
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.GROS:
                        Where = string.Format("AND e.no_membre = {0} ", _MetierFacture.GetFactureNoFamilleClient().Value);
                        break;
                        default: throw new NotImplementedException();
                }
            }

            Object noMagE = _MetierFacture.GetFactureNoMagasinE();
            Object noSocE = _MetierFacture.GetFactureNoSocieteE();
            string annulation = "";
            // This clause is ORed after the main condition, so items already on the replaced
            // invoice stay listed. For previous invoice 57 it reads "OR l.no_ligvte IN (... WHERE
            // no_facture = 57)".
            if (_Annulation)
            {
                switch (_MetierFacture.GetFactureType())
                {
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE:
                        annulation = "OR l.no_ligvte IN (SELECT no_ligvte FROM ligvtefacture WHERE no_facture = " + _MetierFacture.GetFactureNoLastFacture().ToString() + ")";
                        break;
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.GROS:
                        annulation = "OR m.no_mvtmagasin IN (SELECT no_mvtmagasin FROM mvtmagasinfacture WHERE no_facture = " + _MetierFacture.GetFactureNoLastFacture().ToString() + ")";                        break;
                        default: throw new NotImplementedException();
                }
                
            }
            // The store takes priority: if both a store and a company are set, only the store
            // condition is added.
            if(noMagE != null || noSocE != null)
            {
                switch (_MetierFacture.GetFactureType())
                {

                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE:
                        if (noMagE != null)
                            Where += " AND mag.no_magasin = " + noMagE;
                        else
                            Where += " AND mag.no_societe = " + noSocE;
                        // Keeps lines that are not cancelled and not on a live invoice (one that
                        // is neither cancelled nor superseded). Where is appended inside the
                        // parentheses, e.g. "...no_last_facture is null) AND m.no_membre = 12 AND
                        // mag.no_magasin = 3)) OR ...".
                        string whereTemp = "(not l.annulation AND l.no_ligvteann is null) and ((l.no_ligvte NOT IN (SELECT no_ligvte FROM ligvtefacture " +
                                "LEFT JOIN facture AS f ON (ligvtefacture.no_facture = f.no_facture) " +
                                "WHERE f.t_annulation = false  and f.no_last_facture is null) " + Where + ")) " + annulation;
                        browseDebitsNoFact.SqlHaving = "COUNT(d.no_detvte) > 0";
                        // Rebuilds only when the SQL text changed. Each GeneListe fires
                        // ApresConstructionListe, which redoes the add/remove diff on the invoice.
                        if (browseDebitsNoFact.SqlAddWhere != whereTemp)
                        {
                            browseDebitsNoFact.SqlAddWhere = whereTemp;
                            browseDebitsNoFact.GeneListe();
                        }
                        break;
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.GROS:
                        if (noMagE != null)
                            Where += " AND m.no_magasin = " + noMagE;
                        else
                            Where += " AND mag.no_societe = " + noSocE;
                        // Same rule for movements, limited to m.maj = 2 and to movements not
                        // linked to a live invoice.
                        string whereTemp2 = "(m.maj = 2 AND (m.no_mvtmagasin NOT IN (SELECT no_mvtmagasin FROM mvtmagasinfacture " +
                        "LEFT JOIN facture AS f ON (mvtmagasinfacture.no_facture = f.no_facture) " +
                        "WHERE f.t_annulation = false  and f.no_last_facture is null)" + Where + ")) " + annulation;
                        if (browseTraNoFact.SqlAddWhere != whereTemp2)
                        {
                            browseTraNoFact.SqlAddWhere = whereTemp2;
                            browseTraNoFact.GeneListe();
                        }
                        break;
                        default: throw new NotImplementedException();
                }
            }
        }
        

        /// <summary>
        /// Runs after each list build and, through browse1_EvMultiSelectCheckChange, after each
        /// toggle. It re-ticks presets, then in creation fixes the currency, sums amounts and syncs
        /// links on the invoice object.
        /// </summary>
        private void browseDebitsNoFact_ApresConstructionListe(object sender, EventArgs e)
        {
            switch (_MetierFacture.GetFactureType())
            {
                case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE:
                    // The check-change handler is detached while ticks are set from code, so those
                    // ticks are not processed as user toggles. Each preset id is removed from
                    // _OldDebits, so in creation the diff below treats it as new and passes it to
                    // AddLigVte or AddMvtMagasin.
                    browseDebitsNoFact.EvMultiSelectCheckChange -= (browse1_EvMultiSelectCheckChange);
                    foreach (var d in _NewTra)
                    {
                        browseDebitsNoFact.AddMultiCheck(browseDebitsNoFact.GetIndexForChampDeReference(d.ToString()));
                        _OldDebits.Remove(d);
                    }
                    browseDebitsNoFact.EvMultiSelectCheckChange += (browse1_EvMultiSelectCheckChange);
                    break;
                case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.GROS:
                    browseTraNoFact.EvMultiSelectCheckChange -= (browse1_EvMultiSelectCheckChange);
                    foreach (var d in _NewTra)
                    {
                        browseTraNoFact.AddMultiCheck(browseTraNoFact.GetIndexForChampDeReference(d.ToString()));
                        _OldDebits.Remove(d);
                    }
                    browseTraNoFact.EvMultiSelectCheckChange += (browse1_EvMultiSelectCheckChange);
                    break;
                default: throw new NotImplementedException();
            }
            // Only an invoice in creation has its links changed; viewing an existing one stops
            // after the ticks.
            if (_MetierFacture.IsCreation())
            {
                List<BListViewItem> selected;
                switch (_MetierFacture.GetFactureType())
                {
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE:
                        selected = browseDebitsNoFact.GetMultiSelectCheck();
                        // The first row of the ticked list fixes the currency, read from column 0
                        // of the custom data. The currency is released once nothing is ticked.
                        if (_NoMonnaies == "")
                        {
                            if (selected.Count > 0)
                            {
                                _NoMonnaies = browseDebitsNoFact.GetCustomData(selected[0], 0).ToString();
                            }
                        }
                        else
                        {
                            if (selected.Count == 0)
                            {
                                _NoMonnaies = "";
                            }
                        }
                        break;
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.GROS:
                        selected = browseTraNoFact.GetMultiSelectCheck();
                        if (_NoMonnaies == "")
                        {
                            if (selected.Count > 0)
                            {
                                _NoMonnaies = browseTraNoFact.GetCustomData(selected[0], 0).ToString();
                            }
                        }
                        else
                        {
                            if (selected.Count == 0)
                            {
                                _NoMonnaies = "";
                            }
                        }
                        break;
                    default: throw new NotImplementedException();
                }
                List<long> saveOldDebits = new List<long>();
                List<long> toAdd = new List<long>();
                List<long> toRemove = new List<long>();
                decimal mtTot = 0;
                foreach (var select in selected)
                {
                    long noDebit = 0;
                    switch (_MetierFacture.GetFactureType())
                    {
                        case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE:
                            // The amount cell holds an object array whose first element is parsed.
                            // A row with a missing or unparsable amount is neither summed nor
                            // unticked, and its noDebit stays 0. A row in another currency, e.g.
                            // "2" while "1" is fixed, is unticked and left out of the total.
                            if (select.data[browseColumnHeaderMontant.Index].donnee != null)
                            {

                                if ((select.data[browseColumnHeaderMontant.Index].donnee as object[]) != null && (select.data[browseColumnHeaderMontant.Index].donnee as object[]).Length != 0)
                                {
                                    decimal mt;
                                    if (decimal.TryParse((select.data[browseColumnHeaderMontant.Index].donnee as object[])[0].ToString(), out mt))
                                    {
                                        if (browseDebitsNoFact.GetCustomData(select, 0).ToString() == _NoMonnaies)
                                        {
                                            mtTot += mt;
                                            noDebit = Convert.ToInt64(browseDebitsNoFact.GetNoReference(select));
                                        }
                                        else
                                        {
                                            browseDebitsNoFact.RemoveMultiCheck(select);
                                        }
                                    }
                                }
                            }
                            break;
                        case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.GROS:
                            if (select.data[browseColumnHeaderMontantTra.Index].donnee != null)
                            {
                                if ((select.data[browseColumnHeaderMontantTra.Index].donnee as object[]) != null && (select.data[browseColumnHeaderMontantTra.Index].donnee as object[]).Length != 0)
                                {
                                    decimal mt;
                                    if (decimal.TryParse((select.data[browseColumnHeaderMontantTra.Index].donnee as object[])[0].ToString(), out mt))
                                    {
                                        if (browseTraNoFact.GetCustomData(select, 0).ToString() == _NoMonnaies)
                                        {
                                            mtTot += mt;
                                            noDebit = Convert.ToInt64(browseTraNoFact.GetNoReference(select));
                                        }
                                        else
                                        {
                                            browseTraNoFact.RemoveMultiCheck(select);
                                        }
                                    }
                                }
                            }
                            break;
                            default: throw new NotImplementedException();
                    }
                    // Skipped rows still push 0 into saveOldDebits, but 0 is never added to the
                    // invoice.
                    if (noDebit != 0 && !_OldDebits.Contains(noDebit))
                    {
                        toAdd.Add(noDebit);
                    }
                    saveOldDebits.Add(noDebit);
                }
                //Calcul total TTC
                vLabelTotTTC.Text = LoadPack.StringFormat("Total TTC : {0}", Parametre.CurrentUser.Params.FormatDecimal(mtTot));
                // Example: _OldDebits {10, 11} and ticked {11, 12} give toAdd {12} and toRemove
                // {10}, and the new baseline becomes {11, 12}.
                foreach (var old in _OldDebits)
                {
                    if (!saveOldDebits.Contains(old))
                    {
                        toRemove.Add(old);
                    }
                }
                // The baseline is replaced before the additions start, so the next pass diffs
                // against what is ticked now.
                _OldDebits = saveOldDebits;
                if (toAdd.Count > 0)
                {
                    // Additions run inside a DesignProgress.Traitment with a ContexteFrontEnd
                    // built from its Source and are started on the parent form. Removals below run
                    // directly in this handler.
                    DesignProgress.Traitment t = new DesignProgress.Traitment();
                    t.TraitmentProc += (Source, Stats) =>
                    {
                        LienSGBDM.ContexteFrontEnd contexteClassique = new LienSGBDM.ContexteFrontEnd(Source);
                        foreach (long no in toAdd)
                        {
                            if (_MetierFacture.GetFactureType() == norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE)
                            {
                                _MetierFacture.AddLigVte(contexteClassique, no);
                            }
                            else
                            {
                                _MetierFacture.AddMvtMagasin(contexteClassique, no);
                            }

                        }
                    };
                    t.BeginExecute(FindForm());
                }
                if (toRemove.Count > 0)
                {
                    foreach (var no in toRemove)
                    {
                        if (_MetierFacture.GetFactureType() == norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE)
                        {
                            _MetierFacture.DeleteLigVte(no);
                        }
                        else
                        {
                            _MetierFacture.DeleteMvtMagasin(no);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// The first real toggle after setup drops the preset ids (unless _Locked is set), so later
        /// rebuilds keep only what the list itself reports as ticked. The shared processing then
        /// runs.
        /// </summary>
        private void browse1_EvMultiSelectCheckChange(object sender, EventArgs e)
        {
            if (_Inited && (!_Locked))
                _NewTra.Clear();
            browseDebitsNoFact_ApresConstructionListe(sender, e);
        }

        /// <summary>
        /// Places hotspots on the list matching each error code. A missing-line error points to the
        /// debit list for DIRECTE and to the movement list for every other type. Wholesale validity
        /// and discount errors always point to the movement list.
        /// </summary>
        public void ShowErrors(List<int> Errs)
        {
            if (Errs.Contains((int)MCErrors.MCE_NO_LIGNE_VENTE))
            {
                switch (_MetierFacture.GetFactureType())
                {
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE:
                        new VCtrlHotSpot(browseDebitsNoFact, Debit.HotSpotIndex.NUMERO_DEBIT);
                        break;
                    case norteRo.Metier.Mouvement.MetierFacture.TypeFacture.GROS:
                    default:
                        new VCtrlHotSpot(browseTraNoFact, Debit.HotSpotIndex.NUMERO_DEBIT);
                        break;
                }
                
            }
            if (Errs.Contains((int)MCErrors.MCE_VTE_EN_GROS_NON_VALIDE))
            {
                new VCtrlHotSpot(browseTraNoFact, VenteEnGros.HotSpotIndex.ETAT);
            }
            if (Errs.Contains((int)MCErrors.MCE_MEMBRES_ECART_REMISE) ||
                Errs.Contains((int)MCErrors.MCE_ECART_REMISE_COMMANDE) ||
                Errs.Contains((int)MCErrors.MCE_VTE_EN_GROS_SAUF_REMISE) ||
                Errs.Contains((int)MCErrors.MCE_ECART_REMISE))
            {
                new VCtrlHotSpot(browseTraNoFact, VenteEnGros.HotSpotIndex.REMISE_GLOBALE);
            }
        }

        /// <summary>
        /// Exactly one panel is visible: debits for DIRECTE, movements for all other types.
        /// </summary>
        private void _UpdateUI()
        {
            if (_MetierFacture.GetFactureType() == norteRo.Metier.Mouvement.MetierFacture.TypeFacture.DIRECTE)
            {
                vPanelTra.Visible = false;
                vPanelDebits.Visible = true;
            }
            else
            {
                vPanelTra.Visible = true;
                vPanelDebits.Visible = false;
            }
        }

        /// <summary>
        /// A change of issuing store or company in the header re-filters the list; this only takes
        /// effect during creation.
        /// </summary>
        private void panelFacture1_FactureEmetChanged(object sender, EventArgs e)
        {
            _FilterBrowse();
        }
    }
}
