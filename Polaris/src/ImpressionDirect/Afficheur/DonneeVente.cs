namespace ImpressionDirect.Afficheur
{
	// Une ligne envoyée à l'afficheur client : un article ou un total
	public class DonneeVente
	{
		/// <summary>
		/// True for the total line, false for an article line.
		/// </summary>
		public bool Total { get; set; }
		public string Symbole { get; set; }
		public decimal PrixTotal { get; set; }
		public string Text { get; set; }
	}
}
