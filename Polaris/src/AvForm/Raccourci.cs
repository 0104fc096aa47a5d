using System.Windows.Forms;

namespace AvForm
{
	// Le contrôle qui reçoit la saisie du clavier (et du lecteur de codes barres) de sa fenêtre
	public static class Raccourci
	{
		public static void SetLink(Control Ctrl)
		{
			// A control outside any form only gets Focus.
			if (Ctrl.FindForm() != null)
				Ctrl.FindForm().ActiveControl = Ctrl;
			Ctrl.Focus();
		}
	}
}
