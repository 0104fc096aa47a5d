/*
 * A Button type for these forms, with no added behaviour.
 */
using System.Windows.Forms;

namespace AvForm
{
	public class VCtrlButton : Button
	{
	}
}
