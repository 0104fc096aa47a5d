using System;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;

namespace FichePhoto
{
	// Exemple : la liste web des sociétés (UFichePhoto) sur la base de l'utilisateur, comme la fenêtre d'une partie l'hébergerait.
	// FichePhoto.exe host=H port=P user=U pass=W [base=polaris]
	internal static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			// Les types que nomme TypeFormSaisie ("BaseSetup.…, BaseSetup") sont dans Polaris.exe
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "BaseSetup" ? typeof(Polaris.Utilisateur).Assembly : null;
			NpgsqlConnectionStringBuilder chaine = new NpgsqlConnectionStringBuilder { Database = "polaris" };
			foreach (string arg in args)
			{
				string[] cle = arg.Split(new[] { '=' }, 2);
				chaine[cle[0] == "user" ? "Username" : cle[0] == "pass" ? "Password" : cle[0] == "base" ? "Database" : cle[0]] = cle[1];
			}
			Polaris.Utilisateur.Courant = new Polaris.Utilisateur(chaine.ConnectionString);
			FenetreFichePhoto fenetre = new FenetreFichePhoto();
			AvForm.WindowsManager.Manager.MainWindow = fenetre;
			Application.Run(fenetre);
		}
	}
}
