/*
 * Lists the lines of a closed sale and turns a chosen line into a one-unit return on the sale in
 * progress. On load, the closed sale is cloned by its number and each of its lines goes into
 * lvLignes, with the line object kept as the item's Tag. A double click reads that Tag back, adds
 * the return under a lock on the current sale, then closes the form.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using AvForm;
using LienSGBDM;
using LoadResources;
using norteRo;

namespace Ventes
{
    // Les lignes d'un débit clôturé : une ligne choisie (double clic) revient dans le débit en cours, en retour (quantité négative)
    public partial class ListArticle : VForm
    {
        readonly MetierDebit _Debit;
        readonly long _No_LigVte;

        public ListArticle(MetierDebit Debit, long No_LigVte)
        {
            InitializeComponent();
            _Debit = Debit;
            _No_LigVte = No_LigVte;
            Load += (s, e) =>
            {
                MetierDebit vente = null;
                // The first callback sets vente and the second reads it, so the list is filled
                // only from the second one.
                SGBDM.Action(this, c => vente = MetierDebit.Clone(c, null, _No_LigVte), t =>
                {
                    foreach (MetierDebit.DetVte det in vente.GetDetVtes())
                        lvLignes.Items.Add(new ListViewItem(new[] { det.Code ?? "", det.Libelle ?? "", det.QT_Vte.ToString(), det.PVTSaisie.ToString("N2", LoadPack.CurrentCulture) }) { Tag = det });
                });
            };
        }

        void lvLignes_DoubleClick(object sender, EventArgs e)
        {
            if (lvLignes.SelectedItems.Count != 1)
                return;
            MetierDebit.DetVte det = (MetierDebit.DetVte)lvLignes.SelectedItems[0].Tag;
            SGBDM.Action(this, c =>
            {
                lock (_Debit)
                {
                    // Unit price is the entered total divided by the quantity: 30.00 for 3 gives
                    // 10.00. A zero quantity falls back to PVT to avoid a division by zero. The
                    // quantity -1 makes the new line a return.
                    MetierDebit.DetVte retour = _Debit.AddArticle(c, det.No_CritMod, det.No_LibTaille, det.Code, -1, det.QT_Vte == 0 ? det.PVT : det.PVTSaisie / det.QT_Vte, null, false);
                    retour.Libelle = det.Libelle;
                }
            }, t => Close());
        }
    }
}
