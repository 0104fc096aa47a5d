using System.Collections.Generic;
using System.Xml.Serialization;
using TemplateObjet;

namespace Filters.Extractor
{
	// Le filtre XML tel qu'il est écrit (voir le README) : <Filtre Quarantaine="..."><Critere .../></Filtre>
	[XmlRoot("Filtre")]
	public class Filters : SerializableXml<Filters>
	{
		/// <summary>
		/// All adds no condition. OnlyNormal and OnlyQuarantine test the quarantine column.
		/// </summary>
		public enum QuarantineState
		{
			All,
			OnlyNormal,
			OnlyQuarantine
		}

		[XmlAttribute("Quarantaine")]
		public QuarantineState QuarantineMethod = QuarantineState.All;
		[XmlElement("Critere")]
		public List<Critere> Criteres = new List<Critere>();

		/// <summary>
		/// Null or empty XML gives an empty filter (All, no criteria) without parsing.
		/// </summary>
		public static Filters Lit(string XML)
		{
			return string.IsNullOrEmpty(XML) ? new Filters() : (Filters)LoadFromXMLWithError(XML);
		}
	}
}
