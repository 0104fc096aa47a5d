using System.Windows.Forms;

namespace AvForm
{
	// Texte riche en lecture seule
	public class VCtrlRValRichTexte : RichTextBox
	{
		public VCtrlRValRichTexte()
		{
			// Read-only from construction; code can still set the text.
			ReadOnly = true;
		}
	}
}
