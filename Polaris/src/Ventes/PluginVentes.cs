/*
 * Registers the till window as a plugin entry under the translated Ventes | Caisse menu path, for
 * users holding the till function right.
 */
using AvForm;
using IOLicence;
using LoadResources;
using PlugIns;

namespace Ventes
{
    public class PluginVentes : Plugin
    {
        protected override PluginEntry[] GetEntries()
        {
            return new PluginEntry[]
            {
                new VFormPluginEntry("Ventes", LoadPack.Translate("&Ventes") + "|" + LoadPack.Translate("&Caisse"), "caisse_", typeof(FenetreVente), new CSTRights[] { CSTRights.Fonction_Caisse })
            };
        }
    }
}
