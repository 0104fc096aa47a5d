/*
 * XML-serializable device settings. Each port starts as an empty PortImpression, whose
 * IsParametrage stays false until its Fichier is set.
 */
using TemplateObjet;

namespace ImpressionDirect
{
	// Les périphériques de la caisse (paramètre OptionIDirect)
	public class OptionIDirect : SerializableXml<OptionIDirect>
	{
		public PortImpression PortTicket { get; set; } = new PortImpression();
		public PortImpression PortCheque { get; set; } = new PortImpression();
		public PortImpression PortAfficheur { get; set; } = new PortImpression();
		public bool EditeTicketCP_Carte { get; set; }
	}
}
