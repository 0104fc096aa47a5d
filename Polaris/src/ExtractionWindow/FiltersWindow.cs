using System;
using System.Windows.Forms;
using AvForm;
using Filters;
using LoadResources;

namespace ExtractionWindow
{
	// La fenêtre d'un filtre : ses critères en XML (voir Filters) ; OK les applique au filtre de la liste
	public partial class FiltersWindow : VForm
	{
		public readonly FilterComponent _ExtractComponent;

		// Vrai quand les filtres gardés du profil ont changé
		public bool HaveModifiedFilters { get; private set; }

		public FiltersWindow(FilterComponent Filtre)
		{
			InitializeComponent();
			_ExtractComponent = Filtre;
			vTextBoxXML.Text = Filtre.XMLFilter;
		}

		private void vButtonOK_Click(object sender, EventArgs e)
		{
			try
			{
				// Parsing only validates the text. The result is discarded and the text itself is
				// what gets stored.
				Filters.Extractor.Filters.Lit(vTextBoxXML.Text);
			}
			catch (Exception ex)
			{
				// Shows the inner exception's message when there is one, else the exception's own
				// message.
				MessageBox.Show(this, LoadPack.StringFormat("Filtre invalide : {0}", ex.InnerException?.Message ?? ex.Message), LoadPack.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			_ExtractComponent.XMLFilter = vTextBoxXML.Text.Trim();
			// A typed filter is no longer tied to a saved filter, so its number is cleared and it
			// takes the generic name.
			_ExtractComponent.No_OwnedFilter = "";
			_ExtractComponent.Name_OwnedFilter = LoadPack.Translate("Filtre personnalisé");
			DialogResult = DialogResult.OK;
			Close();
		}

		private void vButtonAnnuler_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
