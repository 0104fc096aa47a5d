using System.Collections.Generic;
using System.Xml.Serialization;

namespace Filters.Extractor
{
	// Une condition du filtre : Table.Champ comparé par Operateur à ses valeurs (plusieurs valeurs : = donne IN, <> NOT IN).
	public class Critere
	{
		// Nom de la catégorie du critère, que AddImpossibleExtraction peut écarter
		[XmlAttribute]
		public string Extraction = "";
		/// <summary>
		/// Table and Champ are lower-cased before being matched against the query's tables and
		/// columns.
		/// </summary>
		[XmlAttribute]
		public string Table = "";
		[XmlAttribute]
		public string Champ = "";
		/// <summary>
		/// Must be =, &lt;&gt;, &lt;, &lt;=, &gt;, &gt;= or LIKE in any case. Any other value
		/// throws when the SQL is built.
		/// </summary>
		[XmlAttribute]
		public string Operateur = "=";
		/// <summary>
		/// With no values, the criterion adds no condition.
		/// </summary>
		[XmlElement("Valeur")]
		public List<string> Valeurs = new List<string>();
	}
}
