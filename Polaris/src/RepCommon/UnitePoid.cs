/*
 * Two weight units, gr and kg, with implicit values 0 and 1.
 */
namespace RepCommon
{
	public enum UnitePoid
	{
		gr,
		kg
	}
}
