using System;

namespace Listes
{
	// Ce que la liste va faire (création, modification, suppression, sélection) : Cancel l'en empêche.
	public class BrowseEventDataArgs : EventArgs
	{
		public bool Cancel { get; set; }
		public object Reference { get; }
		public object[] Nos { get; }
		public object[] Quarantaines { get; }
		public object BrowseContext { get; set; }

		/// <summary>
		/// For one row: Nos and Quarantaines stay null.
		/// </summary>
		public BrowseEventDataArgs(bool Cancel, object Reference)
		{
			this.Cancel = Cancel;
			this.Reference = Reference;
		}

		/// <summary>
		/// For several rows: Reference stays null.
		/// </summary>
		public BrowseEventDataArgs(bool Cancel, object[] Nos, object[] Quarantaines)
		{
			this.Cancel = Cancel;
			this.Nos = Nos;
			this.Quarantaines = Quarantaines;
		}
	}
}
