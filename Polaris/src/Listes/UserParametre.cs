using System.Windows.Forms;
using TemplateObjet;

namespace Listes
{
	// Le panneau des paramètres d'une liste, ouvert sur le côté de sa fenêtre
	public class UserParametre : UserControl
	{
		protected BListView _BListView;

		public UserParametre()
		{
			BackColor = VegaControl.Block.MetroColor.FondFoncer();
		}

		/// <summary>
		/// Called before the panel opens, with the list's preferences. It does nothing here.
		/// </summary>
		public virtual void UpdateIU(UserConfort UserConfort)
		{
		}
	}
}
