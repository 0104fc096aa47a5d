using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using RepGestionSQL;

namespace LienSGBDM.UIs
{
	// Zone de saisie d'une colonne (Champs) d'une table : la casse de son affichage, et un texte d'aide tant qu'elle est vide.
	public class SchemaTextBox : TextBox
	{
		public enum TAffichage
		{
			NORMAL,
			MAJPremLettres,
			MAJTotale,
			MINUSCULE
		}

		private TAffichage _Affichage = TAffichage.NORMAL;
		private Label _Interieur = new Label();

		public string Champs { get; set; }
		public DescriptionTable FileSchema { get; set; }
		public bool ForceColor { get; set; }
		public bool SupportTransparency { get; set; }

		public SchemaTextBox()
		{
			_Interieur.AutoSize = true;
			// The hint is a child label laid over the text area. Clicking it gives the focus to
			// the box.
			_Interieur.Location = new Point(1, 1);
			_Interieur.ForeColor = SystemColors.GrayText;
			_Interieur.Visible = false;
			_Interieur.Click += (sender, e) => Focus();
			Controls.Add(_Interieur);
		}

		public TAffichage Affichage
		{
			get { return _Affichage; }
			set
			{
				_Affichage = value;
				_AppliqueAffichage();
			}
		}

		// Texte affiché en gris tant que la zone est vide et n'a pas le focus
		public string TextInterieur
		{
			get { return _Interieur.Text; }
			set
			{
				_Interieur.Text = value;
				_AfficheInterieur();
			}
		}

		private static string _Casse(string Texte, TAffichage Affichage)
		{
			switch (Affichage)
			{
				case TAffichage.MAJTotale:
					return Texte.ToUpper();
				case TAffichage.MINUSCULE:
					return Texte.ToLower();
				case TAffichage.MAJPremLettres:
					StringBuilder texte = new StringBuilder(Texte);
					for (int i = 0; i < texte.Length; i++)
					{
						// Capitalises the first letter and any letter after a space, hyphen,
						// apostrophe, tab or line break, leaving other letters as they are:
						// "jean-paul d'arc" gives "Jean-Paul D'Arc".
						if (i == 0 || " -'’\t\r\n".IndexOf(texte[i - 1]) >= 0)
						{
							texte[i] = char.ToUpper(texte[i]);
						}
					}
					return texte.ToString();
			}
			return Texte;
		}

		// Vrai quand la casse a changé le texte : le nouveau texte a alors déjà levé TextChanged
		private bool _AppliqueAffichage()
		{
			string texte = _Casse(Text, _Affichage);
			// An unchanged text ends the recursion: setting Text below calls OnTextChanged again,
			// which then finds the text already cased.
			if (texte == Text)
			{
				return false;
			}
			// The selection is restored after the text is replaced.
			int debut = SelectionStart;
			int longueur = SelectionLength;
			Text = texte;
			Select(debut, longueur);
			return true;
		}

		private void _AfficheInterieur()
		{
			// The background color is copied so that the hint blends into the box.
			_Interieur.BackColor = BackColor;
			_Interieur.Visible = _Interieur.Text != "" && TextLength == 0 && !Focused;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			// When casing replaced the text, the nested call has already raised the event;
			// returning here prevents a second one for the text before casing.
			if (_AppliqueAffichage())
			{
				return;
			}
			_AfficheInterieur();
			base.OnTextChanged(e);
		}

		protected override void OnEnter(EventArgs e)
		{
			// The hint is hidden on entry, even when the box is empty.
			_Interieur.Visible = false;
			base.OnEnter(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			// The hint comes back only if the box is still empty.
			base.OnLeave(e);
			_AfficheInterieur();
		}
	}
}
