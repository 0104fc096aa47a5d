using System.Windows.Forms;

namespace AvForm
{
	// Les fenêtres du poste de travail : Manager.MainWindow, la fenêtre principale, sur le fil de laquelle les traitements s'achèvent
	public class WindowsManager
	{
		/// <summary>
		/// One shared instance; MainWindow stays null until it is set.
		/// </summary>
		public static readonly WindowsManager Manager = new WindowsManager();

		public Form MainWindow { get; set; }
	}
}
