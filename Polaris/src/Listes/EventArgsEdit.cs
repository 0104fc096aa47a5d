using System;

namespace Listes
{
	// La cellule éditée : sa ligne, sa colonne et l'éditeur (indice dans ControlSaisies, -1 : pas d'édition)
	public class EventArgsEdit : EventArgs
	{
		public int Ligne { get; }
		public BColumnHeader Column { get; }
		/// <summary>
		/// Set by an AvantEdit handler. Any index outside ControlSaisies also means no edit.
		/// </summary>
		public int Saisisseur { get; set; } = -1;

		public EventArgsEdit(int Ligne, BColumnHeader Column)
		{
			this.Ligne = Ligne;
			this.Column = Column;
		}
	}
}
