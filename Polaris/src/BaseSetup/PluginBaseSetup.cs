using AvForm;
using IOLicence;
using PlugIns;

namespace BaseSetup
{
	// Les fenêtres de BaseSetup dans le menu : les collections et les sociétés (la fenêtre demande le droit Write pour les modifier)
	public class PluginBaseSetup : Plugin
	{
		protected override PluginEntry[] GetEntries()
		{
			// '|' separates menu levels and '&' marks the access key. The empty rights arrays ask
			// for no rights at menu level.
			return new PluginEntry[]
			{
				new VFormPluginEntry("BaseSetup", "&Paramètres|&Collections", "paramCollection", typeof(ParamCollections), new CSTRights[0]),
				new VFormPluginEntry("BaseSetup", "&Paramètres|&Sociétés", "paramSociete", typeof(ParamSocietes), new CSTRights[0])
			};
		}
	}
}
