/*
 * A seller list in which GetByNo returns the first seller with that number, or null.
 */
using System.Collections.Generic;

namespace InfosReaders
{
	public class InfosVendeurs : List<InfosVendeur>
	{
		public InfosVendeur GetByNo(string No)
		{
			return Find(vendeur => vendeur.NoVendeur == No);
		}
	}
}
