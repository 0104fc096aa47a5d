using System.Windows.Forms;

namespace ZalvarenControl
{
	// Entrée de menu ; ActiveChecked : elle montre son état coché
	public class VMenuItem : MenuItem
	{
		public VMenuItem(string Text) : base(Text)
		{
		}

		/// <summary>
		/// Only stored here. The base Checked property is not touched.
		/// </summary>
		public bool ActiveChecked { get; set; }
	}
}
