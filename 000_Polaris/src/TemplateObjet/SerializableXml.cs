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

		public string ToXml()
		{
			using (StringWriter writer = new StringWriter())
			{
				new XmlSerializer(typeof(T)).Serialize(writer, this);
				return writer.ToString();
			}
		}
	}
}
