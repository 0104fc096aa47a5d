using RepGestionBase;

namespace ImpressionDirect
{
	// Impression directe : les périphériques du poste, lus du paramètre OptionIDirect à l'ouverture de la caisse
	public static class ParamIDirect
	{
		/// <summary>
		/// Holds the default devices until Charge runs; Charge replaces the whole object.
		/// </summary>
		public static OptionIDirect OptionIDirect { get; private set; } = new OptionIDirect();

		public static void Charge(ContexteMetier Contexte)
		{
			string xml = Contexte.UserParams.GetParametre("OptionIDirect");
			// A missing or empty parameter resets to the defaults instead of being parsed.
			OptionIDirect = string.IsNullOrEmpty(xml) ? new OptionIDirect() : (OptionIDirect)OptionIDirect.LoadFromXMLWithError(xml);
		}
	}
}
