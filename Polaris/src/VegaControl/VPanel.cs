/*
 * Panel subclass with no members; VPanelMetro derives from it.
 */
using System.Windows.Forms;

namespace VegaControl
{
	public class VPanel : Panel
	{
	}
}
