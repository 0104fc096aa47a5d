/*
 * Nested column descriptor with a title and sortable and hidden flags.
 */
namespace RepDaemon.WebService2.ConnecteurWebFrom
{
	public class ParamsBrowse
	{
		public class Colonne
		{
			public string title;
			public bool sortable;
			public bool hidden;
		}
	}
}
