using System.Collections.Generic;
using DesignProgress;
using TemplateObjet;

namespace Listes
{
	// La liste d'objets en mémoire : AppelLigneParLigne remplit la ligne de chaque objet de Liste
	public class BrowseMem<T> : ListeAvecBouton
	{
		public delegate void TAppelLigneParLigne(List<T> Liste, T DonneeDansListe, BListViewItem Ligne);

		public event TAppelLigneParLigne AppelLigneParLigne;

		public List<T> Liste { get; set; } = new List<T>();

		public BrowseMem()
		{
			vPanelRecherche.Visible = false;
		}

		private BListViewItemCollection Construit()
		{
			BListViewItemCollection lignes = new BListViewItemCollection();
			foreach (T donnee in Liste)
			{
				BListViewItem ligne = new BListViewItem(Columns.Count + 2) { Height = Tailleligne };
				AppelLigneParLigne?.Invoke(Liste, donnee, ligne);
				lignes.Add(ligne);
			}
			if (DoitOnTrier())
				lignes.Sort(_myComparer);
			return lignes;
		}

		public void GeneListeNonThread()
		{
			BListViewItem selection = null;
			FinDeConstruction(ref selection, Construit());
		}

		public override void ThreadProc(Traitment Source, ProgressStats Stats)
		{
			BListViewItemCollection lignes = Construit();
			AvForm.WindowsManager.Manager.MainWindow.Invoke(new ListDelegateOrder(FinDeConstruction), null, lignes);
		}
	}
}
