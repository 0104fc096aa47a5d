using System.Windows.Forms;

namespace VegaControl
{
	public class VRadioButton : RadioButton
	{
		private ImageList _ImageList;
		private int _ImageIndex = -1;

		// Mono ne sait pas dessiner un bouton qui a une liste d'images sans index : la liste ne lui est donnée qu'avec un index
		public new ImageList ImageList
		{
			get { return _ImageList; }
			set
			{
				_ImageList = value;
				// Reapplies the stored index, so the base only gets the list when the index is 0
				// or more.
				ImageIndex = _ImageIndex;
			}
		}

		public new int ImageIndex
		{
			get { return _ImageIndex; }
			set
			{
				_ImageIndex = value;
				// The base list is set or cleared before the base index is assigned.
				base.ImageList = value >= 0 ? _ImageList : null;
				base.ImageIndex = value;
			}
		}
	}
}
