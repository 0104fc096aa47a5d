using System;
using System.Linq;
using Gecko;

namespace FichePhoto
{
	// Une fenêtre qui héberge UFichePhoto sur la liste des sociétés avec leurs boutons ; en bas, ce que ferait l'utilisateur dans la page
	// (le stand-in du navigateur n'en exécute pas les scripts) : choisir des cartes, donner un titre à la page.
	public partial class FenetreFichePhoto : AvForm.VForm
	{
		public FenetreFichePhoto()
		{
			InitializeComponent();
		}

		// Ce que fait le script de la page au clic sur des cartes : #idselect, #iditems (leurs lignes), puis le titre onSelected ;
		// seules les cartes de la page se cliquent
		public void Choisit(params long[] Nos)
		{
			GeckoDomDocument page = uFichePhoto.Document;
			Nos = Nos.Where(no => page.GetElementById("item" + no) != null).ToArray();
			string items = string.Join(",", Nos.Select(no => Uri.UnescapeDataString(((GeckoHtmlElement)page.GetElementById("item" + no)).InnerHtml)));
			((GeckoHtmlElement)page.GetElementById("idselect")).InnerHtml = "x=" + string.Join(",", Nos);
			((GeckoHtmlElement)page.GetElementById("iditems")).InnerHtml = "x=" + Uri.EscapeDataString("[" + items + "]");
			page.Title = "onSelected";
		}

		private void vButtonChoisir_Click(object sender, EventArgs e)
		{
			Choisit(vTextBoxChoix.Text.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToArray());
		}

		private void vButtonTitre_Click(object sender, EventArgs e)
		{
			uFichePhoto.Document.Title = vTextBoxTitre.Text;
		}
	}
}
