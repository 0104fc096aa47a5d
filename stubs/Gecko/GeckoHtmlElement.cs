using System;
using System.Text.RegularExpressions;

namespace Gecko
{
	// Remplaçant d'un élément HTML GeckoFx : son contenu (InnerHtml), lu et posé dans la page ; un clic sur un lien (href) y navigue
	public class GeckoHtmlElement : GeckoElement
	{
		internal GeckoHtmlElement(GeckoDomDocument Document, string Id) : base(Document, Id)
		{
		}

		private Match Element()
		{
			return Regex.Match(_Document.Html, "<(\\w+)([^>]*\\sid=\"" + Regex.Escape(_Id) + "\"[^>]*)>(.*?)</\\1>", RegexOptions.Singleline);
		}

		public string InnerHtml
		{
			get { return Element().Groups[3].Value; }
			set
			{
				Group contenu = Element().Groups[3];
				_Document.Change(_Document.Html.Substring(0, contenu.Index) + value + _Document.Html.Substring(contenu.Index + contenu.Length));
			}
		}

		public void Click()
		{
			Match href = Regex.Match(Element().Groups[2].Value, "\\shref=\"([^\"#]*)\"");
			if (href.Success && href.Groups[1].Value != "")
				_Document.Navigateur.Navigate(new Uri(new Uri(_Document.Navigateur.Url), System.Net.WebUtility.HtmlDecode(href.Groups[1].Value)).AbsoluteUri, null);
		}
	}
}
