using System.Windows.Forms;

namespace VegaControl
{
	public class VUserControl : UserControl
	{
	}
}
