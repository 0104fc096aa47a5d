/*
 * Converts between XML text and objects of type T.
 */
using System.IO;
using System.Xml;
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
				using (XmlWriter xml = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
				{
					XmlSerializerNamespaces espaces = new XmlSerializerNamespaces();
					// Mapping the empty prefix to the empty namespace keeps the xmlns:xsi and
					// xmlns:xsd attributes out of the output.
					espaces.Add("", "");
					// this is serialized as T, so the instance must be a T.
					new XmlSerializer(typeof(T)).Serialize(xml, this, espaces);
				}
				return writer.ToString();
			}
		}
	}
}
