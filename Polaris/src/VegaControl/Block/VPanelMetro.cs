namespace VegaControl.Block
{
	// Panneau de gauche des fenêtres (les choix)
	public class VPanelMetro : VPanel
	{
	}
}
