using System.Windows.Forms;
using RepCommon.Constantes;

namespace SqlPhotosCollection
{
	// Les photos d'une séquence (NoDiaporama) : le contrôle garde le numéro de la séquence.
	public class Diaporama : Panel
	{
		/// <summary>
		/// Nullable, so the control can exist before it has a sequence number.
		/// </summary>
		public long? NoDiaporama { get; set; }
		public DiaporamaModifiableState Modifiable { get; set; }
		public bool OnePictureOnly { get; set; }
		public int PhotosSizeMax { get; set; }
		public RepPriorities RepPriorities { get; set; }
		public int SlideTime { get; set; }
		public string TitleDiaporamaByDefault { get; set; }
	}
}
