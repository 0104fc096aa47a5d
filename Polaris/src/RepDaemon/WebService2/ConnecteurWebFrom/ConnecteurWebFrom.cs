using System;
using LoadResources;
using RepGestionBase;

namespace RepDaemon.WebService2.ConnecteurWebFrom
{
	// Les listes web du service (table browseweb, une ligne par guid de liste)
	public class ConnecteurWebFrom
	{
		// [0] le FROM de la liste, [1] la catégorie de son filtre (la table de sa clé), [2] sa clé ;
		// pour la page : [3] le libellé d'une carte, [4] son image, [5] sa quarantaine
		public static string[] InfoBrowse(ContexteMetier ctx, string guid)
		{
			string[] definition = null;
			// A null champ_photo becomes the text NULL, so GetString gets a value and the page can
			// select it as a column.
			ctx.SQLReader("SELECT sql_from, categorie, champ_reference, champ_libelle, coalesce(champ_photo, 'NULL'), champ_quarantaine FROM browseweb WHERE guid = '" + (guid ?? "").Replace("'", "''") + "'", data =>
			{
				// If several rows share the guid, the last one read is kept.
				definition = new string[6];
				for (int i = 0; i < 6; i++)
					definition[i] = data.DataReader.GetString(i);
			});
			if (definition == null)
				throw new ArgumentException(LoadPack.StringFormat("Liste web inconnue : {0}", guid));
			return definition;
		}
	}
}
