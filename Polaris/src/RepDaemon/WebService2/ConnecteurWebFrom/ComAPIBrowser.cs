namespace RepDaemon.WebService2.ConnecteurWebFrom
{
	// L'état d'une liste web (UFichePhoto) que la page /fichephoto montre : sa définition (Guid), sa vue, ses photos, sa page,
	// la taille de la fenêtre, les lignes choisies et le filtre (XMLFilter ; SQLWhere, sa condition, sert à la liste)
	public class ComAPIBrowser : ComAPI
	{
		public string Guid = "";
		public int IndiceVue;
		public bool AffichePhoto = true;
		public RepCommon.PhotoSize PhotoSize = (RepCommon.PhotoSize)1;
		/// <summary>
		/// Counts from 1; the page clamps it to 1..pages.
		/// </summary>
		public int Page = 1;
		public long NoProfil;
		public bool IsCaisse;
		public int Height;
		public int Width;
		/// <summary>
		/// Null means nothing is chosen; the page treats null as an empty choice.
		/// </summary>
		public long[] NoSelection;
		public bool IsFiltre;
		public string SQLWhere = "";
		public string XMLFilter = "";
	}
}
