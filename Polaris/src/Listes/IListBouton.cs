using System;

namespace Listes
{
	// Un bouton que la liste commande (Créer, Modifier, Supprimer, Sélectionner, Cloner)
	public interface IListBouton
	{
		bool Enabled { get; set; }
		string Text { get; set; }
		event EventHandler Click;
		/// <summary>
		/// Lets the list's context menu and double-click run the button's own Click handlers.
		/// </summary>
		void PerformClick();
	}
}
