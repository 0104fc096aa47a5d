/*
 * Entry point with two modes chosen from key=value arguments: conf= runs the scheduled task daemon
 * with that file, while host, port, user and pass open the workstation window for the current
 * user. Any exception thrown during startup is reported and ends with exit code 1, as does a
 * missing argument set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using LoadResources;
using Npgsql;

namespace Polaris
{
	internal static class Program
	{
		// Noms d'assemblage sous lesquels les parties désignent leurs types : tous sont dans Polaris.exe.
		private static readonly string[] _Parties = { "AvSaisie", "BaseSetup", "CleanBase", "Clients", "Factures", "FicheStock", "Referencier", "StockIdeal" };

		[STAThread]
		static int Main(string[] args)
		{
			// A request for one of these assembly names is answered with Polaris.exe itself; other
			// names return null and are left to the usual resolution.
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
				Array.IndexOf(_Parties, new AssemblyName(e.Name).Name) >= 0 ? typeof(Program).Assembly : null;

			// Keys are lowercased and values kept as typed; an argument with no '=' or starting
			// with '=' is skipped, and a repeated key keeps its last value.
			Dictionary<string, string> arguments = new Dictionary<string, string>();
			foreach (string arg in args)
			{
				int egal = arg.IndexOf('=');
				if (egal > 0)
				{
					arguments[arg.Substring(0, egal).ToLower()] = arg.Substring(egal + 1);
				}
			}

			try
			{
				// conf is tested first, so it wins even if the workstation arguments are also
				// given.
				if (arguments.ContainsKey("conf"))
				{
					new RepDaemon.RepDaemon(arguments["conf"]).Run();
					return 0;
				}
				if (arguments.ContainsKey("host") && arguments.ContainsKey("port") && arguments.ContainsKey("user") && arguments.ContainsKey("pass"))
				{
					// A port that is not an integer makes int.Parse throw, which the catch below
					// reports.
					NpgsqlConnectionStringBuilder chaine = new NpgsqlConnectionStringBuilder
					{
						Host = arguments["host"],
						Database = arguments.ContainsKey("base") ? arguments["base"] : "polaris",
						Port = int.Parse(arguments["port"]),
						Username = arguments["user"],
						Password = arguments["pass"]
					};
					// Set before the main window is built, since its constructor reads the login
					// and rights.
					Utilisateur.Courant = new Utilisateur(chaine.ConnectionString);
					// Une exception levée dans une fenêtre est montrée à l'utilisateur, et le programme continue.
					Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
					Application.ThreadException += (sender, e) => Signale(e.Exception, true);
					Application.Run(new FenetrePrincipale());
					return 0;
				}
				Console.Error.WriteLine(LoadPack.Translate("Usage : Polaris.exe conf=FICHIER (tâches planifiées) ou Polaris.exe host=H port=P user=U pass=W [base=polaris] (poste de travail)"));
				return 1;
			}
			catch (Exception ex)
			{
				// Only the workstation mode shows a message box; the task mode writes to the error
				// output alone.
				Signale(ex, !arguments.ContainsKey("conf"));
				return 1;
			}
		}

		private static void Signale(Exception ex, bool Fenetre)
		{
			Console.Error.WriteLine(LoadPack.StringFormat("{0} : {1}", LoadPack.ProductName, ex.Message));
			if (Fenetre)
			{
				MessageBox.Show(ex.Message, LoadPack.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
