/*
 * Runs the scheduled cleanup: Clean receives the task's settings and works with the context's
 * progress, environment and connection, then a general resync follows when the settings ask for
 * it. Any exception is caught and reported through OutArgs with its full text instead of being
 * thrown.
 */
using System;
using RepDaemon;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using ralrifen_Systeme.Utilitaire;
using TemplateObjet;

namespace solreVo
{
    public class TacheTFS : CronTacheWithArgs<CronArgsTFS>
    {
        /// <summary>
        /// Also used by InstructionsTable as each reader's query timeout.
        /// </summary>
        public const int TimeOut = 172800000;

        public TacheTFS()
            : base()
        {

        }

        protected override void Run(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
        {
            // Cleared first so a run that finishes reports no error.
            OutArgs.IsError = false;
            try
            {
                Clean Nettoyage = new Clean(_Configuration);
                Nettoyage.Traitement(ctx.ProgressTraitment,ctx.RepEnvironment,ctx.SqlConnection);
                if (_Configuration.GeneralResyncAfterTraitment)
                {
                    ((RepDaemon.RepDaemon)ctx.Daemon).GeneralResync(ctx);
                }
            }
            catch (System.Exception ex)
            {
                OutArgs.IsError = true;
                OutArgs.Message = ex.ToString();
            }
        }
    }
}
