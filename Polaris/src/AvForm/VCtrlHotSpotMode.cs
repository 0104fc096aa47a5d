/*
 * The display mode passed to VCtrlHotSpot's titled-message constructor; it has one value.
 */
namespace AvForm
{
	public enum VCtrlHotSpotMode
	{
		Warning
	}
}
