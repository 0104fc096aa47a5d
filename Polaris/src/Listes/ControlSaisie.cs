using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Listes
{
	// Éditeur d'une cellule d'une liste : la liste le pose sur la cellule (DefBounds), lui donne la valeur (Donnee) et la reprend s'il la valide (OnValidating)
	public class ControlSaisie : Control
	{
		private object _Donnee;

		public event EventHandler DataChanged;

		// Largeur en dessous de laquelle l'éditeur ne descend pas
		public int TailleMin { get; set; }

		public virtual object Donnee
		{
			get { return _Donnee; }
			set { _Donnee = value; }
		}

		/// <summary>
		/// The base has no text: selection and length read 0 and setting them does nothing. Text
		/// editors override these.
		/// </summary>
		public virtual int SelectionStart
		{
			get { return 0; }
			set { }
		}

		public virtual int SelectionLength
		{
			get { return 0; }
			set { }
		}

		public virtual int TextLength
		{
			get { return 0; }
		}

		public virtual void SelectAll()
		{
		}

		// La place de l'éditeur sur la cellule
		public virtual Rectangle DefBounds(Rectangle rectangle)
		{
			// A narrow cell is widened to TailleMin, keeping its left edge: a 12-wide cell with
			// TailleMin 20 gives 20.
			if (rectangle.Width < TailleMin)
			{
				rectangle.Width = TailleMin;
			}
			return rectangle;
		}

		// L'édition commence sur la colonne et la ligne
		public virtual void SelectEdit(BColumnHeader Column, int Ligne)
		{
		}

		// Vrai si la saisie est valide (l'événement Validating ne l'a pas annulée)
		public bool OnValidating()
		{
			CancelEventArgs e = new CancelEventArgs();
			// Runs the Validating handlers directly, without any change of focus.
			OnValidating(e);
			return !e.Cancel;
		}

		protected void OnDataChanged(EventArgs e)
		{
			DataChanged?.Invoke(this, e);
		}
	}
}
