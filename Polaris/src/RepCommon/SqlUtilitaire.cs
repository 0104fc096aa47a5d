using System.Collections.Generic;

namespace RepCommon
{
	public static class SqlUtilitaire
	{
		// Les champs d'une liste de sélection (séparés par les virgules de premier niveau), sans leur alias
		public static string[] ExtractChamps(string Champs)
		{
			List<string> champs = new List<string>();
			foreach (string champ in StringSQL.GetAnalytiqueVirgule(Champs))
			{
				// The alias is cut only if " as " is not at position 0 and has no top-level comma
				// or ')' after it, so "CAST(x AS int)" stays whole.
				int alias = champ.ToLower().LastIndexOf(" as ");
				champs.Add((alias > 0 && StringSQL.AnalytiqueVirgule(champ.Substring(alias)) == 0 && champ.IndexOf(')', alias) < 0 ? champ.Substring(0, alias) : champ).Trim());
			}
			return champs.ToArray();
		}

		// Les montants sont en numeric dans la base : la requête n'a rien à convertir
		public static string ModifQueryMonnaie(string SQL, bool Conversion)
		{
			return SQL;
		}
	}
}
