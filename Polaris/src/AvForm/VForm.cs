using System;
using System.Drawing;
using System.Windows.Forms;

namespace AvForm
{
	// Fenêtre du poste de travail : ouverte au-dessus de sa propriétaire (ShowOwned), qui reprend la main à sa fermeture (ApresParentReactive),
	// avec une boîte à outils intégrée sur son côté (OpenIntegratedToolbox)
	public class VForm : Form
	{
		public event EventHandler ApresParentReactive;

		private Form _Toolbox;
		protected VegaControl.VTooltip vToolTip = new VegaControl.VTooltip();

		public void ShowOwned(Form Proprietaire)
		{
			// Already shown: nothing changes, neither owner nor position.
			if (Visible)
				return;
			Owner = Proprietaire;
			StartPosition = Proprietaire == null ? FormStartPosition.CenterScreen : FormStartPosition.Manual;
			if (Proprietaire != null)
			{
				// Centrée sur sa propriétaire, sans sortir de l'écran
				Rectangle ecran = Screen.FromControl(Proprietaire).WorkingArea;
				// Owner at x 100, width 800, form width 400 gives x 300; the result is then held
				// between the screen's left edge and its right edge minus the width.
				Location = new Point(Math.Max(ecran.Left, Math.Min(ecran.Right - Width, Proprietaire.Left + (Proprietaire.Width - Width) / 2)),
					Math.Max(ecran.Top, Math.Min(ecran.Bottom - Height, Proprietaire.Top + (Proprietaire.Height - Height) / 2)));
			}
			Show(Proprietaire);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// The toolbox is closed before the base handlers run; the owner is activated only
			// after them.
			CloseIntegratedToolbox(null);
			base.OnFormClosed(e);
			// The owner may already be closed when this window closes.
			if (Owner != null && !Owner.IsDisposed)
				Owner.Activate();
			ApresParentReactive?.Invoke(this, EventArgs.Empty);
		}

		public void OpenIntegratedToolbox(string Titre, Func<Control, Control> Creation, Action<Control> Ouverture)
		{
			// Only one toolbox at a time: any open one is closed first.
			CloseIntegratedToolbox(null);
			Control contenu = Creation(this);
			// Placed against this window's right edge, at its height, wide enough for the content.
			_Toolbox = new Form
			{
				Text = Titre,
				FormBorderStyle = FormBorderStyle.SizableToolWindow,
				ShowInTaskbar = false,
				StartPosition = FormStartPosition.Manual,
				Location = new Point(Right, Top),
				Size = new Size(contenu.Width + 16, Height),
				BackColor = VegaControl.Block.MetroColor.FondFoncer()
			};
			// Fermée par l'utilisateur, elle n'est plus à fermer
			_Toolbox.FormClosed += (sender, e) =>
			{
				// The close is deferred, so by the time it runs _Toolbox may be a newer toolbox;
				// only the same one is forgotten.
				if (_Toolbox == sender)
					_Toolbox = null;
			};
			// Le contenu prend le fond sombre de la boîte et les préférences d'affichage de l'utilisateur
			(contenu as VegaControl.VUserControl)?.UpdateIU(new TemplateObjet.UserConfort());
			contenu.Dock = DockStyle.Fill;
			_Toolbox.Controls.Add(contenu);
			_Toolbox.Show(this);
			// Ouverture runs once the toolbox is shown.
			Ouverture?.Invoke(contenu);
		}

		public void CloseIntegratedToolbox(Control Contenu)
		{
			if (_Toolbox != null)
			{
				Form toolbox = _Toolbox;
				_Toolbox = null;
				// Field cleared before the deferred close, so a second call or reopening does not
				// close this toolbox twice.
				toolbox.BeginInvoke(new Action(toolbox.Close));
			}
		}
	}
}
