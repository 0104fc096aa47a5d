/*
 * Produces one PDF results report for each incentive plan picked by the configured filter, sends
 * them as attachments with a fixed HTML message, then deletes the temporary files. Plan numbers
 * are read from planguelte with the filter's SQL appended. Each plan is loaded through
 * ManageGuelte, turned into a report data set, rendered by PrintableFormater and then PDF into a
 * temp file, and queued with its attachment name. Once every plan is done, the collected files go
 * out in a single SendFiles call. The finally block removes them whether sending succeeded or not.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Globalization;

using LoadResources;
using RepGestionBase;
using RepGestionSQL;
using VReport.ReportDatas;
using VReport.Formaters;
using VReport.Renderer;
using ralrifen_Systeme.Utilitaire;


using System.Text;
namespace cyvaVia
{
    public class CronTaskGueltesResults : CronTacheWithArgs<CronArgsGueltes>
    {
        /// <summary>
        /// Any failure while querying or rendering ends the run by throwing, so nothing is sent.
        /// Temp files already written are still deleted by the outer finally. OutArgs.Message is
        /// only cleared on normal completion.
        /// </summary>
        protected override void Run(ContexteReplicateur ctx, CronTache.CronTacheRunOutArgs OutArgs) {
            RepDaemon.RepDaemon Daemon = (RepDaemon.RepDaemon)ctx.Daemon;
            OutArgs.IsError = false;

            // Files and AttachementName are parallel lists: index i in both describes the same
            // report, because they are only appended together once a render succeeds.
            List<string> Files = new List<string>();
            List<string> AttachementName = new List<string>();

            CultureInfo culture = CultureInfo.GetCultureInfoByIetfLanguageTag(_Configuration.ReportOptions.RenderCultureCode);



            try {
                try {
                    List<string> NoGueltes = new List<string>();
                    string SQLQuery = "SELECT no_planguelte FROM planguelte";

                    Filters.UserFilterComponent C = ctx.CreateFilter("");
                    C.XMLFilter = _Configuration.ReportOptions.Filters;
                    // The WHERE clause is added only when the filter yields non-empty SQL, so an
                    // empty filter selects every plan.
                    C.FilterQuery(SQLQuery);
                    if (C.SQLFilter != "")
                        SQLQuery += " WHERE " + C.SQLFilter;

                    SQLDirectReader Reader = new SQLDirectReader(ctx.Pool, SQLQuery);
                    // The scalar-list handler fills the NoGueltes list passed in the args array,
                    // one string per returned row.
                    Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLDirectReader.ReadScalarListStringDataTraitment);
                    Reader.Execute(ctx.ProgressTraitment, new object[] { NoGueltes });

                    foreach (string NoGuelte in NoGueltes) {
                        ManageGuelte Gueltes = new ManageGuelte(ctx.UserParams);
                        Gueltes.LoadFromNoPlanGuelte(ctx.ProgressTraitment, ctx.Pool, NoGuelte);


                        DataSet _report = Gueltes.GetReportDataSet(ctx, ctx.UserParams.XmlFilter, _Configuration.GueltesOptions);


                        // A plan whose data set is null is skipped silently and gets no
                        // attachment.
                        if (_report != null) {
                            // Report options are applied to the data set before formatting, so
                            // they shape the rendered output.
                            _Configuration.ReportOptions.ApplyOptions(_report.Report);

                            PrintableFormater PFormater = new PrintableFormater();
                            PFormater.Render(_report);
                            string OutFilename = Daemon.GetNewTmpFilename();

                            try {
                                PDF PDFrenderer = new PDF(PFormater);
                                _Configuration.ReportOptions.AdvFormat(PDFrenderer, PFormater);
                                PDFrenderer.Render(ctx.ProgressTraitment, ctx.UserParams, OutFilename, "", false);
                                Files.Add(OutFilename);
                                AttachementName.Add(LoadPack.StringFormat("Rapport intéressements «{0}»", Gueltes.LibellePlan) + ".pdf");
                            }
                            catch (Exception ex) {
                                // This exception is wrapped again by the outer catch, so the
                                // original error sits two levels deep in InnerException.
                                throw new Exception(LoadPack.StringFormat("Erreur lors du rendu du résultat du plan de guelte «{0}»", Gueltes.LibellePlan), ex);
                            }
                        }
                    }
                }
                catch (Exception ex) {
                    throw new Exception(LoadPack.Translate("Erreur lors du calcul du résultat du plan d'intéressements !"), ex);
                }



                StringBuilder msg = new StringBuilder();
                msg.AppendLine("<p class=\"hello\">");
                msg.AppendLine(LoadPack.Translate("Bonjour,"));
                msg.AppendLine("</p>");
                msg.AppendLine("<p>");
                msg.AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire les résultats d'un ou plusieurs plans d'intéressements.", LoadPack.ProductName));
                msg.AppendLine("</p>");
                msg.AppendLine("<p>");
                msg.AppendLine(LoadPack.Translate("Le calcul étant terminé, vous en trouverez, jointes à ce message électronique, des copie au format PDF des résultats."));
                msg.AppendLine("</p>");
                msg.AppendLine("<p class=\"sign\">");
                msg.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
                msg.AppendLine("</p>");

                string subject = _Configuration.ReportOptions.EmailSubject;
                // An empty configured subject falls back to the default translated subject.
                if (subject == string.Empty)
                    subject = LoadPack.StringFormat("Vos rapports d'intéressements sont prêts !", LoadPack.ProductName);


                base.SendFiles(ctx,
                    _Configuration.ReportOptions.FTP_URL,
                    _Configuration.ReportOptions.EmailAddress,
                    _Configuration.ReportOptions.NoDestinataire,
                    _Configuration.ReportOptions.Destinataires,
                        subject,
                    msg.ToString(),
                    Files.ToArray(),
                    AttachementName.ToArray(),
                    false, false);
            }
            finally {
                // Deletion errors are swallowed so one locked file neither stops cleanup of the
                // rest nor hides an exception already propagating.
                foreach (string _filename in Files) {
                    try { File.Delete(_filename); }
                    catch { };
                }
            }
            OutArgs.Message = "";
        }
    }
}
