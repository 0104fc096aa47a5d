/*
 * User control base whose UpdateIU hook does nothing unless overridden.
 */
using System.Windows.Forms;

namespace VegaControl
{
	public class VUserControl : UserControl
	{
		public virtual void UpdateIU(TemplateObjet.UserConfort UserConfort)
		{
		}
	}
}
