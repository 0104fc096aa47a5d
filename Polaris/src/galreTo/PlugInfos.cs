/*
 * Registers the AGFSFD data export as a scheduled task plugin, under the Editions group, for users
 * with the Access right.
 */
using IOLicence;
using LoadResources;
using PlugIns;

namespace galreTo
{
	public class PlugInfos : Plugin
	{
		protected override PluginEntry[] GetEntries()
		{
			return new PluginEntry[] {
				new PluginCronTache(
					LoadPack.Translate("Exportation de données AGFSFD"),
					typeof(TacheAGFSFD),
					"",
					LoadPack.Translate("Editions"),
					CSTRights.Access)
			};
		}
	}
}
