/*
 * Puts a borderless TextBox over a list cell. Value, selection and focus pass straight through to
 * it, and each text change raises the editor's data-changed event.
 */
using System;
using System.Windows.Forms;

namespace Listes
{
	// Éditeur de texte d'une cellule.
	public class EditBoxSaisie : ControlSaisie
	{
		protected TextBox _TextBox = new TextBox();

		public EditBoxSaisie()
		{
			_TextBox.BorderStyle = BorderStyle.None;
			_TextBox.Dock = DockStyle.Fill;
			_TextBox.TextChanged += (sender, e) => OnDataChanged(e);
			Controls.Add(_TextBox);
			TailleMin = 20;
		}

		public override object Donnee
		{
			get { return _TextBox.Text; }
			// Convert.ToString turns null into an empty string, so assigning null clears the box,
			// and the getter always returns a string.
			set { _TextBox.Text = Convert.ToString(value); }
		}

		public override int SelectionStart
		{
			get { return _TextBox.SelectionStart; }
			set { _TextBox.SelectionStart = value; }
		}

		public override int SelectionLength
		{
			get { return _TextBox.SelectionLength; }
			set { _TextBox.SelectionLength = value; }
		}

		public override int TextLength
		{
			get { return _TextBox.TextLength; }
		}

		public override void SelectAll()
		{
			_TextBox.SelectAll();
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			_TextBox.Focus();
		}
	}
}
