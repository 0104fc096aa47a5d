using System.Windows.Forms;

namespace Ventes
{
    // La liste des lignes du débit ; chaque élément porte sa ligne (MetierDebit.DetVte)
    public class ListeLignesVente : ListView
    {
        public ListeLignesVente()
        {
            // HideSelection off keeps the chosen line visible while focus is in the search box;
            // ChangeSolde and Add read that selection.
            View = View.Details;
            FullRowSelect = true;
            MultiSelect = false;
            HideSelection = false;
        }

        public bool SelectValide()
        {
            // True only for exactly one selected item that carries a line.
            return SelectedItems.Count == 1 && SelectedItems[0].Tag != null;
        }

        public object ChampDeReference
        {
            // Null when SelectValide is false, so callers fall back to the last line or to no size
            // context.
            get { return SelectValide() ? SelectedItems[0].Tag : null; }
        }
    }
}
