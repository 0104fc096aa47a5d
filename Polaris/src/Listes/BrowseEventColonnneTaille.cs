/*
 * Event data carrying one column, fixed when the object is built.
 */
using System;

namespace Listes
{
	public class BrowseEventColonnneTaille : EventArgs
	{
		public readonly global::Browse.BrowseColumnHeader Colonne;

		public BrowseEventColonnneTaille(global::Browse.BrowseColumnHeader Colonne)
		{
			this.Colonne = Colonne;
		}
	}
}
