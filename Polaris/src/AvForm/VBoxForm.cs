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

		// Un contrôle ou un composant de la boîte, par son nom
		public T FindControlByName<T>(string Nom) where T : class
		{
			// Private instance field with that name; null when there is none or it is not a T.
			return GetType().GetField(Nom, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(this) as T;
		}
	}
}
