using TemplateObjet;
using ManagedReports.Cron;
using LoadResources;

namespace cyvaVia
{
    /// <summary>
    /// Sérialisation de la configuration pour le calcul des résultats des gueltes
    /// </summary>
    public class CronArgsGueltes : SerializableXml<CronArgsGueltes>
    {
        /// <summary>
        /// Options de sortie du rapport des résultats de gueltes
        /// </summary>
        public CronArgsReport ReportOptions = new CronArgsReport();
        /// <summary>
        /// Options de calcul des résultats de gueltes
        /// </summary>
        public ResultsGueltesOptions GueltesOptions = new ResultsGueltesOptions();

        public CronArgsGueltes()
        {
            // Default report name, set in the constructor so any value assigned afterwards
            // replaces it. The brace tokens stay literal here and no code here fills them.
            ReportOptions.Name = LoadPack.ProductName + "-" + LoadPack.Translate("Résultats des gueltes") + "-{y}-{m}-{d}-{h}-{i}";
        }
    }
}
