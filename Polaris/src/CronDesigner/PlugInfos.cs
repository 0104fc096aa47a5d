/*
 * Adds one menu entry under the translated Outils menu, which opens TachesAutomatisees for users
 * holding Fonction_TachesAutomatisees.
 */
using AvForm;
using CronDesigner.CronDesign;
using IOLicence;
using LoadResources;
using PlugIns;

namespace CronDesigner
{
	public class PlugInfos : Plugin
	{
		protected override PluginEntry[] GetEntries()
		{
			// The trailing | joins the parent and entry labels into one path.
			string Titre1 = LoadPack.Translate("&Outils") + "|";
			return new PluginEntry[]
			{
				new VFormPluginEntry("+" + Titre1 + "&Automatisation", Titre1 + LoadPack.Translate("&Tâches automatisées"), "taches_", typeof(TachesAutomatisees), new CSTRights[] { CSTRights.Fonction_TachesAutomatisees })
			};
		}
	}
}
