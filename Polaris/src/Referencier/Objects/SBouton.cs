/*
 * Provides a one-button editor for InfoParam values that are set through a dialog rather than
 * typed. Donnee holds the one-element array from the parameter list, whose element 0 is the
 * InfoParam. A click maps its OptionImportion to a TBouton and opens the matching form, owned by
 * the parent window. On that form's ApresParentReactive event, an OK result for Arrondi or EDI is
 * written into the InfoParam's Donnee, and DataChanged is raised in either case. The selection
 * members report nothing, since there is no text to edit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using AvForm;
using VegaControl;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;
using Listes;
using Mouvements;
using LoadResources;
using TemplateObjet.ParamsControl.CompositesControls;
using TemplateObjet.ParamsControl.NonCompositesControls;

using Referencier;
using Referencier.TableRef;
using Referencier.Parametrages;
using Referencier.EDI;
using ListesStandard;

using ralrifen_Referencier.Common;

namespace Referencier.Objects
{
    public class SBouton : ControlSaisie, IHotModifiableCtrl
    {
        private object _value;

        [System.ComponentModel.Description("Valeur")]
        [System.ComponentModel.Category("Données")]
        [System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(0)]
        public object Value
        {
            get
            {
                return _value;
            }

            set
            {
                // For an object, != compares references, so assigning an equal but separately
                // boxed value still replaces _value.
                if (_value != value)
                {
                    _value = value;
                }
            }
        }

        private BoutonSansFocus _BoutonSansFocus;
        public BoutonSansFocus BoutonSansFocus
        {
            get
            {
                return _BoutonSansFocus;
            }
        }
        object[] _Data;
        /// <summary>
        /// Must be non-empty before a click that opens a RefMappage form; when it is empty, the
        /// click shows a warning and opens nothing.
        /// </summary>
        public string No_Param_Referencier = "";
        public SBouton()
        {
            _BoutonSansFocus = new BoutonSansFocus();
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            Controls.Add(_BoutonSansFocus);
            _BoutonSansFocus.BringToFront();
            // Sizes the button to the whole control now; later sizes go through the Resize
            // handler.
            ISize();

            TailleMin = 23;
     
            _BoutonSansFocus.Click += new System.EventHandler(this._BoutonSansFocus_Click);

            _BoutonSansFocus.Text = "?";
        }
        
        private void _BoutonSansFocus_Click(object sender, EventArgs e)
        {
            InfoParam r = (InfoParam)_Data[0];
             TBouton r2= TagBouton.Return(r.OptionImportion);
            AvForm.VForm f = null;
            switch (r2)
            {
                case TBouton.Arrondi:
                    Arrondi arrondi = null;
                    try
                    {
                        // Works on a clone, so cancelling leaves the stored Arrondi untouched. If
                        // Donnee is null or not an Arrondi, the cast or Clone throws and the
                        // default Arrondi is used.
                        arrondi = (Arrondi)((Arrondi)r.Donnee).Clone();
                    }
                    catch
                    {
                        arrondi = OptionImp.DefDefautArrondi();
                    }
                    f = new FArrondi(arrondi);
                    break;
                case TBouton.Categorie1:
                    f = new RefCategorie1();
                    break;
                case TBouton.Categorie2:
                    f = new RefCategorie2();
                    break;
                case TBouton.Categorie3:
                    f = new RefCategorie3();
                    break;
                case TBouton.Categorie4:
                    f = new RefCategorie4();
                    break;
                case TBouton.Collection:
                    f = new RefCollection();
                    break;
                case TBouton.Magasin:
                    f = new RefMagasin();
                    break;
                case TBouton.Marque:
                    f = new RefMarque();
                    break;
                case TBouton.Saison:
                    f = new RefSaison();
                    break;
                case TBouton.RFS:
                    f = new RefRFS();
                    break;
                case TBouton.EDI:
                    string s = "";
                    try
                    {
                        // A non-string Donnee makes the cast throw, and the form then starts from
                        // an empty string.
                        s = (string)r.Donnee;
                    }
                    catch
                    {
                        s = "";
                    }

                    // An empty norme from TagEdi.Return ends the click with an error box and no
                    // form.
                    string norme = TagEdi.Return(r.Imp);
                    if (norme == "")
                    {
                        MessageBox.Show(this.FindForm(), LoadPack.Translate("Edi non supporté"), LoadPack.Translate("Information"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    f = new ParametrageEDI(norme,s);
                    break;
            }
            if (f is RefMappage)
            {
                if (No_Param_Referencier != "")
                {
                    ((RefMappage)f).Filtre(No_Param_Referencier);
                }
                else
                {
                    MessageBox.Show(this.FindForm(), LoadPack.Translate("Le référencier n'existe pas. Cette action est impossible.!"), LoadPack.Translate("Information"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            f.ApresParentReactive += new System.EventHandler(from_ApresParentReactive);
            f.ShowOwned(this.FindForm());
        }

        void from_ApresParentReactive(object sender, EventArgs e)
        {
            // Only an OK result writes back, and only for Arrondi and EDI. The Arrondi is taken
            // from the FArrondi, and EDI settings are stored as the string from SaveParamXml. The
            // reference forms leave the InfoParam unchanged.
            if (((System.Windows.Forms.Form)sender).DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                InfoParam r = (InfoParam)_Data[0];
                TBouton r2 = TagBouton.Return(r.OptionImportion);
                switch (r2)
                {
                    case TBouton.Arrondi:
                        r.Donnee = ((FArrondi)sender).Arrondi;
                        break;
                    case TBouton.EDI:
                        r.Donnee = ((ParametrageEDI)sender).SaveParamXml();
                        break;
                }
            }
            // Raised whether or not the dialog returned OK.
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ComboBoxEnumSaisie
            // 
            this.Name = "ComboBoxEnumSaisie";
            this.Resize += new System.EventHandler(this.AvRControlNumerique_Resize);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Keeps the inner button covering the control from its top-left corner after every resize.
        /// </summary>
        private void AvRControlNumerique_Resize(object sender, EventArgs e)
        {
            ISize();
        }

        public override void SelectAll()
        {
        }

        private void ISize()
        {
            _BoutonSansFocus.SetBounds(0, 0, Width, Height);
        }

        public override System.Drawing.Font Font
        {
            get
            {
                return _BoutonSansFocus.Font;
            }
            set
            {
                _BoutonSansFocus.Font = value;
            }
        }

        public override System.Drawing.Color BackColor
        {
            get
            {
                return _BoutonSansFocus.BackColor;
            }

            set
            {
                _BoutonSansFocus.BackColor = value;
            }
        }

        /// <summary>
        /// Widens the cell rectangle by 2 on each side and trims 1 at the top and bottom. For
        /// example, X 10, Y 20, 100 by 18 becomes X 8, Y 21, 104 by 16.
        /// </summary>
        public override Rectangle DefBounds(Rectangle rectangle)
        {
            rectangle.Height -= 2;
            rectangle.Y += 1;
            rectangle.X -= 2;
            rectangle.Width += 4;
            return rectangle;
        }

        public override void SelectEdit(BColumnHeader Column, int Ligne)
        {
        }

        public override object Donnee
        {
            get
            {
                return _Data;
            }

            set
            {
                // Any non-null value that is not an object[] makes this cast throw; null is stored
                // as is.
                _Data = (object[])value;
            }
        }

        /// <summary>
        /// With no text held, selection and length members report 0 and ignore writes.
        /// </summary>
        public override int SelectionStart
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public override int SelectionLength
        {
            get
            {
                return 0;
            }

            set
            {
            }
        }

        public override int TextLength
        {
            get
            {
                return 0;
            }
        }

        #region Interface IHotModifiableCtrl
        /// <summary>
        /// Declared with new, so from_ApresParentReactive and OnDataChanged raise this event rather
        /// than any inherited member of the same name.
        /// </summary>
        new public event EventHandler DataChanged;
        public void SelectToCorrect() { }
        public void OnDataChanged()
        {
            if (DataChanged != null)
            {
                DataChanged(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
