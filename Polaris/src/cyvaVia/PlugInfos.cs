/*
 * Registers the plugin under the name cyvaVia. Its one entry is a scheduled task that runs
 * CronTaskGueltesResults, is listed under Editions and requires the Access right.
 */
using LoadResources;
using IOLicence;
using PlugIns;



namespace cyvaVia
{
    public class PlugInfos : Plugin
    {
        protected override string GetName()
        {
            return "cyvaVia";
        }


        protected override PluginEntry[] GetEntries()
        {
            return new PluginEntry[] {
					new PluginCronTache(
						LoadPack.Translate("Résultats des plans d'intéressements"),
						typeof(CronTaskGueltesResults),
						"Gueltes.ArgsGueltesResultsConf", //Permet de retrouver dans la config l'élément afférent
						LoadPack.Translate("Editions"),
						CSTRights.Access)
            };
        }
    }
}
