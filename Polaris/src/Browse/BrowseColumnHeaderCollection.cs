/*
 * Column collection for a Browse list whose indexer hands back entries typed as BrowseColumnHeader
 * instead of the base header type.
 */
using Listes;

namespace Browse
{
	public class BrowseColumnHeaderCollection : ListColumnHeader
    {
        public PIcone procIcone = null;

        public int SubCount = 0;
		public BrowseColumnHeaderCollection(Browse owner) : base(owner)
		{
		}

        public virtual new BrowseColumnHeader this[int index]
        {
            get
            {
                // The `as` cast returns null for any entry at that index that is not a
                // BrowseColumnHeader.
                return base[index] as BrowseColumnHeader;
            }
        }
    }
}
