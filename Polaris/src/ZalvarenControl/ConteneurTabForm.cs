using System;
using System.Windows.Forms;

namespace ZalvarenControl
{
	// Onglets liés à une liste : ils suivent sa sélection
	public class ConteneurTabForm : TabControl
	{
		public event EventHandler ContextChanged;

		public void PublishContextChanged(object Source)
		{
			// Source is passed as the sender. Nothing happens when there are no subscribers.
			ContextChanged?.Invoke(Source, EventArgs.Empty);
		}
	}
}
