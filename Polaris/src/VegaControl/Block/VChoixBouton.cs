namespace VegaControl.Block
{
	// Bouton d'en-tête d'un panneau, avec son information
	public class VChoixBouton : ZalvarenControl.VButton
	{
		/// <summary>
		/// Empty rather than null until it is set.
		/// </summary>
		public string TitreInfo { get; set; } = "";
	}
}
