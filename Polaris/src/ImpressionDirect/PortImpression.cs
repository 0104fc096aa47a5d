namespace ImpressionDirect
{
	// Le port d'un périphérique de la caisse (imprimante, afficheur) : ici le fichier où l'écrit son remplaçant (stubs/)
	public class PortImpression
	{
		public string Fichier { get; set; }

		public bool IsParametrage
		{
			// Null and empty both mean the port is unset.
			get { return !string.IsNullOrEmpty(Fichier); }
		}
	}
}
