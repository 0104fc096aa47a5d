using System;
using System.IO;
using System.Net;
using System.Text;
using LoadResources;
using Newtonsoft.Json;

namespace TemplateObjet.API
{
	// Le service web du programme (celui du démon, RepDaemon.WebService2.ServiceWeb) vu d'un contexte
	public class WebAPI
	{
		// http://hôte:port, null sans service
		public string WebServiceURI { get; }
		// Cookie sessionId de ses appels : le service garde une session par appelant
		public string SessionID { get; } = Guid.NewGuid().ToString("N");

		public WebAPI(string WebServiceURI)
		{
			this.WebServiceURI = WebServiceURI;
		}

		public Uri CreateURI(string Lien)
		{
			// The added slash makes Lien resolve under the base path. Without it, the last segment
			// of WebServiceURI would be replaced.
			return new Uri(new Uri(WebServiceURI.TrimEnd('/') + "/"), Lien);
		}

		// GET Classe.Methode?arguments : la réponse JSON dans le type T ; quand le service manque ou répond une erreur, une WebException qui le dit
		public T Get<T>(ProgressTraitment Progress, string Lien, T DefaultValue)
		{
			string erreur;
			try
			{
				// Thrown inside the try so it gets the same message, logging and rethrow as a
				// network failure.
				if (WebServiceURI == null)
				{
					throw new WebException(LoadPack.Translate("aucun service web (paramètre WebServiceURI)"));
				}
				using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
				{
					// The same sessionId goes on every call from this instance, so the service
					// keeps one session for it.
					client.Headers.Add(HttpRequestHeader.Cookie, "sessionId=" + SessionID);
					return JsonConvert.DeserializeObject<T>(client.DownloadString(CreateURI(Lien)));
				}
			}
			catch (WebException ex)
			{
				erreur = ex.Message;
				if (ex.Response != null)
				{
					// The body of an error reply is appended to the message.
					using (StreamReader reponse = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
					{
						erreur += " " + reponse.ReadToEnd();
					}
				}
			}
			// Only WebException is caught. A JSON error from deserialising passes through
			// unchanged.
			erreur = LoadPack.StringFormat("Service web, {0} : {1}", Lien, erreur);
			Progress?.Logs.Info(erreur);
			throw new WebException(erreur);
		}
	}
}
