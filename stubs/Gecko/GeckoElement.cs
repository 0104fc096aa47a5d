namespace Gecko
{
	// Remplaçant d'un élément GeckoFx : un élément de la page, par son id
	public class GeckoElement
	{
		protected readonly GeckoDomDocument _Document;
		protected readonly string _Id;

		internal GeckoElement(GeckoDomDocument Document, string Id)
		{
			_Document = Document;
			_Id = Id;
		}
	}
}
