/*
 * Keeps a list's rows in display order, each tree row placed after its parent and the parent's
 * earlier descendants. AddTree links a row to its parent and inserts it at the end of that
 * parent's subtree; Sort rebuilds the order depth-first from the root rows, sorting each set of
 * children with the same comparer.
 */
using System.Collections;
using System.Collections.Generic;

namespace Listes
{
	// Les lignes d'une liste, dans l'ordre d'affichage (en arbre, chaque parent avant ses enfants)
	public class BListViewItemCollection : IEnumerable<BListViewItem>
	{
		private List<BListViewItem> _Items = new List<BListViewItem>();

		public int Count
		{
			get { return _Items.Count; }
		}

		public BListViewItem this[int Index]
		{
			get { return _Items[Index]; }
		}

		public void Add(BListViewItem Item)
		{
			_Items.Add(Item);
		}

		public void AddTree(BListViewItem Item, BListViewItem Parent)
		{
			Item.Node = Parent;
			if (Parent == null)
			{
				_Items.Add(Item);
				return;
			}
			Parent.Enfants.Add(Item);
			int position = _Items.IndexOf(Parent) + 1;
			// Skips the parent's deeper descendants: parent at 2 (level 0), rows 3 and 4 at level
			// 1, row 5 at level 0, so the new child goes in at 5.
			while (position < _Items.Count && _Items[position].NiveauAbs > Parent.NiveauAbs)
				position++;
			_Items.Insert(position, Item);
		}

		public int IndexOf(BListViewItem Item)
		{
			return _Items.IndexOf(Item);
		}

		public void Clear()
		{
			_Items.Clear();
		}

		// Tri des lignes ; en arbre, les enfants de chaque parent entre eux
		public void Sort(IComparer Comparer)
		{
			// Only root rows are taken from the list; children are reached through each parent's
			// Enfants, so the rebuilt order contains the rows linked there.
			List<BListViewItem> racines = _Items.FindAll(i => i.Node == null);
			racines.Sort((a, b) => Comparer.Compare(a, b));
			_Items.Clear();
			foreach (BListViewItem racine in racines)
				Ajoute(racine, Comparer);
		}

		private void Ajoute(BListViewItem Item, IComparer Comparer)
		{
			_Items.Add(Item);
			Item.Enfants.Sort((a, b) => Comparer.Compare(a, b));
			foreach (BListViewItem enfant in Item.Enfants)
				Ajoute(enfant, Comparer);
		}

		internal void Remplace(BListViewItemCollection Items)
		{
			// A copy of the other list, so later changes to either collection do not reach the
			// other.
			_Items = new List<BListViewItem>(Items._Items);
		}

		public IEnumerator<BListViewItem> GetEnumerator()
		{
			return _Items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _Items.GetEnumerator();
		}
	}
}
