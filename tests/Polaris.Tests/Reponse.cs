using System;
using System.Linq;
using System.Windows.Forms;

namespace Polaris.Tests
{
	// Answers the next message box of this process as its user clicks one of its buttons: a timer of the UI thread,
	// which ticks inside the box's modal loop, gives the box its result (no focus or window manager involved).
	public sealed class Reponse : IDisposable
	{
		/// <summary>
		/// Ticks every 50 ms until a box is found.
		/// </summary>
		readonly Timer _Timer = new Timer { Interval = 50 };

		// The title of the box answered, null while none was
		public string Titre { get; private set; }

		public Reponse(DialogResult Resultat)
		{
			_Timer.Tick += (sender, e) =>
			{
				// A message box's form is a modal one whose type is declared inside MessageBox.
				Form boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.GetType().DeclaringType == typeof(MessageBox));
				if (boite != null)
				{
					// Stopped before answering, so a later box of the same scope is left alone.
					_Timer.Stop();
					Titre = boite.Text;
					boite.DialogResult = Resultat;
				}
			};
			_Timer.Start();
		}

		public void Dispose()
		{
			_Timer.Dispose();
		}
	}
}
