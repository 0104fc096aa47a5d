/*
 * The page is kept as an HTML string: title and elements come from regexes, with no DOM and no
 * scripts, unlike GeckoFx.
 */
using System;
using System.Text.RegularExpressions;
using VegaGecko64;

namespace Gecko
{
	// Remplaçant du document GeckoFx : la page gardée par VegaGecko64.WebBrowser, son titre et ses éléments par id
	public class GeckoDomDocument
	{
		private WebBrowser _Navigateur;
		private string _Titre;

		internal GeckoDomDocument(WebBrowser Navigateur, string Html)
		{
			_Navigateur = Navigateur;
			this.Html = Html;
			Match titre = Regex.Match(Html, "<title>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			_Titre = titre.Success ? System.Net.WebUtility.HtmlDecode(titre.Groups[1].Value) : "";
		}

		internal string Html { get; private set; }

		internal WebBrowser Navigateur
		{
			get { return _Navigateur; }
		}

		internal void Change(string Html)
		{
			this.Html = Html;
			_Navigateur.Montre(Html);
		}

		public string Title
		{
			get { return _Titre; }
			set
			{
				if (_Titre == value)
					return;
				_Titre = value ?? "";
				_Navigateur.OnDocumentTitleChanged();
			}
		}

		public GeckoElement GetElementById(string Id)
		{
			return Regex.IsMatch(Html, "<\\w+[^>]*\\sid=\"" + Regex.Escape(Id) + "\"") ? new GeckoHtmlElement(this, Id) : null;
		}
	}
}
