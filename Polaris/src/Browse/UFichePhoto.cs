/*
 * Hosts a list of records in an embedded Gecko web page and ties it to separate create, modify,
 * clone, delete and select buttons. The page reports user actions by setting its document title to
 * a command string such as onSelected, onVue or onTaillePhoto. The DocumentTitleChanged handler
 * parses that string to update the selection list _NoSelects, the view settings in ComAPIBrowser
 * or the filter, and then re-evaluates the buttons through GestionBouton. RefreshList gets the
 * source query and category through AppelApi.InfoBrowse when needed and primes the
 * FilterComponent; _RefreshList then copies selection, size, profile and filter into ComAPIBrowser
 * and navigates to the URL built from it. The create, modify, clone and delete handlers raise a
 * cancellable event and then instantiate the entry form type named by TypeFormSaisie. Load must
 * complete before title commands, resizes and navigations are acted on, because _Init is set only
 * at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using LienSGBDM;
using System.Web;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using IOLicence;
using logger;
using VegaGecko64;
using TemplateObjet;
using VegaControl;
using Listes;
using PlugIns;
using AvForm;
using Filters;
using DesignProgress;
using Gecko;
using ExtractionWindow;
using TemplateRecord;
namespace Browse
{
    /// <summary>
    /// Browser-based browse list. Selection lives in _NoSelects, page parameters live in
    /// ComAPIBrowser, and both are pushed to the page each time _RefreshList navigates.
    /// </summary>
    public class UFichePhoto : VegaGecko64.WebBrowser
    {
        /// <summary>
        /// The button fields are set only through the BCreer, BModifier, BSupprimer, BSelect and
        /// BClone properties, which also attach each button's Click handler; GestionBouton enables
        /// or disables whichever of them are non-null.
        /// </summary>
        private IListBouton _BCreer;
        private IListBouton _BModifier;
        private IListBouton _BSupprimer;
        private IListBouton _BSelect;
        private IListBouton _BClone;
        /// <summary>
        /// While this is CST_UNDETERMINED, GestionBouton does not read the replicator's rights, so
        /// _AutorisationDeModification keeps its current value (true by default).
        /// </summary>
        private IOLicence.CSTRights _Rights;
        /// <summary>
        /// False until UFichePhoto_Load has applied the stored settings and issued the first
        /// RefreshList; title commands, Navigating, Navigated and Resize do nothing while it is
        /// false.
        /// </summary>
        private bool _Init;
        public event EventHandler EvOpenMenu;
        public event EventHandler<FilterComponent> FilterChange;
        public event BListView.PSelectedIndexChanged SelectedIndexChanged;
        /// <summary>
        /// Category identifier taken from the second element returned by AppelApi.InfoBrowse;
        /// FiltrePrincipal excludes and includes record numbers in this category.
        /// </summary>
        private string CatID = "";
        /// <summary>
        /// Copied into ComAPIBrowser.Guid at Load, where it becomes the key under which filter,
        /// view index and photo settings are saved in the user's comfort parameters.
        /// </summary>
        public string GUID = "";
        /// <summary>
        /// Carries everything the page needs (selection, size, profile, filter, view index, photo
        /// settings, page) and is turned into the navigation URL by AppelApi.UriConnect.
        /// </summary>
        public readonly RepDaemon.WebService2.ConnecteurWebFrom.ComAPIBrowser ComAPIBrowser = new RepDaemon.WebService2.ConnecteurWebFrom.ComAPIBrowser();

        /// <summary>
        /// Handlers receive the computed enabled state for modify, clone and delete in Data and may
        /// overwrite it; GestionBouton applies whatever Data holds after the call.
        /// </summary>
        [Description("Retourne ou définit l'état du mouton modifier et supprimer apres un changement d'index"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler<TemplateObjet.TemplateEventArgs<bool>> EvModificationBouton;

        /// <summary>
        /// Recomputes every button state from the rights, the current selection and the
        /// EvModificationBouton override. It runs after each page command, each refresh, each
        /// selection announcement and each change of Rights.
        /// </summary>
        protected void GestionBouton()
        {
            if (Parametre.Params.DesignMode)
                return;

            // When a right is set, authorisation is re-read from the replicator's current rights
            // on every call, so rights changed elsewhere take effect at the next recomputation.
            if (_Rights != CSTRights.CST_UNDETERMINED)
                _AutorisationDeModification = SGBDM.Replicateur.CurrentRights[_Rights];

            // The create button depends only on authorisation, not on whether a row is selected.
            if (_BCreer != null)
            {
                if (_AutorisationDeModification)
                    _BCreer.Enabled = true;
                else
                    _BCreer.Enabled = false;
            }

            // Modify, clone and delete start enabled only when something is selected and
            // modification is allowed. Example: a selection with no rights gives false; no
            // selection gives false whatever the rights.
            bool Etat = false;

            if (IsSelect)
                Etat = _AutorisationDeModification;

            TemplateEventArgs<bool> iargs = new TemplateEventArgs<bool>(Etat);

            if (EvModificationBouton != null)
                EvModificationBouton(this, iargs);
            // The value is read back from the args, so a handler can force these three buttons on
            // or off.
            Etat = iargs.Data;

            if (_BModifier != null)
                _BModifier.Enabled = Etat;

            if (_BClone != null)
                _BClone.Enabled = Etat;

            if (_BSupprimer != null)
                _BSupprimer.Enabled = Etat;

            // Selecting a record needs no modification right. With any selection the select button
            // is enabled even when modify is disabled; without one it follows the possibly
            // overridden value.
            if (IsSelect)
                Etat = true;

            if (_BSelect != null)
                _BSelect.Enabled = Etat;

            // Raised last so listeners see the final state of every button.
            if (EvGestionBouton != null)
                EvGestionBouton(this, EventArgs.Empty);
        }

        #region Events,Delegates
        [Description("Gestion des boutons lier à la liste"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler EvGestionBouton;

        [Description("Retourne ou définit l'événement se produisant après une demande de sélection d'un enregistrement"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public event EventHandler<BrowseEventDataArgs> EventSelection;

        /// <summary>
        /// The handler receives the last selected record number in NoRef; setting CanModify to
        /// false makes the modify and clone buttons drop that record and move on or refresh.
        /// </summary>
        [Description("Obtient ou définit l'évènement produit pour demander si une ligne de la liste en particulier peut être modifiée"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler<EvCanModifEventArgs> EventCanModif;

        [Description("Retourne ou définit l'événement se produisant après une demande de clonage d'un enregistrement"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public event EventHandler<BrowseEventDataArgs> EventClone;

        [Description("Retourne ou définit l'événement se produisant après la création de la fenêtre de clonage d'un enregistrement"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler<EventRecord> EventApresClone;

        [Description("Retourne ou définit l'événement se produisant à la validation de la fenêtre de saisie. Juste avant le rafraîchissement de la liste"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler EventApresValidation;

        [Description("Retourne ou définit l'événement se produisant après une demande de modification d'un enregistrement"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public event EventHandler<BrowseEventDataArgs> EventModification;

        [Description("Retourne ou définit l'événement se produisant après la création de la fenêtre de modification d'un enregistrement"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler<EventRecord> EventApresModification;

        /// <summary>
        /// Setting Cancel stops the deletion before the confirmation box is shown.
        /// </summary>
        [Description("Evénement ce produisant avant la demande de suppression"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler<CancelEventArgs> EvAvantDemandeSuppression;

        [Description("Retourne ou définit l'événement se produisant après une demande de suppression d'un enregistrement"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public event EventHandler<BrowseEventDataArgs> EventSuppression;

        [Description("Retourne ou définit l'événement se produisant après la création de la fenêtre de suppression d'un enregistrement"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler<EventRecord> EventApresSuppression;

        [Description("Retourne ou définit l'événement se produisant après une demande de création d'un enregistrement"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public event EventHandler<BrowseEventDataArgs> EventCreation;

        [Description("Retourne ou définit l'événement se produisant après création de la fenêtre de création d'un enregistrement"), Category("ListeAvecBouton.Action"), Browsable(true)]
        public event EventHandler<EventRecord> EventApresCreation;
        #endregion

        #region Bouton Sélection
        [Description("Retourne ou définit le bouton de sélection"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public IListBouton BSelect
        {
            get { return _BSelect; }
            set
            {
                _BSelect = value;
                if (_BSelect == null)
                    return;
                // The handler reads the field at click time, so a button cleared to null
                // afterwards does nothing even if it is still subscribed.
                _BSelect.Click += (sender, e) =>
                {
                    try
                    {
                        if (EventSelection != null && _BSelect != null && IsSelect)
                        {
                            // Passes the last selected record number. If no handler cancels, the
                            // form hosting this list is closed, which lets the list act as a
                            // picker dialog.
                            BrowseEventDataArgs iargs = new BrowseEventDataArgs(false, ReturnLastSelect);
                            EventSelection(sender, iargs);
                            if (!iargs.Cancel)
                                if (this.FindForm() != null)
                                    this.FindForm().Close();
                        }
                    }
                    catch (Exception ex)
                    { ULog.AppLog.Error(ex); }
                };
            }
        }

        #endregion

        #region Boutons Création
        [Description("Retourne ou définit le bouton de création"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public IListBouton BCreer
        {
            get { return _BCreer; }
            set
            {
                _BCreer = value;
                if (_BCreer == null)
                    return;
                _BCreer.Click += (sender, e) =>
                {
                    try
                    {
                        // Creation needs no selection, so unlike the other buttons this one does
                        // not check IsSelect.
                        if (_BCreer != null)
                            AppelCreation(sender);    
                    }
                    catch (Exception ex)
                    { ULog.AppLog.Error(ex); }
                };
            }
        }
        /// <summary>
        /// Public so a host can start creation without the button. A handler of EventCreation may
        /// cancel the request or supply a BrowseContext for the new form.
        /// </summary>
        public void AppelCreation(object sender)
        {
            // A new record has no reference, so an empty string is passed.
            BrowseEventDataArgs iargs = new BrowseEventDataArgs(false, "");
            if (EventCreation != null)
                EventCreation(sender, iargs);
            if (!iargs.Cancel && _TypeFormSaisie != null)
            {
                try
                {
                    // The type named by TypeFormSaisie must implement IBrowseRecordFormTemplate. A
                    // failed cast or construction is caught below and logged wrapped with a fixed
                    // code.
                    IBrowseRecordFormTemplate Contain = (IBrowseRecordFormTemplate)Activator.CreateInstance(_TypeFormSaisie);

                    VForm myBox = Contain.CreateRecordWindow(this.FindForm());
                    myBox.Owner = this.FindForm();
                    // Hooked before LoadData so that closing the window returns control to this
                    // list through myBox_ApresParentReactivecreation.
                    myBox.ApresParentReactive += new EventHandler(myBox_ApresParentReactivecreation);

                    // Listeners get the form before its data is loaded, so they can adjust it.
                    if (EventApresCreation != null)
                        EventApresCreation(this, new EventRecord(Contain));
                    if (iargs.BrowseContext != null)
                        Contain.SetBrowseContext(iargs.BrowseContext);
                    // An empty reference with false as the second argument opens a blank record;
                    // the clone path passes a reference with true.
                    Contain.LoadData("", false, "");
                }
                catch (Exception ex)
                {
                    ULog.AppLog.Error(new UEG_Exception(ex, 33554454));
                }
            }
        }

        /// <summary>
        /// Runs when a creation window gives focus back to its owner. The sender is that window,
        /// which must implement IBrowseRecordFormTemplateContainer. There are three outcomes:
        /// validated and done filters the list to the new record, validated with a recall request
        /// opens another creation form, and not validated only refreshes.
        /// </summary>
        void myBox_ApresParentReactivecreation(object sender, EventArgs e)
        {
            try
            {
                IBrowseRecordFormTemplate Contain = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
                if (Contain.GetIfRecordValidated())
                {
                    if (!(Contain.GetIfWantToBeRecalled()))
                    {
                        if (EventApresValidation != null)
                            EventApresValidation(this, new HandledEventArgs());
                        // Restricts the list to the record just created plus any tag ids. Example:
                        // reference "1234" with no tags shows only record 1234 and selects it. A
                        // non-numeric reference makes Convert.ToInt64 throw, which the outer catch
                        // logs.
                        FiltrePrincipal(Convert.ToInt64(Contain.GetActiveReference()), Contain.TagSelect);
                    }
                    else
                    {
                        // Selects the record just created before the next blank form is opened.
                        SetSelection(Convert.ToInt64(Contain.GetActiveReference()));

                        BrowseEventDataArgs iargs = new BrowseEventDataArgs(false, "");
                        // Raised again with the closing window as sender rather than the button,
                        // so handlers can again cancel or set a context.
                        if (EventCreation != null)
                            EventCreation(sender, iargs);
                        if (!iargs.Cancel && _TypeFormSaisie != null)
                        {
                            try
                            {
                                IBrowseRecordFormTemplate Contain2 = (IBrowseRecordFormTemplate)Activator.CreateInstance(_TypeFormSaisie);

                                VForm myBox = Contain2.CreateRecordWindow(this.FindForm());
                                myBox.Owner = this.FindForm();
                                // Chains to this same handler, so validated creations with recall
                                // keep opening new forms until one is closed without asking to be
                                // recalled.
                                myBox.ApresParentReactive += new EventHandler(myBox_ApresParentReactivecreation);

                                if (EventApresCreation != null)
                                    EventApresCreation(this, new EventRecord(Contain2));
                                if (iargs.BrowseContext != null)
                                    Contain2.SetBrowseContext(iargs.BrowseContext);
                                // Marks this form as a repeat creation before its data is loaded.
                                Contain2.SetAgainFlag(true);
                                Contain2.LoadData("", false, "");
                            }
                            catch (Exception ex)
                            {
                                ULog.AppLog.Error(new UEG_Exception(ex, 33554454));
                            }
                        }
                    }
                }
                else
                {
                    if (EventApresValidation != null)
                        EventApresValidation(this, new HandledEventArgs());

                    // Nothing was saved, but the list is still refreshed and EventApresValidation
                    // still raised.
                    RefreshList();
                }
            }
            catch (Exception ex)
            {
                ULog.AppLog.Error(ex);
            }
        }

        #endregion

        #region Boutons Modification
        [Description("Retourne ou définit le bouton de modification"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public IListBouton BModifier
        {
            get { return _BModifier; }
            set
            {
                _BModifier = value;
                if (_BModifier == null)
                    return;
                _BModifier.Click += (sender, e) =>
                {
                    try
                    {
                        // Requires at least one selected row; the record opened is always the last
                        // one in _NoSelects.
                        if (_BModifier != null && IsSelect)
                        {
                            try
                            {
                                // A nonzero c40 value on the last selected page row blocks the
                                // edit with a warning. Any failure while reading the page is
                                // swallowed, and the check is then skipped.
                                if (ReturnLastQuarantaine != 0)
                                {
                                    MessageBox.Show(this.FindForm(), LoadResources.LoadPack.Translate("Il n'est pas possible de modifier des données en quarantaine"), LoadResources.LoadPack.Translate("Demande impossible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                            catch
                            { }

                            // Each time a record is refused, it is removed and the click is
                            // replayed for the next one. Example: selection [5, 8] with 8 refused
                            // becomes [5], and 5 differs from 8, so modify reopens on 5. Selection
                            // [8] refused stays [8] because AnnuleSelectLast keeps a single item,
                            // which equals NoRef, so the list is refreshed and the loop ends.
                            if (EventCanModif != null)
                            {
                                EvCanModifEventArgs args = new EvCanModifEventArgs();
                                args.NoRef = ReturnLastSelect;
                                EventCanModif(this, args);
                                if (args.CanModify == false)
                                {
                                    AnnuleSelectLast();
                                    if (IsSelect && ReturnLastSelect != args.NoRef)
                                        _BModifier.PerformClick();
                                    else
                                        RefreshList();
                                    return;
                                }
                            }

                            // The event carries the record number about to be opened. Cancel or an
                            // unresolved form type stops here without opening a window.
                            BrowseEventDataArgs iargs = new BrowseEventDataArgs(false, ReturnLastSelect);
                            if (EventModification != null)
                                EventModification(sender, iargs);
                            if (!iargs.Cancel && _TypeFormSaisie != null)
                            {
                                try
                                {
                                    IBrowseRecordFormTemplate Contain = (IBrowseRecordFormTemplate)Activator.CreateInstance(_TypeFormSaisie);

                                    VForm myBox = Contain.CreateRecordWindow(this.FindForm());
                                    myBox.Owner = this.FindForm();
                                    myBox.ApresParentReactive += new EventHandler(myBox_ApresParentReactive);
                                    if (EventApresModification != null)
                                        EventApresModification(this, new EventRecord(Contain));
                                    if (iargs.BrowseContext != null)
                                        Contain.SetBrowseContext(iargs.BrowseContext);
                                    // With several rows selected, the form is flagged as part of a
                                    // series. myBox_ApresParentReactive then removes the finished
                                    // record and replays the click for the next last one.
                                    if (IsSelectMulti)
                                        Contain.SetAgainFlag(true);
                                    // Loads the last selected record for editing; false
                                    // distinguishes this from the clone path.
                                    Contain.LoadData(ReturnLastSelect, false, "");
                                }
                                catch (Exception ex)
                                {
                                    ULog.AppLog.Error(new UEG_Exception(ex, 33554455));
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    { ULog.AppLog.Error(ex); }
                };
            }
        }
        /// <summary>
        /// Runs when a modification window returns focus. If the form is done and a selection
        /// remains, the list is refreshed. Otherwise the finished record and its TagSelect ids are
        /// dropped and the click is replayed for the next record. Example: [3, 7, 9] opens 9; on
        /// return with recall, 9 is dropped and 7 opens, then 3.
        /// </summary>
        void myBox_ApresParentReactive(object sender, EventArgs e)
        {
            try
            {
                IBrowseRecordFormTemplate Contain = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
                if (!(Contain.GetIfWantToBeRecalled()) && IsSelect)
                {
                    if (Contain.GetIfRecordValidated())
                    {
                        if (EventApresValidation != null)
                            EventApresValidation(this, new HandledEventArgs());
                        // Validation and cancellation both refresh; only validation raises
                        // EventApresValidation first.
                        RefreshList();
                    }
                    else
                        RefreshList();

                    AnnounceNewSelection();
                }
                else
                {
                    // AnnuleSelectLast removes anything only when more than one id is selected, so
                    // a last remaining id stays selected and is reopened by the click below.
                    AnnuleSelectLast(Contain.TagSelect);
                    if (IsSelect)
                        _BModifier.PerformClick();
                    else
                    {
                        RefreshList();
                        AnnounceNewSelection();
                    }
                }
            }
            catch (Exception ex)
            { ULog.AppLog.Error(ex); }
        }
        #endregion

        #region Boutons Suppression
        [Description("Retoune ou définit le bouton de suppression"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public IListBouton BSupprimer
        {
            get { return _BSupprimer; }
            set
            {
                _BSupprimer = value;
                if (_BSupprimer == null)
                    return;
                _BSupprimer.Click += (sender, e) =>
                {
                    try
                    {
                        if (_BSupprimer != null && IsSelect)
                        {
                            // Listeners can veto the deletion before the user is asked.
                            CancelEventArgs iArgs = new CancelEventArgs();
                            if (EvAvantDemandeSuppression != null)
                                EvAvantDemandeSuppression(this, iArgs);
                            if (iArgs.Cancel)
                                return;

                            string Message = MessageSuppression(IsSelectMulti);
                            // The second button, No, is the default, so pressing Enter does not
                            // delete.
                            if (MessageBox.Show(this.FindForm(), Message, LoadResources.LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                // Each selected record number is paired with the c40 value of the
                                // page row at the same index. When the page returns fewer rows,
                                // GetItemsValeur gives null, and Convert.ToInt32(null) yields 0
                                // for that position.
                                object[] nosSelect = new object[_NoSelects.Count];
                                object[] quarantaines = new object[_NoSelects.Count];

                                // Read once before the loop because every call clicks page
                                // elements and parses the JSON again.
                                object[] items = GetItemsSelect();
                                for (int i = 0; i < _NoSelects.Count; i++)
                                {
                                    nosSelect[i] = _NoSelects[i].ToString();
                                    quarantaines[i] = Convert.ToInt32(GetItemsValeur(items, i, "c40"));
                                }

                                // Handlers receive both arrays and may cancel or provide a
                                // BrowseContext.
                                BrowseEventDataArgs e1 = new BrowseEventDataArgs(false, nosSelect, quarantaines);
                                if (EventSuppression != null)
                                    EventSuppression(sender, e1);
                                if (!e1.Cancel && _TypeFormSaisie != null)
                                {
                                    try
                                    {
                                        IBrowseRecordFormTemplate Contain = (IBrowseRecordFormTemplate)Activator.CreateInstance(_TypeFormSaisie);

                                        VForm myBox = Contain.CreateRecordWindow(this.FindForm());
                                        // CreateRecordWindow may return null here; the owner is
                                        // set only when a window exists.
                                        if (myBox != null)
                                            myBox.Owner = this.FindForm();
                                        if (EventApresSuppression != null)
                                            EventApresSuppression(this, new EventRecord(Contain));
                                        if (e1.BrowseContext != null)
                                            Contain.SetBrowseContext(e1.BrowseContext);
                                        // Deletion is delegated to the form, which receives
                                        // RefreshAfterDelete as its completion callback.
                                        Contain.DeleteRecord(nosSelect, quarantaines, RefreshAfterDelete);
                                    }
                                    catch (SystemException ex)
                                    {
                                        ULog.AppLog.Error(new UEG_Exception(ex, 33554456));
                                    }
                                }
                            }
                            else
                                this.Select();
                        }
                    }
                    catch (Exception ex)
                    { ULog.AppLog.Error(ex); }
                };
            }
        }

        /// <summary>
        /// Virtual so derived lists can change the confirmation wording; Multi selects the stronger
        /// warning used for several rows.
        /// </summary>
        protected virtual string MessageSuppression(bool Multi)
        {
            if (Multi)
                return LoadResources.LoadPack.Translate("[Attention multi-suppression demandée]\nVous allez supprimer des enregistrements. Souhaitez-vous continuer ?");
            return LoadResources.LoadPack.Translate("Vous allez supprimer un enregistrement. Souhaitez-vous continuer ?");
        }

        /// <summary>
        /// Callback for the entry form after deletion. The selection is cleared because the deleted
        /// numbers are gone. Because of that, ReloadAuto does not call AnnounceNewSelection.
        /// </summary>
        public virtual void RefreshAfterDelete(object Source, EventArgs args)
        {
            if (EventApresValidation != null)
                EventApresValidation(this, new HandledEventArgs());

            _NoSelects.Clear();
            ReloadAuto();
        }
        #endregion

        #region Boutons Clone
        [Description("Retoune ou définit le bouton de clonage"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public IListBouton BClone
        {
            get { return _BClone; }
            set
            {
                _BClone = value;
                if (_BClone == null)
                    return;
                _BClone.Click += (sender, e) =>
                {
                    try
                    {
                        // Follows the same quarantine check and EventCanModif retry loop as
                        // modification, but replays the clone button.
                        if (_BClone != null && IsSelect)
                        {
                            try
                            {
                                if (ReturnLastQuarantaine != 0)
                                {
                                    MessageBox.Show(this.FindForm(), LoadResources.LoadPack.Translate("Il n'est pas possible de modifier des données en quarantaine"), LoadResources.LoadPack.Translate("Demande impossible"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    return;
                                }
                            }
                            catch
                            { }
                            if (EventCanModif != null)
                            {
                                EvCanModifEventArgs args = new EvCanModifEventArgs();
                                args.NoRef = ReturnLastSelect;
                                EventCanModif(this, args);
                                if (args.CanModify == false)
                                {
                                    AnnuleSelectLast();
                                    if (IsSelect && ReturnLastSelect != args.NoRef)
                                        _BClone.PerformClick();
                                    else
                                        RefreshList();
                                    return;
                                }
                            }
                            BrowseEventDataArgs e1 = new BrowseEventDataArgs(false, ReturnLastSelect);
                            if (EventClone != null)
                                EventClone(sender, e1);
                            if (!e1.Cancel && _TypeFormSaisie != null)
                            {
                                try
                                {
                                    IBrowseRecordFormTemplate Contain = (IBrowseRecordFormTemplate)Activator.CreateInstance(_TypeFormSaisie);

                                    VForm myBox = Contain.CreateRecordWindow(this.FindForm());
                                    myBox.Owner = this.FindForm();
                                    myBox.ApresParentReactive += new EventHandler(myBox_ApresParentReactiveClone);

                                    if (EventApresClone != null)
                                        EventApresClone(this, new EventRecord(Contain));
                                    if (e1.BrowseContext != null)
                                        Contain.SetBrowseContext(e1.BrowseContext);
                                    if (IsSelectMulti)
                                        Contain.SetAgainFlag(true);
                                    // Passing true with the last selected reference asks the form
                                    // to load that record as a copy.
                                    Contain.LoadData(ReturnLastSelect, true, "");
                                }
                                catch (Exception ex)
                                {
                                    ULog.AppLog.Error(new UEG_Exception(ex, 33554455));
                                }

                            }

                        }
                    }
                    catch (Exception ex)
                    { ULog.AppLog.Error(ex); }
                };
            }
        }
        /// <summary>
        /// Runs when a clone window returns focus. A validated clone filters the list to the new
        /// record's reference. A form asking to be recalled drops the finished id and replays the
        /// clone click while a selection remains.
        /// </summary>
        void myBox_ApresParentReactiveClone(object sender, EventArgs e)
        {
            try
            {
                IBrowseRecordFormTemplate Contain = ((IBrowseRecordFormTemplateContainer)sender).GetContain();
                if (!(Contain.GetIfWantToBeRecalled()) && IsSelect)
                {
                    if (Contain.GetIfRecordValidated())
                    {
                        if (EventApresValidation != null)
                            EventApresValidation(this, new HandledEventArgs());

                        // Shows only the newly created copy, plus any tag ids, so it is
                        // immediately visible and selected.
                        FiltrePrincipal(Convert.ToInt64(Contain.GetActiveReference()), Contain.TagSelect);
                    }
                    else
                        RefreshList();

                    AnnounceNewSelection();
                }
                else
                {
                    AnnuleSelectLast(Contain.TagSelect);
                    if (IsSelect)
                        _BClone.PerformClick();
                    else
                    {
                        RefreshList();
                        // When no selection remains, the list is filtered to the form's active
                        // reference after the refresh and that record becomes the selection.
                        FiltrePrincipal(Convert.ToInt64(Contain.GetActiveReference()), Contain.TagSelect);

                        AnnounceNewSelection();
                    }
                }
            }
            catch (Exception ex)
            { ULog.AppLog.Error(ex); }
        }

        #endregion

        #region TypeForm

        /// <summary>
        /// Keeps the name as given; the resolved Type is stored in _TypeFormSaisie.
        /// </summary>
        private string _STypeFormSaisie = "";
        [Description("Retourne ou définit le type de la fenêtre de création/modification des éléments du browse"), Category("ListeAvecBouton.Bouton"), Browsable(true)]
        public string TypeFormSaisie
        {
            get { return _STypeFormSaisie; }
            // Type.GetType returns null for a name it cannot resolve. The button handlers then
            // raise their events but open no window.
            set { _STypeFormSaisie = value; _TypeFormSaisie = Type.GetType(value); }
        }
        #endregion

        #region Rights
        /// <summary>
        /// Starts as true, so all actions are allowed until a Rights value other than
        /// CST_UNDETERMINED is assigned.
        /// </summary>
        private bool _AutorisationDeModification = true;

        [Description("Retourne ou définit le droit de modification du browse"), Category("ListeAvecBouton.Bouton"), Browsable(true), DefaultValue(CSTRights.CST_UNDETERMINED)]
        public IOLicence.CSTRights Rights
        {
            get { return _Rights; }
            set
            {
                // Assigning rights recomputes the buttons at once.
                _Rights = value;
                GestionBouton();
            }
        }
        #endregion

        /// <summary>
        /// Ordered record numbers of the selected rows; the last element is the current record used
        /// by ReturnLastSelect. The title handler, SetSelection(List) and ClearSelection replace
        /// the instance, so a list obtained earlier from NoSelects can stop following the
        /// selection.
        /// </summary>
        List<long> _NoSelects = new List<long>();
        protected Type _TypeFormSaisie = null;

        public FilterComponent FilterComponent
        {
            get { return _FilterComponent; }
        }

        /// <summary>
        /// Remains null in design mode, where the constructor does not create it.
        /// </summary>
        internal FilterComponent _FilterComponent;

        public UFichePhoto()
        {
            InitializeComponent();

            if (!Parametre.Params.DesignMode)
            {
                // The component does not restrict quarantined rows, and the built-in filter
                // categories are added.
                _FilterComponent = new FrontEndFilterComponent();
                _FilterComponent.RestrictQuarantines = false;
                _FilterComponent.AddBuiltinCategories();
            }

            // The page signals actions by rewriting its title. Each branch below decodes one
            // command and GestionBouton runs after every title, known or not.
            this.DocumentTitleChanged += (sender, e) =>
            {
                // Processing is deferred with BeginInvoke so it runs after the title-change
                // notification has returned.
                this.BeginInvoke((ThreadStart)delegate ()
                {
                    if (!_Init)
                        return;

                    string Url = this.DocumentTitle;
                    if (Url == "") return;
                    // Clearing the title lets the page send the same command twice in a row and
                    // still raise a change.
                    this.Document.Title = "";
                    if (Url != "" && Url.LastIndexOf("onSelected") >= 0)
                    {
                        GeckoElement Texte = this.Document.GetElementById("idselect");
                        List<long> _nosselect = new List<long>();
                        // Takes the text after the first '=' up to the next '=' or '&' in element
                        // idselect. Example: ids=12%2C15&x gives 12%2C15, decoded to "12,15",
                        // giving the selection [12, 15]. An empty value clears the selection.
                        string nosselect = ((GeckoHtmlElement)Texte).InnerHtml.Split(new char[] { '=', '&' })[1];
                        if (nosselect != "")
                        {
                            string[] lst = HttpUtility.UrlDecode(nosselect).Split(new char[] { ',' });
                            foreach (string no in lst)
                            {
                                _nosselect.Add(Convert.ToInt64(no.Trim()));
                            }
                        }
                        // The whole selection is replaced by what the page reports, then buttons
                        // and listeners are notified.
                        _NoSelects = _nosselect;
                        AnnounceNewSelection();
                    }
                    else if (Url != "" && Url.LastIndexOf("onVue") >= 0)
                    {
                        // The value after the first '=' is the view index. Only a change is saved
                        // under this list's Guid and triggers a refresh. Example: onVue=2 while
                        // IndiceVue is 2 does nothing.
                        int indice = Convert.ToInt32(HttpUtility.UrlDecode(Url.Split(new char[] { '=' })[1]));
                        if (ComAPIBrowser.IndiceVue != indice)
                        {
                            ComAPIBrowser.IndiceVue = indice;
                            Parametre.CurrentUser.ConfortParams.SetParam(this.ComAPIBrowser.Guid, "IndiceVue", ComAPIBrowser.IndiceVue);

                            RefreshList();
                        }
                    }
                    else if (Url.LastIndexOf("onFiltreClear") >= 0)
                    {
                        ClearFiltre();
                    }
                    else if (Url != "" && Url.LastIndexOf("onFiltre") >= 0)
                    {
                        Appeltri();
                    }
                    else if (Url.LastIndexOf("onRefresh") >= 0)
                    {
                        RefreshList();
                    }
                    else if (Url.LastIndexOf("onTaillePhoto") >= 0)
                    {
                        // A size of 0 hides photos and leaves PhotoSize unchanged. Any other value
                        // turns photos on and is cast to RepCommon.PhotoSize. Both values are
                        // saved before the refresh.
                        int taille = Convert.ToInt32(HttpUtility.UrlDecode(Url.Split(new char[] { '=' })[1]));
                        if (taille == 0)
                            ComAPIBrowser.AffichePhoto = false;
                        else
                        {
                            ComAPIBrowser.AffichePhoto = true;
                            ComAPIBrowser.PhotoSize = (RepCommon.PhotoSize)taille;
                        }

                        Parametre.CurrentUser.ConfortParams.SetParam(ComAPIBrowser.Guid, "AffichePhoto", ComAPIBrowser.AffichePhoto);
                        Parametre.CurrentUser.ConfortParams.SetParam(ComAPIBrowser.Guid, "PhotoSize", (int)ComAPIBrowser.PhotoSize);

                        RefreshList();
                    }
                    else if (Url.LastIndexOf("onerreur") >= 0)
                    {
                        string[] lst = Url.Split(new char[] { '=', '&' });
                        // Displays the URL-decoded text after the first '=' as an error message.
                        MessageBox.Show(this.FindForm(), HttpUtility.UrlDecode(lst[1]), "Erreur");
                    }
                    else if (Url.LastIndexOf("onPage") >= 0)
                    {
                        string[] lst = Url.Split(new char[] { '=', '&' });
                        // Stores the page number in ComAPIBrowser without refreshing, so the next
                        // generated URL carries it.
                        this.ComAPIBrowser.Page = Convert.ToInt32(lst[1]);
                    }
                    else if (Url.LastIndexOf("onDblClick") >= 0)
                    {
                        DoubleClique();
                    }

                    else if (Url.LastIndexOf("onURLWeb") >= 0)
                    {
                        // Starts the URI built from the current browse state through the shell's
                        // default handler.
                        System.Diagnostics.Process.Start(AppelApi.UriBrowse(this.ComAPIBrowser));
                    }
                    else if (Url.LastIndexOf("onfiche1") >= 0)
                    {
                        // Gives the most recent open fiche the last selected record, when a
                        // selection exists and at least one fiche is open.
                        Fiches.ControlList();
                        if (IsSelect && Fiches.FicheEncours.Count > 0)
                            Fiches.FicheEncours[Fiches.FicheEncours.Count - 1].SelectModele(ReturnLastSelect.ToString());
                    }
                    else if (Url.LastIndexOf("onnewfiche1") >= 0)
                    {
                        if (IsSelect)
                        {
                            // Plugins and forms below are resolved by assembly-qualified type name
                            // and receive the last selected record number as a string; each needs
                            // a selection.
                            PluginManager.DefaultManager
                                  .GetPluginEntry(Type.GetType("FicheStock.FSMere, FicheStock"))
                                  .Launch(ReturnLastSelect.ToString());
                        }
                    }
                    else if (Url.LastIndexOf("onnewfiche2") >= 0)
                    {
                        if (IsSelect)
                        {
                            PluginManager.DefaultManager
                                  .GetPluginEntry(Type.GetType("FicheStock.FichePhoto, FicheStock"))
                                  .Launch(ReturnLastSelect.ToString());
                        }
                    }
                    else if (Url.LastIndexOf("ongencods") >= 0)
                    {
                        if (IsSelect)
                        {
                            IFormLier nForm = Activator.CreateInstance(Type.GetType("AvSaisie.Gencod.Gencods, AvSaisie")) as IFormLier;
                            nForm.SelectModele(ReturnLastSelect.ToString());
                            ((AvForm.VForm)nForm).ShowOwned(this.FindForm());
                        }
                    }
                    else if (Url.LastIndexOf("onalerte") >= 0)
                    {
                        if (IsSelect)
                        {
                            PluginManager.DefaultManager
                                  .GetPluginEntry(Type.GetType("StockIdeal.SaisieManuelle, StockIdeal"))
                                  .Launch(ReturnLastSelect.ToString());
                        }
                    }
                    else if (Url.LastIndexOf("onselectall") >= 0)
                    {
                        // Same as Ctrl+A: selects every row matching the current SQL filter.
                        SelectAll();
                    }

                    // Runs after every title, so button states always reflect the selection the
                    // page just reported.
                    GestionBouton();
                });
            };

            this.NavigationError += (sender, e) =>
            {
            };
            this.Navigating += (sender, e) =>
            {
                if (!_Init) return;
            };

            this.Navigated += (sender, e) =>
            {
                // After every completed navigation, the delete label, the buttons and
                // SelectedIndexChanged are refreshed for the current selection.
                if (!_Init) return;
                AnnounceNewSelection();
            };
        }

        /// <summary>
        /// Virtual hook for a double-click in the page. It goes through PerformClick, so the
        /// quarantine and EventCanModif checks still apply.
        /// </summary>
        protected virtual void DoubleClique()
        {
            if (_BModifier != null && _AutorisationDeModification)
                _BModifier.PerformClick();
        }

        public List<long> NoSelects
        {
            get { return _NoSelects; }
        }

        /// <summary>
        /// True with at least one selected id; a null list counts as no selection.
        /// </summary>
        public bool IsSelect
        {
            get
            {
                if (_NoSelects != null && _NoSelects.Count > 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// True only when two or more ids are selected; modify and clone then flag their forms with
        /// SetAgainFlag.
        /// </summary>
        public bool IsSelectMulti
        {
            get
            {
                if (_NoSelects != null && _NoSelects.Count > 1)
                    return true;
                return false;
            }
        }

        public override void UpdateIU(UserConfort UserConfort)
        {
            base.UpdateIU(UserConfort);
        }

        /// <summary>
        /// Relabels delete to Restaurer when the last page row has a nonzero c40 value, then
        /// recomputes the buttons and raises SelectedIndexChanged in that order.
        /// </summary>
        public void AnnounceNewSelection()
        {
            if (_BSupprimer != null)
            {
                if (!IsSelect || ReturnLastQuarantaine == 0)
                    _BSupprimer.Text = LoadResources.LoadPack.Translate("&Supprimer");
                else
                    _BSupprimer.Text = LoadResources.LoadPack.Translate("&Restaurer");
            }
            GestionBouton();
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The last id in _NoSelects, or 0 when nothing is selected.
        /// </summary>
        public long ReturnLastSelect
        {
            get
            {
                if (_NoSelects != null && _NoSelects.Count > 0)
                    return _NoSelects[_NoSelects.Count - 1];

                return 0;
            }
        }
        /// <summary>
        /// Reads the checked rows from the page, which clicks page elements, and returns c40 of the
        /// last one. It returns 0 when there are no rows or the key is missing, since
        /// Convert.ToInt32(null) is 0.
        /// </summary>
        public long ReturnLastQuarantaine
        {
            get
            {
                object[] items = GetItemsSelect();
                if (items != null && items.Length > 0)
                    return Convert.ToInt32(GetItemsValeur(items, items.Length - 1, "c40"));

                return 0;
            }
        }
        /// <summary>
        /// Same as ReturnLastQuarantaine for any column name. The value goes through
        /// Convert.ToInt32, so a number outside the int range throws OverflowException.
        /// </summary>
        public long ReturnLastValeur(string Name)
        {
            object[] items = GetItemsSelect();
            if (items != null && items.Length > 0)
                return Convert.ToInt32(GetItemsValeur(items, items.Length - 1, Name));
            return 0;
        }

        /// <summary>
        /// Each item must be a Dictionary&lt;string, object&gt; decoded from the page JSON. The
        /// method returns null when the index is past the end or the column is absent.
        /// </summary>
        private object GetItemsValeur(object[] items, int index, string valeur)
        {
            if (items.Length > index)
            {
                Dictionary<string, object> ligne = (Dictionary<string, object>)items[index];
                if (ligne.ContainsKey(valeur))
                    return ligne[valeur];
            }
            return null;
        }

        /// <summary>
        /// Removes the current last id, then the first occurrence of each tag id. Nothing is
        /// removed when one or no id is selected, so this never empties the selection. Example: [4,
        /// 6, 9] with tags [4] becomes [6].
        /// </summary>
        public void AnnuleSelectLast(List<long> TagList = null)
        {
            if (_NoSelects.Count > 1)
            {
                _NoSelects.RemoveAt(_NoSelects.Count - 1);
                if (TagList != null)
                {
                    foreach (long LastItem in TagList)
                    {
                        int idx = _NoSelects.IndexOf(LastItem);
                        if (idx >= 0)
                            _NoSelects.RemoveAt(idx);
                    }
                }
            }
        }

        /// <summary>
        /// The array and single-id overloads clear and refill the existing list. The List overload
        /// stores the caller's list itself, so later changes on either side are shared.
        /// </summary>
        public void SetSelection(long NoSelection)
        {
            if (_NoSelects == null)
                _NoSelects = new List<long>();

            _NoSelects.Clear();
            _NoSelects.Add(NoSelection);
        }

        public void SetSelection(long[] NoSelection)
        {
            if (_NoSelects == null)
                _NoSelects = new List<long>();
            _NoSelects.Clear();
            _NoSelects.AddRange(NoSelection);
        }

        public void SetSelection(List<long> NoSelection)
        {
            _NoSelects = NoSelection;
        }

        public void ClearSelection()
        {
            _NoSelects = new List<long>();
        }

        /// <summary>
        /// The page is rebuilt for the new size, since ComAPIBrowser.Height and Width are sent in
        /// the URL.
        /// </summary>
        private void UFichePhoto_Resize(object sender, EventArgs e)
        {
            if (!_Init) return;
            RefreshList();
        }

        /// <summary>
        /// Resetting _OldFilters makes the next OnSelectedFilter treat its filter as new, even if
        /// it matches this one.
        /// </summary>
        public void SetFilters(string XMLFilter)
        {
            _FilterComponent.ResetFilter();
            _FilterComponent.XMLFilter = XMLFilter;
            _OldFilters = "";
            RefreshList();
        }

        public void FiltrePrincipal(long NoSelection, List<long> TagSelect = null)
        {
            FiltrePrincipal(new long[] { NoSelection }, TagSelect);
        }

        /// <summary>
        /// Excludes every value of category CatID and includes only the given ids and tags. The
        /// list is then refreshed with the given ids selected. Example: ids {42} and tags {7} show
        /// records 42 and 7, with 42 selected.
        /// </summary>
        public void FiltrePrincipal(long[] NoSelection = null, List<long> TagSelect = null)
        {
            var f = FilterComponent;
            if (f != null)
            {
                f.ResetFilter();
                f.ExcludeAll(CatID);
                foreach (long LastItem in NoSelection)
                    f.Include(CatID, LastItem.ToString());
                if (TagSelect != null)
                {
                    foreach (long LastItem in TagSelect)
                        f.Include(CatID, LastItem.ToString());
                }
                _OldFilters = "";
                RefreshList(NoSelection);
            }
            else
                RefreshList(NoSelection);
        }

        public void RefreshList(long NoSelection)
        {
            RefreshList(new long[] { NoSelection });
        }

        /// <summary>
        /// Rafraichir la liste
        /// </summary>
        /// <param name="NoSelection">A sélectionner"</param>
        public void RefreshList(long[] NoSelection = null)
        {
            if (_FilterComponent.FilteredSQLQuery != "")
            {
                _RefreshList(NoSelection);
            }
            else
            {
                string[] query = new string[] { };

                SGBDM.Action(this.FindForm(),
                    delegate (ContexteFrontEnd c)
                    {
                        query = AppelApi.InfoBrowse(c, this.ComAPIBrowser);
                    },
                    delegate (Traitment traitment)
                    {
                        _FilterComponent.ActiveHaving = false;
                        _FilterComponent.FilterQuery("FROM " + query[0]);
                        this.CatID = query[1];
                        _RefreshList(NoSelection);
                    }
                );
            }
        }

        /// <summary>
        /// Builds the navigation for the current state. The SQL filter is saved into ComAPIBrowser
        /// first, then profile, size, selection and filter flag are set, buttons are recomputed,
        /// and the page is loaded.
        /// </summary>
        private void _RefreshList(long[] NoSelection = null)
        {
            SauveBrowse();

            ComAPIBrowser.NoProfil = Convert.ToInt64(SGBDM.Replicateur.CurrentUser.No_Profil);
            // True for the two token kinds T_PROPRIETAIRE and T_CAISSE, false for any other
            // profile token.
            ComAPIBrowser.IsCaisse = SGBDM.Replicateur.CurrentUser.ProfilToken == IOLicence.TokenKind.T_PROPRIETAIRE || SGBDM.Replicateur.CurrentUser.ProfilToken == IOLicence.TokenKind.T_CAISSE;

            ComAPIBrowser.Height = this.Height;
            ComAPIBrowser.Width = this.Width;

            // A requested selection replaces the current one before it is sent to the page.
            if (NoSelection != null)
                SetSelection(NoSelection);

            if (NoSelects != null)
                ComAPIBrowser.NoSelection = NoSelects.ToArray();
            else
                ComAPIBrowser.NoSelection = null;

            ComAPIBrowser.IsFiltre = FilterComponent.XMLFilter != "";

            GestionBouton();
            this.Focus();

            string uriattach;
            // UriConnect returns the page URL and, through uriattach, a second value that Navigate
            // sends with it.
            string urlBrowse = AppelApi.UriConnect(ComAPIBrowser, out uriattach);
            this.Navigate(urlBrowse, uriattach);
        }

        /// <summary>
        /// Clears the filter in memory and the one saved under the Guid, refreshes, then raises
        /// FilterChange with the emptied component.
        /// </summary>
        internal void ClearFiltre()
        {
            _FilterComponent.ResetFilter();
            _FilterComponent.No_OwnedFilter = "";
            _FilterComponent.Name_OwnedFilter = LoadResources.LoadPack.Translate("Aucun filtre");
            ComAPIBrowser.SQLWhere = "normal";
            _OldFilters = "";
            Parametre.CurrentUser.ConfortParams.SetParam(ComAPIBrowser.Guid, "XMLFilter", "");
            this.Focus();
            RefreshList();
            if (FilterChange != null)
                FilterChange(this, _FilterComponent);
        }

        /// <summary>
        /// Clicks the page's idrefresh element and, when a selection exists, announces it again.
        /// </summary>
        private void Reload()
        {
            GeckoElement input = this.Document.GetElementById("idrefresh");
            ((GeckoHtmlElement)input).Click();

            if (IsSelect)
                AnnounceNewSelection();
        }

        /// <summary>
        /// Same as Reload but with idrefreshauto; after a deletion the selection is empty, so no
        /// announcement follows.
        /// </summary>
        private void ReloadAuto()
        {
            GeckoElement input = this.Document.GetElementById("idrefreshauto");
            ((GeckoHtmlElement)input).Click();

            if (IsSelect)
                AnnounceNewSelection();
        }

        /// <summary>
        /// Returns the checked rows as the page reports them, not from _NoSelects. The text after
        /// the first '=' in iditems is URL-decoded and parsed as a JSON array. A missing element or
        /// a missing '=' gives an empty array.
        /// </summary>
        private object[] GetItemsSelect()
        {
            // Pour forcer la maj des cochages
            GeckoElement input2 = this.Document.GetElementById("iditemsaction");
            if (input2 != null)
                ((GeckoHtmlElement)input2).Click();

            GeckoElement input = this.Document.GetElementById("iditems");
            if (input == null)
                return new object[] { };
            string[] items = ((GeckoHtmlElement)input).InnerHtml.Split(new char[] { '=', '&' });
            if (items.Length > 1)
                return (object[])(SerializableJSON.LoadJSON(HttpUtility.UrlDecode(items[1])));
            return new object[] { };
        }

        /// <summary>
        /// Example query: with query[2] "id", query[0] "t" and SQLWhere "x=1", the text is SELECT
        /// id FROM t WHERE x=1. An empty SQLWhere omits WHERE. The selection is set even before
        /// Load completes, but the page is refreshed only after.
        /// </summary>
        internal void SelectAll()
        {
            List<long> nosselect = null;

            SGBDM.Action(this.FindForm(),
                delegate (ContexteFrontEnd c)
                {
                    string[] query = AppelApi.InfoBrowse(c, this.ComAPIBrowser);
                    nosselect = c.SqlQueryListInt64(string.Format("SELECT {0} FROM {1}{2}", query[2], query[0],
                        (this.ComAPIBrowser.SQLWhere != "" ? " WHERE " + this.ComAPIBrowser.SQLWhere : "")));
                },
                delegate (Traitment traitment)
                {
                    SetSelection(nosselect);
                    if (!_Init)
                        return;
                    RefreshList();
                }
            );
        }

        /// <summary>
        /// Opens the filter and parameter panel in the host form's integrated toolbox and raises
        /// EvOpenMenu with the created control. If the host is not a VForm, nothing happens.
        /// </summary>
        internal void Appeltri()
        {
            AvForm.VForm MyVForm = this.FindForm() as AvForm.VForm;
            if (MyVForm != null)
            {
                MyVForm.OpenIntegratedToolbox(LoadResources.LoadPack.Translate(""),
                    delegate (Control oldControl) { return this.CreateUserParametre(); },
                    delegate (Control ctrl)
                    {
                        if (EvOpenMenu != null)
                            EvOpenMenu(ctrl, EventArgs.Empty);
                    }
                );
            }
        }

        /// <summary>
        /// Acts only once the filter has a query. It copies the SQL filter into
        /// ComAPIBrowser.SQLWhere and saves the XML filter under the Guid, so the next URL and the
        /// next session use it.
        /// </summary>
        internal void SauveBrowse()
        {
            if (_FilterComponent.FilteredSQLQuery != "")
            {
                string SQL = _FilterComponent.SQLFilter;
                if (SQL != "")
                    ComAPIBrowser.SQLWhere = SQL;
                else
                    ComAPIBrowser.SQLWhere = "";
                ComAPIBrowser.XMLFilter = _FilterComponent.XMLFilter;
                Parametre.CurrentUser.ConfortParams.SetParam(ComAPIBrowser.Guid, "XMLFilter", _FilterComponent.XMLFilter);
            }
        }

        /// <summary>
        /// The panel edits this list's own FilterComponent; choosing a filter there runs
        /// OnSelectedFilter.
        /// </summary>
        protected UserParametreWeb CreateUserParametre()
        {
            UserParametres.UserParametreBrowseWeb nParametre = new global::Browse.UserParametres.UserParametreBrowseWeb(this);

            nParametre.FilterComponent = _FilterComponent;
            nParametre.ComposantVisible = true;
            nParametre.ComposantEnabled = true;
            nParametre.SelectedFilter += (sender, e) =>
            {
                OnSelectedFilter();
            };
            nParametre.RefreshMenu(this);
            return nParametre;
        }

        /// <summary>
        /// XML of the last filter applied. Example: choosing the same filter twice refreshes the
        /// first time and only refocuses the second.
        /// </summary>
        private string _OldFilters = "";
        private void OnSelectedFilter()
        {
            string AktFilter = _FilterComponent.XMLFilter;
            if (_OldFilters != AktFilter && !Parametre.Params.DesignMode)
            {
                _OldFilters = AktFilter;
                this.Focus();
                RefreshList();
                if (FilterChange != null)
                    FilterChange(this, _FilterComponent);
            }
            else
                this.Focus();
        }

        /// <summary>
        /// Order matters: the Guid is set before InfoBrowse because the query and every saved
        /// parameter are keyed by it. A stored filter that fails to apply is ignored. Defaults are
        /// photos shown, size 1 and view 0. _Init becomes true only after the first RefreshList is
        /// issued.
        /// </summary>
        private void UFichePhoto_Load(object sender, EventArgs e)
        {
            if (!Parametre.Params.DesignMode)
            {
                ComAPIBrowser.Guid = GUID;
                string[] query = new string[] { };

                SGBDM.Action(this.FindForm(),
                    delegate (ContexteFrontEnd c)
                    {
                        query = AppelApi.InfoBrowse(c, this.ComAPIBrowser);
                    },
                    delegate (Traitment traitment)
                    {
                        _FilterComponent.ActiveHaving = false;
                        _FilterComponent.FilterQuery("FROM " + query[0]);
                        this.CatID = query[1];

                        // On recupere les valeurs configurées
                        string XMLFilter = (string)Parametre.CurrentUser.ConfortParams.GetParam(ComAPIBrowser.Guid, "XMLFilter", "");
                        _OldFilters = "";
                        try
                        {
                            _FilterComponent.XMLFilter = XMLFilter;
                        }
                        catch { }

                        ComAPIBrowser.AffichePhoto = (bool)Parametre.CurrentUser.ConfortParams.GetParam(ComAPIBrowser.Guid, "AffichePhoto", true);
                        ComAPIBrowser.PhotoSize = (RepCommon.PhotoSize)Parametre.CurrentUser.ConfortParams.GetParam(ComAPIBrowser.Guid, "PhotoSize", 1);
                        ComAPIBrowser.IndiceVue = (int)Parametre.CurrentUser.ConfortParams.GetParam(ComAPIBrowser.Guid, "IndiceVue", 0);

                        RefreshList();

                        _Init = true;
                    }
                );
            }
        }

        /// <summary>
        /// Defaults allow modification; only a handler setting CanModify to false refuses the
        /// record in NoRef.
        /// </summary>
        public class EvCanModifEventArgs
        {
            public long NoRef = 0;
            public bool CanModify = true;
        }

        /// <summary>
        /// Maps browse columns to sort descriptors with a 1-based PosIndex and no image. Hidden
        /// columns get Visible false and width 0; visible ones get width 10.
        /// </summary>
        internal System.Collections.Generic.List<Listes.BListView.myReverserClass.ColonneTri> ColonneActuel(RepGestionBase.ContexteMetier ContexteMetier)
        {
            int i = 1;
            var tries = new System.Collections.Generic.List<Listes.BListView.myReverserClass.ColonneTri>();
            System.Collections.Generic.List<RepDaemon.WebService2.ConnecteurWebFrom.ParamsBrowse.Colonne> ToSave = null;
            foreach (RepDaemon.WebService2.ConnecteurWebFrom.ParamsBrowse.Colonne iColumn in ToSave)
            {
                Listes.BListView.myReverserClass.ColonneTri ColonneTri = new Listes.BListView.myReverserClass.ColonneTri();
                ColonneTri.Nom = iColumn.title;
                ColonneTri.AutoTrie = iColumn.sortable;
                ColonneTri.PosIndex = i++;
                ColonneTri.ImageIndex = -1;
                ColonneTri.SauvWidth = 0;
                ColonneTri.NonVisible = false;
                ColonneTri.Visible = !iColumn.hidden;
                if (ColonneTri.Visible)
                    ColonneTri.SauvWidth = 10;
                tries.Add(ColonneTri);
            }
            return tries;
        }


        /// <summary>
        /// Ctrl+A selects all, Ctrl+F5 clears the filter, and Ctrl+Shift+F4 opens the filter
        /// window. Returning true keeps these keys from reaching the embedded page.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {

                case Keys.A | Keys.Control:
                    SelectAll();
                    return true;
                case Keys.F5 | Keys.Control:
                    ClearFiltre();
                    return true;
                case Keys.F4 | Keys.Shift | Keys.Control:
                    // The window edits this list's FilterComponent directly. On OK,
                    // OnSelectedFilter compares its XML with _OldFilters and refreshes only when
                    // it changed.
                    FiltersWindow Filters = new FiltersWindow(this._FilterComponent);
                    Filters.ApresParentReactive += (sender2, e2) =>
                    {
                        if (Filters.DialogResult == DialogResult.OK)
                        {
                            string AktFilter = Filters._ExtractComponent.XMLFilter;
                            OnSelectedFilter();
                        }
                        if (this != null)
                        {
                            this.Focus();
                            this.FindForm().Activate();
                        }
                    };
                    // The window is owned by the owner of the hosting form, and focus comes back
                    // to this list when it closes.
                    Filters.ShowOwned(this.FindForm().Owner);
                    return true;

                default:
                    return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on explicit disposal, before the base browser
            // releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UFichePhoto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "UFichePhoto";
            this.Size = new System.Drawing.Size(993, 479);

            this.Load += new System.EventHandler(this.UFichePhoto_Load);

            this.Resize += new System.EventHandler(this.UFichePhoto_Resize);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

    }
}
