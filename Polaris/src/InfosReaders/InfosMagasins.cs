/*
 * A store list in which GetByNo returns the first store with that number, or null.
 */
using System.Collections.Generic;

namespace InfosReaders
{
	public class InfosMagasins : List<InfosMagasin>
	{
		public InfosMagasin GetByNo(string No)
		{
			return Find(magasin => magasin.NoMagasin == No);
		}
	}
}
