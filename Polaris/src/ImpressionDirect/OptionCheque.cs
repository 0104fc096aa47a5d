using System;

namespace ImpressionDirect
{
	// Ce qu'imprime l'imprimante de chèques
	public class OptionCheque
	{
		/// <summary>
		/// Date prints in short form and Montant with two decimals.
		/// </summary>
		public DateTime Date { get; set; }
		public decimal Montant { get; set; }
		public string OrdreCheque { get; set; }
		public string Ville { get; set; }
	}
}
