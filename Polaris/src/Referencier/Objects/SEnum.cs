/*
 * Adapts an enum combo box so that it edits the Donnee of the InfoParam at element 0 of the array
 * passed through Donnee.
 */
using System;
using System.Windows.Forms;

using AvForm;


using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.NonCompositesControls;
using Listes;

using Referencier;

using ralrifen_Referencier.Common;

namespace Referencier.Objects
{
    public class SEnum : AvTextBox.AvRControlComboBoxEnum
    {
        object[] _Data;

        public SEnum()
        {
            
        }

        public SEnum(Type Enum)
            : base(Enum)
        {

        }

        public override object Donnee
        {
            get
            {
                // Reading Donnee first copies the combo's current choice into the InfoParam.
                if (_Data != null)
                {
                    object[] s = (object[])base.Donnee;
                    ((InfoParam)_Data[0]).Donnee = s[0];
                }
                return _Data;
            }

            set
            {
                _Data = (object[])value;
                if (_Data != null)
                {
                    // Only element 0 of the base array is replaced with the InfoParam's value
                    // before the array is handed back.
                    object[] s = (object[])base.Donnee;
                    s[0] = ((InfoParam)_Data[0]).Donnee;
                    base.Donnee = s;
                }
            }
        }
    }
}
