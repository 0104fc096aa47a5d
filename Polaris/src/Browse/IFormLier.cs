/*
 * Contract for a disposable form on which a model can be selected.
 */
using System.Windows.Forms;

namespace Browse
{
    public interface IFormLier
    {
        void SelectModele(string No_CritMod);
        bool IsDisposed { get; }
        void Dispose();
    }
}
