/*
 * Carries a totals array, a total row and the row collection; all three fields are readonly, so
 * only the constructor sets them.
 */
using System;

namespace Listes
{
	public class EventDataTotalArgs : EventArgs
	{
		public readonly double[] Totaux;
		public readonly BListViewItem DonneeTotal;
		public readonly BListViewItemCollection Items;

		public EventDataTotalArgs(double[] Totaux, BListViewItem DonneeTotal, BListViewItemCollection Items)
		{
			this.Totaux = Totaux;
			this.DonneeTotal = DonneeTotal;
			this.Items = Items;
		}
	}
}
