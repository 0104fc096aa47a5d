using System.Windows.Forms;

namespace AvForm
{
	// Boîte d'attente montrée sur l'erreur d'un contrôle : l'information du journal y est ajoutée quand il y en a une
	public partial class VBoxForm : VForm
	{
		public VBoxForm(VCtrlHotSpot HotSpot)
		{
			InitializeComponent();
		}

		public VBoxForm VForm
		{
			get { return this; }
		}

		public T FindControlByName<T>(string Nom) where T : Control
		{
			Control[] trouves = Controls.Find(Nom, true);
			return trouves.Length > 0 ? trouves[0] as T : null;
		}
	}
}
