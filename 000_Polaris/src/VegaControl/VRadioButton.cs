using System.Windows.Forms;

namespace VegaControl
{
	public class VRadioButton : RadioButton
	{
	}
}
