using System.Collections.Generic;

namespace RepGestionSQL
{
	// Les colonnes d'une table, dans leur ordre.
	public class DescriptionChamps : List<DescriptionChamp>
	{
	}
}
