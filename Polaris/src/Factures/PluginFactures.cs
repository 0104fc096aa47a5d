/*
 * Registers the invoicing features with the host: a menu entry under Sales that opens the
 * Facturation form, and a cron task that prints invoices, whose settings ArgsPrintFacturesConf
 * edits when found by its name string. Both require the Fonction_Facturation right.
 */
using PlugIns;
using IOLicence;

namespace Factures
{
	public class PluginFactures : PlugIns.Plugin
	{
		#region methodes virtuelles des plugins

		protected override PluginEntry[] GetEntries()
		{
			string Titre1 = LoadResources.LoadPack.Translate("&Ventes") + "|";
			return new PluginEntry[]
			{
				new AvForm.VFormPluginEntry("+" + Titre1+"S&oldes" , Titre1 + LoadResources.LoadPack.Translate("&Facturation") , "facture_" , typeof(Factures.Facturation.Facturation) , new CSTRights[] {CSTRights.Fonction_Facturation}),
				new PluginCronTache(LoadResources.LoadPack.Translate("Édition des factures"), typeof(EditionsSpec.Cron.CronEditFactures), "Factures.Facturation.ArgsPrintFacturesConf", LoadResources.LoadPack.Translate("Editions"), CSTRights.Fonction_Facturation)
			};
		}
		#endregion
	}
}
