/*
 * Answers local HTTP requests on thread-pool threads. /fichephoto returns the photo page's HTML,
 * and every other path goes to _Appelle. _Appelle finds by reflection the public static methods
 * named by the path and gathers arguments from the query string and JSON body. It then picks an
 * overload, opens a connection only when a context parameter exists, and invokes the method.
 * Sessions live per sessionId cookie in a concurrent dictionary for the service's lifetime.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using LoadResources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Npgsql;
using RepGestionBase;
using TemplateObjet.API;

namespace RepDaemon.WebService2
{
	// Le service web du démon, sur 127.0.0.1 / localhost : /Classe.Methode appelle cette méthode publique statique des parties,
	// avec le contexte sur la base du démon et la session de l'appelant ; les autres arguments sont pris par leur nom
	// dans la requête ou dans le corps JSON ; la réponse est en JSON ({"Erreur": …} et un statut 4xx/5xx en cas d'échec).
	public class ServiceWeb
	{
		private RepDaemon _Daemon;
		private HttpListener _Listener = new HttpListener();
		private ConcurrentDictionary<string, SessionWeb> _Sessions = new ConcurrentDictionary<string, SessionWeb>();

		public ServiceWeb(RepDaemon Daemon, int Port)
		{
			_Daemon = Daemon;
			_Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			_Listener.Prefixes.Add("http://localhost:" + Port + "/");
		}

		public void Start()
		{
			_Listener.Start();
			// One background thread only accepts and queues each request, so a slow call never
			// blocks the next accept, and it does not keep the process alive.
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext contexte = _Listener.GetContext();
					ThreadPool.QueueUserWorkItem(etat => _Traite(contexte));
				}
			}) { IsBackground = true }.Start();
		}

		private void _Traite(HttpListenerContext Contexte)
		{
			// A caller without the cookie gets a new id; the cookie is set on every response.
			string sessionId = Contexte.Request.Cookies["sessionId"]?.Value ?? Guid.NewGuid().ToString("N");
			Contexte.Response.SetCookie(new Cookie("sessionId", sessionId));
			string reponse;
			string type = "application/json; charset=utf-8";
			try
			{
				if (Contexte.Request.Url.AbsolutePath == "/fichephoto")
				{
					using (NpgsqlConnection connexion = _Daemon.Connexion())
						reponse = ConnecteurWebFrom.PageFichePhoto.Page(new ContexteReplicateur(_Daemon, connexion), Contexte.Request);
					type = "text/html; charset=utf-8";
				}
				else
					reponse = JsonConvert.SerializeObject(_Appelle(Contexte.Request, _Sessions.GetOrAdd(sessionId, id => new SessionWeb())));
			}
			catch (Exception ex)
			{
				// Unknown method gives 404, bad arguments or bad body JSON give 400, and anything
				// else gives 500. Reflection wraps a method's own exception in
				// TargetInvocationException, so its inner message is reported.
				Contexte.Response.StatusCode = ex is KeyNotFoundException ? 404 : ex is ArgumentException || ex is JsonException ? 400 : 500;
				Exception cause = ex is TargetInvocationException ? ex.InnerException : ex;
				reponse = JsonConvert.SerializeObject(new { Erreur = cause.Message });
			}
			try
			{
				byte[] octets = Encoding.UTF8.GetBytes(reponse);
				Contexte.Response.ContentType = type;
				Contexte.Response.ContentLength64 = octets.Length;
				Contexte.Response.OutputStream.Write(octets, 0, octets.Length);
				Contexte.Response.Close();
			}
			catch (Exception)
			{
				// L'appelant est parti.
			}
		}

		private object _Appelle(HttpListenerRequest Requete, SessionWeb Session)
		{
			// Example: /Stock.Liste gives class Stock and method Liste; without a dot the class is
			// empty, nothing matches and the answer is 404.
			string chemin = Requete.Url.AbsolutePath.Trim('/');
			int point = chemin.LastIndexOf('.');
			string classe = point > 0 ? chemin.Substring(0, point) : "";
			string nom = chemin.Substring(point + 1);
			// The class matches either the short type name or the full name with the nested '+'
			// written as '.'.
			List<MethodInfo> methodes = typeof(ServiceWeb).Assembly.GetTypes()
				.Where(t => (t.IsPublic || t.IsNestedPublic) && (t.Name == classe || t.FullName.Replace('+', '.') == classe))
				.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name == nom && !m.IsGenericMethodDefinition))
				.ToList();
			if (methodes.Count == 0)
			{
				throw new KeyNotFoundException(LoadPack.StringFormat("Pas de méthode publique statique {0}", chemin));
			}

			Dictionary<string, JToken> arguments = new Dictionary<string, JToken>(StringComparer.OrdinalIgnoreCase);
			// Query values arrive as strings; body properties read next override them, with names
			// compared case-insensitively.
			foreach (string cle in Requete.QueryString.AllKeys.Where(k => k != null))
			{
				// Une valeur vide de la requête : null
				arguments[cle] = Requete.QueryString[cle] == "" ? JValue.CreateNull() : new JValue(Requete.QueryString[cle]);
			}
			if (Requete.HasEntityBody)
			{
				using (StreamReader corps = new StreamReader(Requete.InputStream, Encoding.UTF8))
				{
					string json = corps.ReadToEnd();
					if (json.Trim() != "")
					{
						foreach (JProperty propriete in JObject.Parse(json).Properties())
						{
							arguments[propriete.Name] = propriete.Value;
						}
					}
				}
			}

			// La méthode dont tous les paramètres obligatoires sont donnés, et qui en prend le plus
			MethodInfo methode = methodes
				.Where(m => m.GetParameters().All(p => _Fourni(p) || arguments.ContainsKey(p.Name) || p.IsOptional))
				.OrderByDescending(m => m.GetParameters().Count(p => arguments.ContainsKey(p.Name)))
				.ThenBy(m => m.GetParameters().Length)
				.FirstOrDefault();
			if (methode == null)
			{
				// Only the first candidate's missing parameters are listed.
				throw new ArgumentException(LoadPack.StringFormat("{0} : arguments manquants ({1})", chemin,
					string.Join(", ", methodes[0].GetParameters().Where(p => !_Fourni(p) && !p.IsOptional && !arguments.ContainsKey(p.Name)).Select(p => p.Name))));
			}

			ParameterInfo[] parametres = methode.GetParameters();
			// The connection exists only when a parameter takes a context, and is disposed once
			// the method returns.
			using (NpgsqlConnection connexion = parametres.Any(_Contexte) ? _Daemon.Connexion() : null)
			{
				ContexteReplicateur ctx = connexion == null ? null : new ContexteReplicateur(_Daemon, connexion);
				object[] valeurs = new object[parametres.Length];
				for (int i = 0; i < parametres.Length; i++)
				{
					ParameterInfo p = parametres[i];
					if (_Contexte(p))
					{
						valeurs[i] = ctx;
					}
					else if (p.ParameterType == typeof(IWebServiceSession))
					{
						valeurs[i] = Session;
					}
					else if (arguments.ContainsKey(p.Name))
					{
						valeurs[i] = _Valeur(p, arguments[p.Name]);
					}
					else
					{
						// A parameter not given is optional here and receives its declared
						// default.
						valeurs[i] = p.DefaultValue;
					}
				}
				return methode.Invoke(null, valeurs);
			}
		}

		private static bool _Contexte(ParameterInfo p)
		{
			return p.ParameterType == typeof(ContexteMetier) || p.ParameterType == typeof(ContexteReplicateur);
		}

		// Le contexte et la session : le service les fournit
		private static bool _Fourni(ParameterInfo p)
		{
			return _Contexte(p) || p.ParameterType == typeof(IWebServiceSession);
		}

		// Un argument dans le type du paramètre ; un objet ou un tableau peut venir de la requête en JSON
		private static object _Valeur(ParameterInfo p, JToken Argument)
		{
			try
			{
				// A string starting with { or [ for a non-string parameter is parsed as JSON, so
				// query strings can carry objects and arrays; conversion failures become
				// ArgumentException, hence 400.
				string texte = Argument.Type == JTokenType.String ? (string)Argument : null;
				if (p.ParameterType != typeof(string) && texte != null && (texte.StartsWith("{") || texte.StartsWith("[")))
				{
					Argument = JToken.Parse(texte);
				}
				return Argument.ToObject(p.ParameterType);
			}
			catch (Exception ex)
			{
				throw new ArgumentException(LoadPack.StringFormat("Argument {0} : {1}", p.Name, ex.Message));
			}
		}
	}
}
