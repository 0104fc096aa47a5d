/*
 * A Label type for these forms, with nothing added.
 */
using System.Windows.Forms;

namespace AvForm
{
	public class VCtrlLabel : Label
	{
	}
}
