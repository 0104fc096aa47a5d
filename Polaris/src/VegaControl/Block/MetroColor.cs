using System.Drawing;

namespace VegaControl.Block
{
	// Les couleurs du thème « Metro » des panneaux
	public static class MetroColor
	{
		/// <summary>
		/// Dark background: opaque RGB 45, 45, 48.
		/// </summary>
		public static Color FondFoncer()
		{
			return Color.FromArgb(45, 45, 48);
		}
	}
}
