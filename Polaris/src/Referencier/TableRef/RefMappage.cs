/*
 * Dialog with OK and Annuler that close it with the matching DialogResult; subclasses replace its
 * title in their constructors.
 */
using System;
using AvForm;
using LoadResources;

namespace Referencier.TableRef
{
	// Correspondances d'un référencier (Filtre : son numéro) pour une table.
	public partial class RefMappage : VForm
	{
		public RefMappage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Appends to the title the subclass set, so call it after construction: "Correspondances
		/// des marques (référencier 12)".
		/// </summary>
		public void Filtre(string NoParamReferencier)
		{
			Text += LoadPack.StringFormat(" (référencier {0})", NoParamReferencier);
		}

		private void vButtonOK_Click(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void vButtonAnnuler_Click(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}
	}
}
