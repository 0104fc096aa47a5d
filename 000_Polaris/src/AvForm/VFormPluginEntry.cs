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
	}
}
