using System;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;

namespace ReferencierExemple
{
	// Exemple : les listes du référencier (Referencier.Objects) dans une fenêtre, comme ses fenêtres les hébergeraient.
	// ReferencierExemple.exe host=H port=P user=U pass=W [base=polaris]
	internal static class Program
	{
		/// <summary>
		/// ReferencierExemple.exe host=H port=P user=U pass=W [base=B]; the database defaults to
		/// polaris unless base= is given.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Les fiches de suppression ("Referencier.Objects.…, Referencier") sont dans Polaris.exe
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "Referencier" ? typeof(Polaris.Utilisateur).Assembly : null;
			NpgsqlConnectionStringBuilder chaine = new NpgsqlConnectionStringBuilder { Database = "polaris" };
			foreach (string arg in args)
			{
				// The split stops at the first '=', so a value may hold '=': "pass=a=b" gives the
				// password "a=b". An argument with no '=' throws here.
				string[] cle = arg.Split(new[] { '=' }, 2);
				// user, pass and base become the builder's keywords; any other key, such as host
				// or port, is passed as written.
				chaine[cle[0] == "user" ? "Username" : cle[0] == "pass" ? "Password" : cle[0] == "base" ? "Database" : cle[0]] = cle[1];
			}
			Polaris.Utilisateur.Courant = new Polaris.Utilisateur(chaine.ConnectionString);
			FenetreReferencier fenetre = new FenetreReferencier();
			AvForm.WindowsManager.Manager.MainWindow = fenetre;
			Application.Run(fenetre);
		}
	}
}
