/*
 * Shows InfoParam entries as rows with a label, an editable value and the entry itself, and maps a
 * TypeParam to one of several registered editors. The constructor registers ten editors in a fixed
 * order, and ReturnSaisisseur returns positions in that list. For the value column each row stores
 * a one-element array holding the InfoParam. SNumeric, SText, SEnum and SBouton cast Donnee to
 * exactly that shape, so they read and write the InfoParam's Donnee through it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using LoadResources;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.CompositesControls;
using Listes;
using Referencier;

using ralrifen_Referencier.Common;

namespace Referencier.Objects
{
    public class BInfoParam : BrowseMem<InfoParam>
    {
        private System.ComponentModel.IContainer components;

        public BInfoParam()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            AppelLigneParLigne += new TAppelLigneParLigne(_AppelLigneParLigne);
            // Order matters: ReturnSaisisseur's numbers are positions in ControlSaisies. If one
            // editor precedes SNumeric, these ten sit at 1 to 10, so 3 is SEnum(TBool), 5 is
            // SBouton and 10 is SEnum(TBonMvt). Reorder or insert here only together with that
            // switch.
            ControlSaisies.Add(new SNumeric());
            ControlSaisies.Add(new SText());
            ControlSaisies.Add(new SEnum(typeof(TBool)));
            ControlSaisies.Add(new SEnum(typeof(TSeparateur)));
            ControlSaisies.Add(new SBouton());
            ControlSaisies.Add(new SEnum(typeof(TEncoding)));
            ControlSaisies.Add(new SEnum(typeof(TDate)));
            ControlSaisies.Add(new SEnum(typeof(NormeEDI)));
            ControlSaisies.Add(new SEnum(typeof(TType_Bon)));
            ControlSaisies.Add(new SEnum(typeof(TBonMvt)));
        }

        public override void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode)
                return;
            base.UpdateIU(UserConfort);

            GeneListeNonThread();
        }

        void _AppelLigneParLigne(List<InfoParam> Liste, InfoParam DonneeDansListe, BListViewItem Ligne)
        {
            // Same placeholder replacement as for InfoChamp field types, applied to the
            // description of OptionImportion.
            string s = TemplateObjet.EnumDescription.ReturnDescription(DonneeDansListe.OptionImportion);
            s = s.Replace("<Cat1>", Parametre.CurrentUser.Params.LocalComportement.Categorie1);
            s = s.Replace("<Cat2>", Parametre.CurrentUser.Params.LocalComportement.Categorie2);
            s = s.Replace("<Cat3>", Parametre.CurrentUser.Params.LocalComportement.Categorie3);
            s = s.Replace("<Cat4>", Parametre.CurrentUser.Params.LocalComportement.Categorie4);

            s = s.Replace("<Niv1>", Parametre.CurrentUser.Params.LocalComportement.Niveau1);
            s = s.Replace("<Niv2>", Parametre.CurrentUser.Params.LocalComportement.Niveau2);
            s = s.Replace("<Niv3>", Parametre.CurrentUser.Params.LocalComportement.Niveau3);
            s = s.Replace("<Niv4>", Parametre.CurrentUser.Params.LocalComportement.Niveau4);

            Ligne.data[0].Donnee = s;
            // The InfoParam is wrapped in a new one-element array, because the editors cast Donnee
            // to object[] and read element 0 as the InfoParam.
            Ligne.data[1].Donnee = new object[] { DonneeDansListe };
            Ligne.data[2].Donnee = DonneeDansListe;
        }

        public int ReturnSaisisseur(TypeParam TypeParam)
        {
            switch (TypeParam)
            {
                // Any TypeParam not listed below falls to 0.
                default:
                    return 0;
                case TypeParam.TexteLibre:
                    return 1;
                case TypeParam.ChampBrut:
                    return 2;
                case TypeParam.Oui_Non:
                    return 3;
                case TypeParam.Separateur:
                    return 4;

                case TypeParam.Bouton:
                    return 5;
                case TypeParam.Encoding:
                    return 6;
                case TypeParam.TypeDate:
                    return 7;
                case TypeParam.NormeEDI:
                    return 8;
                case TypeParam.TTypeBon:
                    return 9;
                case TypeParam.TTypeMvt:
                    return 10;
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
