using System;

namespace Listes
{
	// Case à cocher d'une cellule changée par l'utilisateur
	public class EventArgsCheckBox : EventArgs
	{
		/// <summary>
		/// The rows concerned and the column of their check box.
		/// </summary>
		public BListViewItem[] Items;
		public BColumnHeader Column;
	}
}
