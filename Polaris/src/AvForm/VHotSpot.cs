/*
 * Holds ControlError, the error kind that one VCtrlHotSpot constructor takes.
 */
namespace AvForm
{
	public static class VHotSpot
	{
		public enum ControlError
		{
			DataVide
		}
	}
}
