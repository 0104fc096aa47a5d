using System.Windows.Forms;

namespace VegaControl
{
	/// <summary>
	/// A CheckBox that only adds ImageFromIconPack.
	/// </summary>
	public class VCheckBox : CheckBox
	{
		// Icône du paquet d'icônes (aucune si null)
		public string ImageFromIconPack { get; set; }
	}
}
