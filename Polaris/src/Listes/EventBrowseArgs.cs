/*
 * Hands the list's rows to handlers once a rebuild ends.
 */
using System;

namespace Listes
{
	public class EventBrowseArgs : EventArgs
	{
		public readonly BListViewItemCollection Items;

		public EventBrowseArgs(BListViewItemCollection Items)
		{
			this.Items = Items;
		}
	}
}
