using System;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;
using static RepGestionBase.Utilitaire.TacheCron;

namespace CronDesigner.LocalControls
{
	// Le message qui porte le résultat d'une tâche : ses destinataires (séparés par ;) et son objet.
	public partial class UMessageModeleConf : UserControl
	{
		public UMessageModeleConf()
		{
			InitializeComponent();
		}

		public void SetValue(EditFactureArgs Args)
		{
			textBoxDestinataires.Text = Args.EmailAddress;
			textBoxObjet.Text = Args.EmailSubject;
		}

		public void GetValue(EditFactureArgs Args)
		{
			// Values are stored trimmed. CheckData splits the raw text, so spaces around ';' are
			// accepted.
			Args.EmailAddress = textBoxDestinataires.Text.Trim();
			Args.EmailSubject = textBoxObjet.Text.Trim();
		}

		// Au moins un destinataire, chacun une adresse valide
		public bool CheckData()
		{
			// Empty and blank pieces are dropped, so "a; ;b" gives two addresses.
			string[] adresses = textBoxDestinataires.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).Where(a => a != "").ToArray();
			if (adresses.Length == 0)
				return false;
			try
			{
				// The MailAddress constructor throws FormatException on an invalid address. The
				// object itself is discarded.
				foreach (string adresse in adresses)
					new MailAddress(adresse);
				return true;
			}
			catch (FormatException)
			{
				return false;
			}
		}
	}
}
