/*
 * Declares the delegates for the list events and callbacks. TTreeFormat and ListDelegateOrder take
 * ref parameters, so a handler can replace the caller's sub-format and quarantine arrays or the
 * selected row itself.
 */
namespace Listes
{
	// Les délégués des listes
	public delegate void EventData(object sender, BrowseEventDataArgs e);
	public delegate void EventBrowse(object sender, EventBrowseArgs e);
	public delegate void PIcone(object sender, BListViewItem Item, int Colonne);
	public delegate object[] TTreeFormat(global::Browse.Browse sender, object[] values, ref object[] SubFormat, ref object[] Quarantaine);
	public delegate void ListDelegateOrder(ref BListViewItem Selected, BListViewItemCollection Items);
	public delegate void PEventDataTotal(object sender, EventDataTotalArgs e);
	public delegate void PEventAddColonneTaille(object sender, BrowseEventColonnneTaille e);
}
