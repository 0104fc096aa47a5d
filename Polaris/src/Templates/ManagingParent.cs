using Listes;

namespace Templates
{
	// Ce que les fenêtres de choix rendent à leur appelant
	public class ManagingParent
	{
		/// <summary>
		/// Signature of the handler that receives a selection made in a list.
		/// </summary>
		public delegate void SelectEventHandler(object source, BrowseEventDataArgs e);
	}
}
