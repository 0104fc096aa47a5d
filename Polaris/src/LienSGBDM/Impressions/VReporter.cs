using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CustomReports;
using LoadResources;
using ManagedReports;
using Npgsql;
using RepGestionBase;

namespace LienSGBDM.Impressions
{
	// Impression du poste de travail : le document que Build fait sur la base de l'utilisateur, écrit en PDF et ouvert par la visionneuse du système.
	public static class VReporter
	{
		// Le dernier PDF produit
		public static string DernierFichier { get; private set; }

		public static void LoadPrintEnvAndLaunch(Form Form, Func<ContexteMetier, CustomReportFormater> Build, Action After)
		{
			try
			{
				CustomReportFormater formater;
				// The connection is disposed as soon as Build returns, so Save runs without it.
				using (NpgsqlConnection connexion = Polaris.Utilisateur.Courant.Connexion())
				{
					formater = Build(new ContexteMetier(connexion));
				}
				// A null formatter saves and opens nothing, and DernierFichier keeps its previous
				// value.
				if (formater != null)
				{
					string dossier = Path.Combine(Path.GetTempPath(), "polaris-impressions");
					Directory.CreateDirectory(dossier);
					// Milliseconds in the name keep apart two prints made within the same second.
					DernierFichier = Path.Combine(dossier, string.Format("Impression-{0:yyyyMMdd-HHmmss-fff}.pdf", DateTime.Now));
					formater.Save(DernierFichier);
					try
					{
						// On Unix, xdg-open receives the quoted path. Elsewhere the shell opens
						// the file by its type.
						Process.Start(new ProcessStartInfo(Environment.OSVersion.Platform == PlatformID.Unix ? "xdg-open" : DernierFichier, Environment.OSVersion.Platform == PlatformID.Unix ? "\"" + DernierFichier + "\"" : "") { UseShellExecute = Environment.OSVersion.Platform != PlatformID.Unix });
					}
					catch (Exception ex)
					{
						MessageBox.Show(Form, LoadPack.StringFormat("Le document {0} est prêt, mais aucune visionneuse ne l'a ouvert : {1}", DernierFichier, ex.Message), LoadPack.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
			}
			finally
			{
				// After runs even when Build or Save throws; the exception still propagates.
				After?.Invoke();
			}
		}

		// Env : le rapport (T, un Objet.ReportParam) et ses paramètres (parms, le premier un IReportSource) ; Lance : ce qu'on en fait (T, Print)
		public static void LoadPrintEnvAndLaunch<TEnv, TLance>(Form Form, Func<ContexteMetier, TEnv> Env, Action After, Func<Exception, Lazy<TEnv>, TLance> Lance)
		{
			// Lance gets a null exception before the environment exists. Reading env.Value builds
			// it. "parms" and "T" are found by name at run time, so renaming either makes
			// GetProperty return null.
			LoadPrintEnvAndLaunch(Form, ctx =>
			{
				Lazy<TEnv> env = new Lazy<TEnv>(() => Env(ctx));
				TLance lance = Lance(null, env);
				object[] parms = (object[])typeof(TEnv).GetProperty("parms").GetValue(env.Value);
				return ((IReportSource)parms[0]).Rapport(ctx, (Objet.ReportParam)typeof(TLance).GetProperty("T").GetValue(lance), parms);
			}, After);
		}
	}
}
