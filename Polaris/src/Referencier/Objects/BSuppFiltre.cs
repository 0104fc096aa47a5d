/*
 * Shows a list of InfoFiltreSupp entries, one Filtre per row, and deletes them in place. On a
 * delete request the browse names SuppFiltre by type string and hands itself over as context.
 * SuppFiltre casts that context back and removes entries straight from the browse's Liste.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Listes;
using LoadResources;

using Referencier;
using ralrifen_Referencier.Common;

namespace Referencier.Objects
{
    public class BSuppFiltre: BrowseMem<InfoFiltreSupp>
    {
        private System.ComponentModel.IContainer components;

        public BSuppFiltre()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            AppelLigneParLigne += new TAppelLigneParLigne(_AppelLigneParLigne);
            EventSuppression += new EventData(BSuppFiltre_EventSuppression);
        }

        void BSuppFiltre_EventSuppression(object sender, BrowseEventDataArgs e)
        {
            // Type name and assembly in one string; it must match SuppFiltre's full name and
            // assembly.
            TypeFormSaisie = "Referencier.Objects.SuppFiltre, Referencier";
            e.BrowseContext = this;
        }

        void _AppelLigneParLigne(List<InfoFiltreSupp> Liste, InfoFiltreSupp DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].Donnee = DonneeDansListe.Filtre;
            // Slot 1 keeps the entry itself next to its displayed Filtre.
            Ligne.data[1].Donnee = DonneeDansListe;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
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
        }
        #endregion
    }

    public class SuppFiltre : BrowseDeleteFormTemplate
    {
        private BSuppFiltre _BSuppFiltre;

        public override void SetBrowseContext(object Data)
        {
            _BSuppFiltre = (BSuppFiltre)Data;
        }

        /// <summary>
        /// Each reference must be an InfoFiltreSupp, otherwise the cast throws; entries not found
        /// are skipped. An emptied list gets one blank InfoFiltreSupp back, so it never ends with
        /// zero rows. WhenFinishCall, if set, is then called with the browse as sender.
        /// </summary>
        public override void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {
            foreach (object r in reference)
            {
                if (_BSuppFiltre.Liste.IndexOf((InfoFiltreSupp)r) >= 0)
                    _BSuppFiltre.Liste.Remove((InfoFiltreSupp)r);
            }
            if (_BSuppFiltre.Liste.Count == 0)
                _BSuppFiltre.Liste.Add(new InfoFiltreSupp());

            if (WhenFinishCall != null)
            {
                WhenFinishCall(_BSuppFiltre, EventArgs.Empty);
            }
        }
    }
}
