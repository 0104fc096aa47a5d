// Remplaçant du serveur central « MetaCentral » de l'éditeur : l'état du serveur (magasins
// paramétrés pour l'import des modèles, critères de rapprochement, identifiant de licence) et les tags des identifiants
// centraux sont lus d'un fichier JSON local : la variable d'environnement POLARIS_METACENTRAL, sinon metacentral.json
// à côté de Polaris.exe. Exemple :
// { "ServeurLicenceID": "L1", "MetaComportement": { "Magasins": [1, 2], "TestCat1": false, "Testclassif": true },
//   "Tags": { "12": "marque-12", "30": "grille-30" } }
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace ralrifen_Systeme
{
	public class MetaCentral
	{
		private class Fichier
		{
			public string ServeurLicenceID;
			public Comportement MetaComportement = new Comportement();
			public Dictionary<string, string> Tags = new Dictionary<string, string>();
		}

		private static Fichier _Lit()
		{
			string chemin = Environment.GetEnvironmentVariable("POLARIS_METACENTRAL")
				?? Path.Combine(Path.GetDirectoryName(typeof(MetaCentral).Assembly.Location), "metacentral.json");
			return File.Exists(chemin) ? JsonConvert.DeserializeObject<Fichier>(File.ReadAllText(chemin)) : new Fichier();
		}

		public class Comportement
		{
			public List<int> Magasins;
			public bool TestCat1, TestCat2, TestCat3, TestCat4;
			public bool TestNiv1, TestNiv2, TestNiv3, TestNiv4;
			public bool Testclassif;
		}

		// L'état du serveur, lu du fichier à sa création
		public class EtatServeur
		{
			public string ServeurLicenceID;
			public Comportement MetaComportement;

			public EtatServeur()
			{
				Fichier fichier = _Lit();
				ServeurLicenceID = fichier.ServeurLicenceID;
				MetaComportement = fichier.MetaComportement ?? new Comportement();
			}
		}

		// Le tag local (colonne tagmeta) de l'identifiant central No
		public static string GetTag(object No, string ServeurLicenceID)
		{
			string tag;
			return No != null && _Lit().Tags.TryGetValue(Convert.ToString(No), out tag) ? tag : "";
		}
	}
}
