/*
 * Shows InfoChamp entries as rows with a label and three numeric columns that can be edited in
 * place. _AppelLigneParLigne builds each row and turns the entry's TypeChamp into text that uses
 * the current user's own category and level names. An edited cell is written back to the InfoChamp
 * kept in the row's last data slot, but only after the numeric editor validates the value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using LoadResources;
using Listes;
using TemplateObjet;

using ralrifen_Referencier.Common;

namespace Referencier.Objects
{
    public class BInfoChamp : BrowseMem<InfoChamp>
    {
        private System.ComponentModel.IContainer components;
        public BInfoChamp()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            AppelLigneParLigne += new TAppelLigneParLigne(_AppelLigneParLigne);
            // vBChamps_ValideEdit reads its value from ControlSaisies[1], so where this editor
            // lands in that list has to stay in step with that index.
            ControlSaisies.Add(new AvTextBox.AvRControlNumerique());
            ValideEdit += new BListView.PEdit(vBChamps_ValideEdit);     
            
        }

        public override void UpdateIU(UserConfort UserConfort)
        {
            // With Parametre.Params.DesignMode set, both the base update and list generation are
            // skipped.
            if (Parametre.Params.DesignMode)
                return;
            base.UpdateIU(UserConfort);

            GeneListeNonThread();
        }

        void _AppelLigneParLigne(List<InfoChamp> Liste, InfoChamp DonneeDansListe, BListViewItem Ligne)
        {
            // Placeholders in the description are swapped for the user's names: "Code <Cat1>" with
            // Categorie1 set to "Rayon" shows as "Code Rayon". A tag that is absent leaves the
            // text unchanged.
            string s = TemplateObjet.EnumDescription.ReturnDescription(DonneeDansListe.TypeChamp);
            s = s.Replace("<Cat1>", Parametre.CurrentUser.Params.LocalComportement.Categorie1);
            s = s.Replace("<Cat2>", Parametre.CurrentUser.Params.LocalComportement.Categorie2);
            s = s.Replace("<Cat3>", Parametre.CurrentUser.Params.LocalComportement.Categorie3);
            s = s.Replace("<Cat4>", Parametre.CurrentUser.Params.LocalComportement.Categorie4);

            s = s.Replace("<Niv1>", Parametre.CurrentUser.Params.LocalComportement.Niveau1);
            s = s.Replace("<Niv2>", Parametre.CurrentUser.Params.LocalComportement.Niveau2);
            s = s.Replace("<Niv3>", Parametre.CurrentUser.Params.LocalComportement.Niveau3);
            s = s.Replace("<Niv4>", Parametre.CurrentUser.Params.LocalComportement.Niveau4);

            Ligne.data[0].Donnee = s;
            Ligne.data[1].Donnee = DonneeDansListe.Colonne;
            Ligne.data[2].Donnee = DonneeDansListe.Debut;
            Ligne.data[3].Donnee = DonneeDansListe.Fin;
            // Slot 4 stores the entry itself; vBChamps_ValideEdit finds it again at index
            // Columns.Count, which is 4 when there are four columns.
            Ligne.data[4].Donnee = DonneeDansListe;
        }

        void vBChamps_ValideEdit(object sender, EventArgsEdit e)
        {
            if (ControlSaisies[1].OnValidating())
            {
                // Column 1 maps to Colonne, 2 to Debut and 3 to Fin. Any other column, such as the
                // label column 0, changes nothing. If OnValidating returns false, the entry is
                // left as it was.
                InfoChamp r = (InfoChamp)Items[e.Ligne].data[Columns.Count].donnee;
                switch (e.Column.Index)
                {
                    case 1:
                        r.Colonne = Convert.ToInt32(ControlSaisies[1].Donnee);
                        break;
                    case 2:
                        r.Debut = Convert.ToInt32(ControlSaisies[1].Donnee);
                        break;
                    case 3:
                        r.Fin = Convert.ToInt32(ControlSaisies[1].Donnee);
                        break;
                }
            }
            
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        }
        #endregion
    }
}
