using System;

namespace Listes
{
	/// <summary>
	/// Event data for a handler to fill in. ContextAffichage starts null.
	/// </summary>
	public class ContextEventArgs : EventArgs
	{
		// Les colonnes à afficher dans le menu de la colonne
		public int[] ContextAffichage { get; set; }
	}
}
