/*
 * Declares a plugin named CleanBase that publishes a single cron task entry, handing
 * PluginCronTache the TacheTFS type, translated labels, an options type name and one licence
 * right.
 */
using TemplateObjet;
using PlugIns;
using RepCommon;
using LoadResources;

namespace solreVo
{
    public class PlugInfos : Plugin
    {
        protected override string GetName()
        {
            return "CleanBase";
        }

        protected override PluginEntry[] GetEntries()
        {
            // The single licence right is passed along with the task entry.
            IOLicence.CSTRights[] rights = { IOLicence.CSTRights.SuppressionMagasinAlpine };

            return new PluginEntry[1] 
            { 
                new PluginCronTache(
                    LoadPack.Translate("Travaux de fin de saison"), 
                    typeof(TacheTFS),
                    "CleanBase.CleanOptions, CleanBase", LoadPack.Translate("Historiques"), rights
                    )
            };
        }
    }
}
