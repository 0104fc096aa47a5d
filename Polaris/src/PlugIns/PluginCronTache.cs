/*
 * Entry that names a task type to run, with its title, configuration control, category and the
 * rights it needs; with no rights given, Droits is an empty array.
 */
using System;
using IOLicence;

namespace PlugIns
{
	public class PluginCronTache : PluginEntry
	{
		public readonly string Titre;
		public readonly Type Tache;
		public readonly string ConfControl;
		public readonly string Categorie;
		public readonly CSTRights[] Droits;

		public PluginCronTache(string Titre, Type Tache, string ConfControl, string Categorie, params CSTRights[] Droits)
		{
			this.Titre = Titre;
			this.Tache = Tache;
			this.ConfControl = ConfControl;
			this.Categorie = Categorie;
			this.Droits = Droits;
		}
	}
}
