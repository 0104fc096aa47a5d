/*
 * Shows filter entries in an in-memory list view, filling each row through a per-row callback with
 * the filter's name and the filter object itself.
 */
using TemplateObjet;
using Browse.UserParametres;
using System.Collections.Generic;
using System.Windows.Forms;
using Listes;

namespace Browses.Liste
{
	class ListeFiltre:BrowseMem<UserParametreBrowse.DonneeFilter>
	{
		public ListeFiltre()
		{
			base.AppelLigneParLigne+=new TAppelLigneParLigne((List<UserParametreBrowse.DonneeFilter> Liste, UserParametreBrowse.DonneeFilter DonneeDansListe, BListViewItem Ligne)=>
			{
				Ligne.data[0].donnee=DonneeDansListe.Nom;
				// Index Columns.Count is one past the last column index, so the row also carries
				// the whole filter object besides its name.
				Ligne.data[Columns.Count].donnee=DonneeDansListe;
			});
		}
		public override void UpdateIU(UserConfort UserConfort)
		{
			base.UpdateIU(UserConfort);
		}
	}
}
