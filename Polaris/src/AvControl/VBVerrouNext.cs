using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IOLicence;
using LoadResources;
using LienSGBDM;
using logger;
using Polaris;

namespace AvControl
{
	// Verrou d'un contrôle : coché, le contrôle est ouvert à la saisie ; seul un profil qui a le droit Droit l'ouvre.
	public class VBVerrouNext : CheckBox
	{
		private Control _ControlVerrouille;

		public CSTRights Droit { get; set; }
		public CSTRights Question { get; set; }
		public string ImageFromIconPack { get; set; }
		public object UMsgLogCSTRights { get; set; }
		// Faux : le verrou s'ouvre sans demander le droit (création)
		public bool Verification { get; set; } = true;

		public VBVerrouNext()
		{
			// Clicking no longer toggles the box by itself: OnClick alone decides whether the lock
			// opens.
			AutoCheck = false;
		}

		// Action passe quand le profil a le droit Droit ou le droit Validation ; sinon le refus est dit et noté au journal
		public static void Autorisation(ContexteFrontEnd Contexte, CSTRights Droit, CSTRights Validation, Form Proprietaire, ULog UMsgLog, Action Action)
		{
			Autorisation(Contexte, new List<QDroit> { new QDroit(Droit, Validation) }, Proprietaire, UMsgLog, Action, null);
		}

		// Chaque droit de Droits (ou sa validation) est demandé ; Refus suit un refus
		public static void Autorisation(ContexteFrontEnd Contexte, List<QDroit> Droits, Form Proprietaire, ULog UMsgLog, Action Action, Action Refus)
		{
			foreach (QDroit droit in Droits)
			{
				// No current user counts as a refusal; for each entry either of its two rights is
				// enough.
				if (Utilisateur.Courant == null || (!Utilisateur.Courant.ADroits(new[] { droit.Droit }) && !Utilisateur.Courant.ADroits(new[] { droit.Validation })))
				{
					UMsgLog?.Info(LoadPack.StringFormat("Droit {0} refusé", droit.Droit));
					MessageBox.Show(Proprietaire, LoadPack.StringFormat("Votre profil n'a pas le droit {0}.", droit.Droit), LoadPack.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					Refus?.Invoke();
					// Stops at the first refused right, so Action runs only when every entry
					// passes.
					return;
				}
			}
			Action();
		}

		public Control ControlVerrouille
		{
			get { return _ControlVerrouille; }
			set
			{
				_ControlVerrouille = value;
				if (value != null)
				{
					// The locked control takes the current lock state at once, not only on the
					// next change.
					value.Enabled = Checked;
				}
			}
		}

		protected override void OnClick(EventArgs e)
		{
			// Only opening is checked: closing is always allowed, and Verification false skips the
			// check.
			if (!Checked && Verification && (Utilisateur.Courant == null || !Utilisateur.Courant.ADroits(new CSTRights[] { Droit })))
			{
				MessageBox.Show(LoadPack.StringFormat("Votre profil n'a pas le droit {0}.", Droit), LoadPack.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				Checked = !Checked;
			}
			// Raised even after a refusal, so Click handlers run whether or not the state changed.
			base.OnClick(e);
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			if (_ControlVerrouille != null)
			{
				_ControlVerrouille.Enabled = Checked;
			}
			Invalidate();
			base.OnCheckedChanged(e);
		}

		// Un cadenas, ouvert quand le verrou l'est
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// Padlock centred on the box: for 20×20, the body is 10×7 at (5, 9) and the shackle
			// shifts 3 px right when open.
			int x = Width / 2 - 5, y = Height / 2 - 1;
			using (Pen pen = new Pen(Enabled ? ForeColor : SystemColors.GrayText, 2))
			{
				e.Graphics.DrawArc(pen, x + (Checked ? 5 : 2), y - 6, 6, 8, 180, 180);
				e.Graphics.FillRectangle(pen.Brush, x, y, 10, 7);
			}
		}
	}
}
