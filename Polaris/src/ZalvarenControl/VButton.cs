using System.Windows.Forms;
using Listes;

namespace ZalvarenControl
{
	// Bouton du poste de travail, image prise du pack d'icônes
	public class VButton : Button, IListBouton
	{
		private string _ImageFromIconPack = "";

		public int IconSize { get; set; } = 16;
		public bool MultiLineLabel { get; set; }

		public string ImageFromIconPack
		{
			get { return _ImageFromIconPack; }
			set
			{
				_ImageFromIconPack = value;
				// A null or empty name keeps the current Image. It does not clear it.
				if (!string.IsNullOrEmpty(value))
					Image = LoadResources.LoadPack.GetImage(value);
			}
		}
	}
}
