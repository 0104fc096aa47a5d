using System.Collections.Generic;

namespace Listes
{
	// Une ligne : ses cellules (les colonnes, puis la référence, la quarantaine et les données de l'appelant) et, en arbre, son parent
	public class BListViewItem
	{
		public BListViewData[] data;
		public int Height;
		public BListViewItem Node;
		public readonly List<BListViewItem> Enfants = new List<BListViewItem>();

		public BListViewItem(int Taille)
		{
			data = new BListViewData[Taille];
			for (int i = 0; i < Taille; i++)
				data[i] = new BListViewData();
		}

		public int NiveauAbs
		{
			// Depth in the tree: 0 for a root, 2 for a grandchild. Each read walks up through the
			// parents.
			get { return Node == null ? 0 : Node.NiveauAbs + 1; }
		}
	}
}
