/*
 * XmlText makes the URL serialize as the element's text content.
 */
using System.Xml.Serialization;

namespace NetworkLayer.Utilitaires
{
	public class VNWURL
	{
		[XmlText]
		public string Url = "";
	}
}
