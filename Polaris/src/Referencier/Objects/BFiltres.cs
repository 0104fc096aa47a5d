/*
 * Shows a list of InfoFiltre entries held in memory and deletes from it in place. Rows are filled
 * one entry at a time by _AppelLigneParLigne. On a delete request the browse names SuppBFiltres by
 * type string and passes itself as context. SuppBFiltres then casts that context back and edits
 * the same Liste directly, so both classes share one list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using LoadResources;
using Listes;
using TemplateObjet;
using Parametre;

using Referencier;
using ralrifen_Referencier.Common;

namespace Referencier.Objects
{
    public class BFiltres: BrowseMem<InfoFiltre>
    {
        private System.ComponentModel.IContainer components;

        public BFiltres()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            AppelLigneParLigne += new TAppelLigneParLigne(_AppelLigneParLigne);
            EventSuppression += new EventData(BFiltres_EventSuppression);
        }

        void BFiltres_EventSuppression(object sender, BrowseEventDataArgs e)
        {
            // The string is type name then assembly, so the delete form is found by name; renaming
            // SuppBFiltres or its namespace means changing this text too.
            TypeFormSaisie = "Referencier.Objects.SuppBFiltres, Referencier";
            e.BrowseContext = this;
        }

        void _AppelLigneParLigne(List<InfoFiltre> Liste, InfoFiltre DonneeDansListe, BListViewItem Ligne)
        {
            Ligne.data[0].Donnee = DonneeDansListe.ChampBrut;
            Ligne.data[1].Donnee = DonneeDansListe.ChampFiltrer;
            // Slot 2 keeps the InfoFiltre object itself rather than a displayed value.
            Ligne.data[2].Donnee = DonneeDansListe;
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components=new System.ComponentModel.Container();
        }
        #endregion
    }

    public class SuppBFiltres : BrowseDeleteFormTemplate
    {
        private BFiltres _BFiltres;

        public override void SetBrowseContext(object Data)
        {
            // Data must be the BFiltres handed over as BrowseContext; any other type throws here,
            // and DeleteRecord relies on the stored reference.
            _BFiltres = (BFiltres)Data;
        }

        /// <summary>
        /// Each element of reference must be an InfoFiltre or the cast throws; elements not in
        /// Liste are skipped. An emptied list gets one blank InfoFiltre back, so deleting both of
        /// two entries leaves one row. WhenFinishCall, when given, then receives the browse as
        /// sender.
        /// </summary>
        public override void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {
            foreach (object r in reference)
            {
                if (_BFiltres.Liste.IndexOf((InfoFiltre)r) >= 0)
                    _BFiltres.Liste.Remove((InfoFiltre)r);
            }
            if (_BFiltres.Liste.Count == 0)
                _BFiltres.Liste.Add(new InfoFiltre());

            if (WhenFinishCall != null)
            {
                WhenFinishCall(_BFiltres, EventArgs.Empty);
            }
        }
    }
}
