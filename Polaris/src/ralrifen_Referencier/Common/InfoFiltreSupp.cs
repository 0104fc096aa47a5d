/*
 * Holds one extra filter as a single string, Filtre.
 */
namespace ralrifen_Referencier.Common
{
	public class InfoFiltreSupp
	{
		public string Filtre { get; set; }
	}
}
