using System;
using AvForm;
using ralrifen_Referencier.Common;

namespace Referencier.Parametrages
{
	// Réglage de l'arrondi des prix d'une importation ; Arrondi est repris quand la fenêtre se ferme par OK.
	public partial class FArrondi : VForm
	{
		public Arrondi Arrondi { get; private set; }

		/// <summary>
		/// Arrondi keeps the value passed in, which the caller reads back after an OK close.
		/// </summary>
		public FArrondi(Arrondi Arrondi)
		{
			InitializeComponent();
			this.Arrondi = Arrondi;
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
