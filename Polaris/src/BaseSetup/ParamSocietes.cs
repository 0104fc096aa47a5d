/*
 * The company list window: societe rows showing name and city, edited through ParamSocietesModif,
 * and requiring the Write right.
 */
using Templates;

namespace BaseSetup
{
	// La liste des sociétés, écrite comme celle des collections
	public class ParamSocietes : ManagingWindow
	{
		private Browse.BrowseColumnHeader browseColumnHeader1;
		private Browse.BrowseColumnHeader browseColumnHeader2;

		public ParamSocietes()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
			this.SuspendLayout();
			// 
			// browse
			// 
			this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
			((Listes.BColumnHeader)(this.browseColumnHeader1)),
			((Listes.BColumnHeader)(this.browseColumnHeader2))});
			this.browse.SqlAddTable = "societe AS s";
			this.browse.SqlChampDeReference = "s.no_societe";
			this.browse.GuidBrowse = "{5B0E3C51-8E0D-4F4B-9C3A-6B1C2D7E9A10}";
			this.browse.TypeFormSaisie = "BaseSetup.ParamSocietesModif, BaseSetup";
			// 
			// browseColumnHeader1
			// 
			this.browseColumnHeader1.ChampSQL = "s.nom";
			this.browseColumnHeader1.ImageIndex = 0;
			this.browseColumnHeader1.ListView = this.browse;
			this.browseColumnHeader1.PosIndex = 0;
			this.browseColumnHeader1.Text = "Raison sociale";
			this.browseColumnHeader1.Width = 200;
			// 
			// browseColumnHeader2
			// 
			this.browseColumnHeader2.ChampSQL = "s.ville";
			this.browseColumnHeader2.ListView = this.browse;
			this.browseColumnHeader2.PosIndex = 1;
			this.browseColumnHeader2.Text = "Ville";
			this.browseColumnHeader2.Width = 150;
			// 
			// ParamSocietes
			// 
			this.Intro = "Gérer ici les sociétés.";
			this.Name = "ParamSocietes";
			this.Picture = "paramSociete";
			this.Rights = IOLicence.CSTRights.Write;
			this.Text = "Fenêtre des sociétés";
			this.ResumeLayout(false);
		}
	}
}
