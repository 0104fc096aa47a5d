/*
 * Displays an update step and a progress bar; both setters re-post themselves through BeginInvoke
 * when called off the UI thread, and showing the form sets Program.GeneralSignal.
 */
using System;
using System.Windows.Forms;

namespace update
{
	public partial class FrontEndUpdate : Form
	{
		public FrontEndUpdate()
		{
			InitializeComponent();
		}

		public string Step
		{
			set
			{
				if (InvokeRequired)
				{
					BeginInvoke(new Action(() => Step = value));
					return;
				}
				lblStep.Text = value;
			}
		}

		public int Progress
		{
			set
			{
				if (InvokeRequired)
				{
					BeginInvoke(new Action(() => Progress = value));
					return;
				}
				// Clamped instead of throwing: 150 on 0–100 gives 100.
				pbProgress.Value = Math.Max(pbProgress.Minimum, Math.Min(pbProgress.Maximum, value));
			}
		}

		private void FrontEndUpdate_Shown(object sender, EventArgs e)
		{
			Program.GeneralSignal.Set();
		}
	}
}
