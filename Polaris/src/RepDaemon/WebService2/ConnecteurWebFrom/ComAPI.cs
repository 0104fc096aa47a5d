using Newtonsoft.Json;

namespace RepDaemon.WebService2.ConnecteurWebFrom
{
	// Ce que le poste de travail envoie à une page du service web (comapi=…), en JSON
	public class ComAPI
	{
		public string ToJSON()
		{
			// SerializeObject uses the runtime type, so subclass fields such as those of
			// ComAPIBrowser are included.
			return JsonConvert.SerializeObject(this);
		}
	}
}
