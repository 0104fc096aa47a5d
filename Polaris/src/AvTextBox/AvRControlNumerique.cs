using System.ComponentModel;
using Listes;
using LoadResources;

namespace AvTextBox
{
	// Éditeur d'un nombre dans une cellule : sa valeur est un decimal, null si la saisie est vide.
	public class AvRControlNumerique : EditBoxSaisie
	{
		public override object Donnee
		{
			get { return Lit(); }
			// Written with the current culture, the same one Lit reads with, so a value reads back
			// unchanged.
			set { _TextBox.Text = value == null ? "" : string.Format(LoadPack.CurrentCulture, "{0}", value); }
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			// Blank text is accepted as null; non-blank text that is not a number keeps the focus
			// in the cell.
			e.Cancel = _TextBox.Text.Trim() != "" && Lit() == null;
			base.OnValidating(e);
		}

		// Le nombre saisi, null si le texte n'en est pas un (la vérification le lit ici : Donnee peut être redéfini)
		private object Lit()
		{
			decimal valeur;
			// Number allows sign, thousands separators and decimal point, but no currency sign or
			// exponent.
			return decimal.TryParse(_TextBox.Text, System.Globalization.NumberStyles.Number, LoadPack.CurrentCulture, out valeur) ? (object)valeur : null;
		}
	}
}
