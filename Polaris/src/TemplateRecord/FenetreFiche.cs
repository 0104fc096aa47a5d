/*
 * Shows one RecordMetier as a window: the record sits at 8,8, the window is sized around it, its
 * title is read on load, and saving closes the window only when Enregistre accepts the data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AvForm;

namespace TemplateRecord
{
	// La fenêtre d'une fiche : la fiche, Enregistrer et Annuler
	public partial class FenetreFiche : VForm, IBrowseRecordFormTemplateContainer
	{
		private RecordMetier _Fiche;

		public FenetreFiche(RecordMetier Fiche)
		{
			InitializeComponent();
			_Fiche = Fiche;
			Fiche.Location = new Point(8, 8);
			Controls.Add(Fiche);
			// For example, a 200×100 record gives a 260×152 client area.
			ClientSize = new Size(Math.Max(Fiche.Width + 16, 260), Fiche.Height + 52);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Text = _Fiche.Titre;
		}

		public IBrowseRecordFormTemplate GetContain()
		{
			return _Fiche;
		}

		private void vButtonEnregistrer_Click(object sender, EventArgs e)
		{
			if (_Fiche.Enregistre())
				Close();
		}

		private void vButtonAnnuler_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
