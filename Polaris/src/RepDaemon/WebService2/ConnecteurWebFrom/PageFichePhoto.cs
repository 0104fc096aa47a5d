/*
 * Builds the HTML of the photo-card page. Page takes the state from the form body or the query
 * string. Cartes counts and pages the list's rows with the filter applied, fetches the chosen rows
 * separately, and writes the cards, page links and hidden elements. Lignes reads four columns per
 * row, and Objet and Item turn a row into the JSON the script collects. Lien rebuilds the page URL
 * from a copy of the state. An exception becomes an error page whose title carries the message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using LoadResources;
using Newtonsoft.Json;
using RepGestionBase;

namespace RepDaemon.WebService2.ConnecteurWebFrom
{
	// La page /fichephoto : les lignes d'une liste web (ConnecteurWebFrom.InfoBrowse), une carte par ligne avec sa photo, par page,
	// selon l'état que poste UFichePhoto (comapi=<ComAPIBrowser en JSON>). La page parle à son hôte par son titre (onSelected, onVue=n…)
	// et par ses éléments : #idselect (x=<numéros choisis>), #iditems (x=<lignes choisies en JSON : c0 clé, c1 libellé, c40 quarantaine>),
	// #iditemsaction, #idrefresh et #idrefreshauto (recharger la page, avec ou sans le choix).
	public static class PageFichePhoto
	{
		/// <summary>
		/// {0} receives the chosen numbers. A plain click replaces the choice and Ctrl+click
		/// toggles one number; majItems rebuilds #idselect and #iditems from the hidden item spans.
		/// </summary>
		private const string Script = @"var choix = [{0}];
function titre(t) { document.title = t; return false; }
function majItems() {
	document.getElementById('idselect').innerHTML = 'x=' + encodeURIComponent(choix.join(','));
	var items = [];
	choix.forEach(function (n) { var s = document.getElementById('item' + n); if (s) items.push(JSON.parse(decodeURIComponent(s.textContent))); });
	document.getElementById('iditems').innerHTML = 'x=' + encodeURIComponent(JSON.stringify(items));
}
function choisit(carte, e) {
	var no = +carte.dataset.no, i = choix.indexOf(no);
	if (!e.ctrlKey) choix = [no]; else if (i < 0) choix.push(no); else choix.splice(i, 1);
	document.querySelectorAll('.carte').forEach(function (c) { c.classList.toggle('choisie', choix.indexOf(+c.dataset.no) >= 0); });
	majItems();
	titre('onSelected');
}";

		public static string Page(ContexteMetier ctx, HttpListenerRequest Requete)
		{
			string comapi = Requete.QueryString["comapi"];
			// A comapi value in the form body wins over the query string; with neither, "{}"
			// leaves the ComAPIBrowser defaults.
			if (Requete.HasEntityBody)
				using (StreamReader corps = new StreamReader(Requete.InputStream, Encoding.UTF8))
					comapi = HttpUtility.ParseQueryString(corps.ReadToEnd())["comapi"] ?? comapi;
			try
			{
				return Cartes(ctx, JsonConvert.DeserializeObject<ComAPIBrowser>(comapi ?? "{}"));
			}
			catch (Exception ex)
			{
				// The message is URL-encoded for the title the host reads, then HTML-encoded for
				// the markup.
				return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>onerreur=" + WebUtility.HtmlEncode(HttpUtility.UrlEncode(ex.Message)) + "</title></head><body>"
					+ WebUtility.HtmlEncode(ex.Message) + "</body></html>";
			}
		}

		private static string Cartes(ContexteMetier ctx, ComAPIBrowser Etat)
		{
			string[] definition = ConnecteurWebFrom.InfoBrowse(ctx, Etat.Guid);
			// La condition du filtre se fait ici, de son XML, comme la liste la fait avec le filtre imposé à l'utilisateur
			Filters.FilterComponent filtre = new Filters.FilterComponent(ctx.Pool, ctx.UserParams, ctx.UserParams.XmlFilter);
			filtre.FilterQuery("FROM " + definition[0]);
			filtre.XMLFilter = Etat.XMLFilter;
			// A non-empty SQLFilter becomes the WHERE of both the count and the page queries.
			string from = " FROM " + definition[0] + (filtre.SQLFilter == "" ? "" : " WHERE " + filtre.SQLFilter);
			// 60 pixels per PhotoSize step, at least one step, or 0 without photos. Example:
			// PhotoSize 3 gives 180.
			int taille = Etat.AffichePhoto ? 60 * Math.Max(1, (int)Etat.PhotoSize) : 0;
			// Example with an 800x600 window and taille 60, cards view: 800/124 gives 6 columns
			// and 540/110 gives 4 rows, so 24 per page; list view: 540/68 gives 7. Each factor is
			// at least 1.
			int parPage = Etat.IndiceVue == 0
				? Math.Max(1, Etat.Width / (Math.Max(taille, 100) + 24)) * Math.Max(1, (Etat.Height - 60) / (taille + 50))
				: Math.Max(1, (Etat.Height - 60) / (Math.Max(taille, 16) + 8));
			long total = ctx.SqlQueryScalar<long>("SELECT count(*)" + from);
			// Ceiling division with at least one page, then the requested page is clamped to
			// 1..pages. Example: 50 rows at 24 per page gives 3 pages.
			int pages = (int)Math.Max(1, (total + parPage - 1) / parPage);
			int page = Math.Min(Math.Max(Etat.Page, 1), pages);
			// Order key, label, quarantine, photo matches the indexes used by Lignes, Objet and
			// the card loop.
			string colonnes = "SELECT " + definition[2] + ", " + definition[3] + ", " + definition[5] + ", " + (taille > 0 ? definition[4] : "NULL");
			// Sorting by label and then key keeps page contents stable.
			List<object[]> lignes = Lignes(ctx, colonnes + from + " ORDER BY 2, 1 LIMIT " + parPage + " OFFSET " + (page - 1) * parPage);
			long[] choix = Etat.NoSelection ?? new long[0];
			// Chosen rows are read from the unfiltered FROM, so they are known even off this page;
			// no query runs when nothing is chosen.
			List<object[]> choisies = choix.Length == 0 ? new List<object[]>()
				: Lignes(ctx, "SELECT " + definition[2] + ", " + definition[3] + ", " + definition[5] + ", NULL FROM " + definition[0] + " WHERE " + definition[2] + " IN (" + string.Join(", ", choix) + ")");
			// Puts them back in NoSelection order and drops numbers with no row.
			choisies = choix.Select(no => choisies.FirstOrDefault(l => Convert.ToInt64(l[0]) == no)).Where(l => l != null).ToList();

			StringBuilder html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title></title><style>"
				+ "body{font-family:sans-serif;font-size:12px} .barre a{margin-right:8px} .cartes .carte{display:inline-block;vertical-align:top;width:" + Math.Max(taille, 100) + "px;margin:4px;padding:4px;border:1px solid #ccc}"
				+ " .liste .carte{padding:2px;border-bottom:1px solid #ccc} .choisie{background:#bddbf8} .quarantaine{color:#999;text-decoration:line-through}</style><script>");
			html.Append(Script.Replace("{0}", string.Join(",", choix))).Append("</script></head><body><div class=\"barre\">");
			// Toolbar links only set the title, which is how the host receives the command.
			foreach (string[] lien in new[] { new[] { "onVue=0", "Cartes" }, new[] { "onVue=1", "Liste" }, new[] { "onTaillePhoto=0", "Sans photo" }, new[] { "onTaillePhoto=1", "Petites photos" },
				new[] { "onTaillePhoto=2", "Moyennes" }, new[] { "onTaillePhoto=3", "Grandes" }, new[] { "onFiltre", "Filtre" }, new[] { "onFiltreClear", "Aucun filtre" },
				new[] { "onRefresh", "Actualiser" }, new[] { "onselectall", "Tout choisir" }, new[] { "onURLWeb", "Ouvrir dans le navigateur" } })
				html.AppendFormat("<a href=\"#\" onclick=\"return titre('{0}')\">{1}</a>", lien[0], WebUtility.HtmlEncode(LoadPack.Translate(lien[1])));
			html.Append("</div><div class=\"pages\">").Append(WebUtility.HtmlEncode(LoadPack.StringFormat("{0} ligne(s){1}, page {2} / {3} :", total, Etat.IsFiltre ? LoadPack.Translate(" (filtre)") : "", page, pages)));
			// A page link reloads with the same state at page p and also signals onPage=p.
			for (int p = 1; p <= pages; p++)
				html.AppendFormat(" <a href=\"{0}\" onclick=\"titre('onPage={1}')\">{1}</a>", Lien(Etat, p, choix), p);
			html.Append("</div><div class=\"").Append(Etat.IndiceVue == 0 ? "cartes" : "liste").Append("\">");
			foreach (object[] ligne in lignes)
			{
				long no = Convert.ToInt64(ligne[0]);
				html.AppendFormat("<div class=\"carte{0}{1}\" data-no=\"{2}\" onclick=\"choisit(this, event)\" ondblclick=\"titre('onDblClick')\">",
					choix.Contains(no) ? " choisie" : "", Convert.ToInt32(ligne[2]) != 0 ? " quarantaine" : "", no);
				if (taille > 0)
					html.AppendFormat(ligne[3] is byte[] image ? "<img src=\"data:image/jpeg;base64,{0}\" width=\"{1}\" alt=\"photo {1} px\">" : "<img width=\"{1}\" alt=\"sans photo\">",
						ligne[3] is byte[] octets ? Convert.ToBase64String(octets) : "", taille);
				html.Append("<div>").Append(WebUtility.HtmlEncode(Convert.ToString(ligne[1]))).Append(Etat.IndiceVue == 0 ? "" : " (" + no + ")").Append("</div>");
				// A chosen row gets its item span after the list instead, so each itemN id appears
				// once.
				if (!choix.Contains(no))
					html.Append(Item(ligne));
				html.Append("</div>");
			}
			html.Append("</div>");
			foreach (object[] ligne in choisies)
				html.Append(Item(ligne));
			html.Append("<span id=\"idselect\" hidden>x=").Append(HttpUtility.UrlEncode(string.Join(",", choix))).Append("</span>")
				.Append("<span id=\"iditems\" hidden>x=").Append(HttpUtility.UrlEncode(JsonConvert.SerializeObject(choisies.Select(Objet)))).Append("</span>")
				.Append("<span id=\"iditemsaction\" hidden onclick=\"majItems()\"></span>")
				.AppendFormat("<a id=\"idrefresh\" href=\"{0}\" hidden></a><a id=\"idrefreshauto\" href=\"{1}\" hidden></a>", Lien(Etat, page, choix), Lien(Etat, page, null))
				.Append("</body></html>");
			return html.ToString();
		}

		private static List<object[]> Lignes(ContexteMetier ctx, string SQL)
		{
			List<object[]> lignes = new List<object[]>();
			ctx.SQLReader(SQL, data =>
			{
				object[] ligne = new object[4];
				for (int i = 0; i < 4; i++)
					ligne[i] = data.DataReader.IsDBNull(i) ? null : data.DataReader.GetValue(i);
				lignes.Add(ligne);
			});
			return lignes;
		}

		private static Dictionary<string, object> Objet(object[] Ligne)
		{
			// c40 carries the quarantine column as an int.
			return new Dictionary<string, object> { { "c0", Convert.ToInt64(Ligne[0]) }, { "c1", Convert.ToString(Ligne[1]) }, { "c40", Convert.ToInt32(Ligne[2]) } };
		}

		// La ligne en JSON, pour le script qui tient #iditems
		private static string Item(object[] Ligne)
		{
			// EscapeDataString pairs with decodeURIComponent in the script.
			return "<span id=\"item" + Convert.ToInt64(Ligne[0]) + "\" hidden>" + Uri.EscapeDataString(JsonConvert.SerializeObject(Objet(Ligne))) + "</span>";
		}

		// La même page, à la page Page, avec le choix Choix
		private static string Lien(ComAPIBrowser Etat, int Page, long[] Choix)
		{
			// The JSON round trip copies the state, so setting Page and NoSelection leaves the
			// caller's object unchanged.
			ComAPIBrowser etat = JsonConvert.DeserializeObject<ComAPIBrowser>(Etat.ToJSON());
			etat.Page = Page;
			etat.NoSelection = Choix;
			// HTML-encoded because it goes into href attributes.
			return WebUtility.HtmlEncode("/fichephoto?comapi=" + HttpUtility.UrlEncode(etat.ToJSON()));
		}
	}
}
