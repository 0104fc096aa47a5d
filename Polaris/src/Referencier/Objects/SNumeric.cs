/*
 * Adapts a numeric box to edit the Donnee of the InfoParam at element 0 of the array given to
 * Donnee; reading Donnee first writes the box's value back into that InfoParam.
 */
using AvTextBox;
using Listes;

using Referencier;

using ralrifen_Referencier.Common;

namespace Referencier.Objects
{
    public class SNumeric : AvRControlNumerique
    {
        object[] _Data;
        
        public override object Donnee
        {
            get
            {
                if (_Data != null)
                {
                    ((InfoParam)_Data[0]).Donnee = base.Donnee;
                }
                return _Data;
            }

            set
            {
                _Data = (object[])value;
                if (_Data != null)
                {
                    base.Donnee = ((InfoParam)_Data[0]).Donnee;
                }
            }
        }
    }
}
