using System;
using System.Windows.Forms;

namespace Listes
{
	// Une cellule d'une ligne : sa donnée, son apparence (1 : ligne en quarantaine) et sa case à cocher
	public class BListViewData
	{
		public object donnee = "";
		public int Apparence;
		public CheckState Check = CheckState.Unchecked;
		private object _Tag;

		// Donnée de l'appelant ; un CheckState donne l'état de la case à cocher
		public object Tag
		{
			get { return _Tag; }
			set
			{
				_Tag = value;
				// Only a CheckState tag also sets Check; any other tag leaves Check as it was.
				if (value is CheckState)
					Check = (CheckState)value;
			}
		}

		public object Donnee
		{
			get { return donnee; }
			// DBNull from a data source is stored as null, so Text then gives an empty string.
			set { donnee = value is DBNull ? null : value; }
		}

		public object Donnees
		{
			get { return donnee; }
		}

		public long Int64
		{
			get { return BListView.ConvertEntier(donnee); }
			set { donnee = value; }
		}

		public double Double
		{
			get { return BListView.ConvertDouble(donnee); }
			set { donnee = value; }
		}

		public string Text
		{
			get { return Convert.ToString(donnee) ?? ""; }
		}
	}
}
