using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Gecko;
using TemplateObjet;

namespace VegaGecko64
{
	// Remplaçant du navigateur intégré (VegaGecko64 sur GeckoFx) : Navigate envoie la requête
	// (POST si des données sont données) avec les cookies posés par Cookie, et garde la page reçue ; Document y trouve les
	// éléments par leur id ; le titre (que poseraient les scripts de la page) lève DocumentTitleChanged.
	// Aucun script n'est exécuté ; la page est montrée en texte.
	public class WebBrowser : UserControl
	{
		private static readonly CookieContainer _Cookies = new CookieContainer();
		private TextBox _Texte = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

		public event EventHandler DocumentTitleChanged;
		public event EventHandler NavigationError;
		public event EventHandler Navigating;
		public event EventHandler Navigated;

		public WebBrowser()
		{
			Controls.Add(_Texte);
		}

		public GeckoDomDocument Document { get; private set; }

		public string DocumentTitle
		{
			get { return Document == null ? "" : Document.Title; }
		}

		public string Url { get; private set; }

		public static void Cookie(string Host, string SessionId)
		{
			_Cookies.Add(new Uri(Host), new Cookie("sessionId", SessionId));
		}

		public void Navigate(string Url, string PostData)
		{
			Navigating?.Invoke(this, EventArgs.Empty);
			string html;
			try
			{
				HttpWebRequest requete = (HttpWebRequest)WebRequest.Create(Url);
				requete.CookieContainer = _Cookies;
				if (PostData != null)
				{
					byte[] corps = Encoding.UTF8.GetBytes(PostData);
					requete.Method = "POST";
					requete.ContentType = "application/x-www-form-urlencoded";
					using (Stream flux = requete.GetRequestStream())
						flux.Write(corps, 0, corps.Length);
				}
				using (WebResponse reponse = requete.GetResponse())
				using (StreamReader lecteur = new StreamReader(reponse.GetResponseStream(), Encoding.UTF8))
					html = lecteur.ReadToEnd();
			}
			catch (WebException)
			{
				NavigationError?.Invoke(this, EventArgs.Empty);
				return;
			}
			this.Url = Url;
			Document = new GeckoDomDocument(this, html);
			Montre(html);
			Navigated?.Invoke(this, EventArgs.Empty);
			if (Document.Title != "")
				OnDocumentTitleChanged();
		}

		internal void OnDocumentTitleChanged()
		{
			DocumentTitleChanged?.Invoke(this, EventArgs.Empty);
		}

		// La page a changé : son texte, sans balises ni scripts
		internal void Montre(string Html)
		{
			string texte = Regex.Replace(Html, @"<(script|style|title)[^>]*>.*?</\1>|<span[^>]*hidden[^>]*>.*?</span>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			texte = Regex.Replace(texte, "<img[^>]*alt=\"([^\"]*)\"[^>]*>", "[$1]", RegexOptions.IgnoreCase);
			texte = Regex.Replace(texte, @"<(br|/div|/tr|/h\d)[^>]*>", "\r\n", RegexOptions.IgnoreCase);
			texte = Regex.Replace(Regex.Replace(texte, "<[^>]*>", " "), @"[ \t]+", " ");
			_Texte.Text = WebUtility.HtmlDecode(Regex.Replace(texte, @"(\r\n ?)+", "\r\n").Trim());
		}

		public virtual void UpdateIU(UserConfort UserConfort)
		{
		}
	}
}
