using System;
using IOLicence;
using PlugIns;

namespace AvForm
{
	// Une fenêtre que la fenêtre principale propose dans son menu, au chemin Titre ("Menu|Sous-menu|Entrée").
	public class VFormPluginEntry : PluginEntry
	{
		public readonly string Titre;
		public readonly Type Form;
		public readonly CSTRights[] Droits;

		public VFormPluginEntry(string Groupe, string Titre, string Icone, Type Form, CSTRights[] Droits)
		{
			this.Titre = Titre;
			this.Form = Form;
			this.Droits = Droits;
		}

		// Ouvre la fenêtre de l'entrée, si le profil en a les droits, sur la fiche Reference
		public void Launch(string Reference)
		{
			// Without the rights nothing opens and nothing is said; a current user must be set.
			if (!Polaris.Utilisateur.Courant.ADroits(Droits))
				return;
			// Form must have a parameterless constructor.
			System.Windows.Forms.Form fenetre = (System.Windows.Forms.Form)Activator.CreateInstance(Form);
			(fenetre as Browse.IFormLier)?.SelectModele(Reference);
			// The window is owned by the main window, not by the caller.
			fenetre.Show(WindowsManager.Manager.MainWindow);
		}
	}
}
