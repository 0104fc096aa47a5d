/*
 * Holds a list's columns in cell order and ties each one to its owning list as it is added. Sort
 * reorders that stored order, while Affichage returns a copy sorted by PosIndex and leaves the
 * stored order untouched, so cell order and display order can differ.
 */
using System.Collections;
using System.Collections.Generic;

namespace Listes
{
	// Les colonnes d'une liste, dans l'ordre de leurs cellules
	public class ListColumnHeader : IEnumerable
	{
		private List<BColumnHeader> _Colonnes = new List<BColumnHeader>();
		private BListView _Owner;

		public ListColumnHeader(BListView Owner)
		{
			_Owner = Owner;
		}

		public int Count
		{
			get { return _Colonnes.Count; }
		}

		public BColumnHeader this[int Index]
		{
			get { return _Colonnes[Index]; }
		}

		public int IndexOf(BColumnHeader Colonne)
		{
			return _Colonnes.IndexOf(Colonne);
		}

		public void Add(BColumnHeader Colonne)
		{
			// The column learns its list before it joins the collection; with no owner, the
			// repaint is skipped.
			Colonne.ListView = _Owner;
			_Colonnes.Add(Colonne);
			_Owner?.Invalidate();
		}

		public void AddRange(BColumnHeader[] Colonnes)
		{
			foreach (BColumnHeader colonne in Colonnes)
				Add(colonne);
		}

		public void Sort(IComparer Comparer)
		{
			_Colonnes.Sort((a, b) => Comparer.Compare(a, b));
		}

		// Les colonnes dans leur ordre d'affichage (PosIndex)
		public List<BColumnHeader> Affichage()
		{
			List<BColumnHeader> colonnes = new List<BColumnHeader>(_Colonnes);
			// List.Sort is not stable, so columns that share a PosIndex may come out in any order.
			colonnes.Sort(new TrieDansLOdreDAffichage().Compare);
			return colonnes;
		}

		public IEnumerator GetEnumerator()
		{
			return _Colonnes.GetEnumerator();
		}

		public class TrieDansLOdreDAffichage : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((BColumnHeader)x).PosIndex.CompareTo(((BColumnHeader)y).PosIndex);
			}
		}
	}
}
