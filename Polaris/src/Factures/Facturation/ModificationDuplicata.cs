/*
 * Reprint-reason dialog: Enter triggers OK and Escape triggers Cancel. The caller reads Motif
 * afterwards.
 */
using System;
using System.Windows.Forms;
using AvForm;

namespace Factures.Facturation
{
	// Le motif d'une réimpression, porté par le duplicata
	public partial class ModificationDuplicata : VForm
	{
		public ModificationDuplicata()
		{
			InitializeComponent();
		}

		public string Motif
		{
			// Trimmed, so blank input reads as empty. Nothing here requires a reason.
			get { return textBoxMotif.Text.Trim(); }
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void buttonAnnuler_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
