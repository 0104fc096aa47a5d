using System.Linq;
using Newtonsoft.Json.Linq;

namespace TemplateObjet
{
	public class SerializableJSON
	{
		// Un texte JSON en objets : un tableau en object[], un objet en Dictionary<string, object>, une valeur en elle-même
		public static object LoadJSON(string JSON)
		{
			return Objet(JToken.Parse(JSON));
		}

		private static object Objet(JToken Jeton)
		{
			if (Jeton is JArray tableau)
				return tableau.Select(Objet).ToArray();
			if (Jeton is JObject objet)
				return objet.Properties().ToDictionary(p => p.Name, p => Objet(p.Value));
			// JSON null gives null. Integers come back as long and decimals as double.
			return ((JValue)Jeton).Value;
		}
	}
}
