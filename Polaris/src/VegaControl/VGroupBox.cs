/*
 * GroupBox subclass with no members of its own.
 */
using System.Windows.Forms;

namespace VegaControl
{
	public class VGroupBox : GroupBox
	{
	}
}
