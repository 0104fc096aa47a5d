using System;
using System.Windows.Forms;

namespace TemplateObjet
{
	public static class BornesNumeriques
	{
		// Une valeur lue d'une ligne entre dans la boîte même hors de ses bornes : elles s'élargissent jusqu'à elle.
		public static void PrendValeur(this NumericUpDown Boite, decimal Valeur)
		{
			Boite.Minimum = Math.Min(Boite.Minimum, Valeur);
			Boite.Maximum = Math.Max(Boite.Maximum, Valeur);
			// Bounds widen first because Value outside Minimum..Maximum throws. With bounds
			// 0..100, a value of 150 sets Maximum to 150.
			Boite.Value = Valeur;
		}
	}
}
