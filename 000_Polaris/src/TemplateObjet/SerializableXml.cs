using System.IO;
using System.Xml.Serialization;

namespace TemplateObjet
{
	public class SerializableXml<T>
	{
		public static object LoadFromXMLWithError(string XML)
		{
			using (StringReader reader = new StringReader(XML))
			{
				return new XmlSerializer(typeof(T)).Deserialize(reader);
			}
		}
	}
}
