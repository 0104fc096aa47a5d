/*
 * Builds absolute addresses for the web service's fichephoto, home and polaris pages, plus the
 * matching form-encoded bodies that carry a request serialized to JSON. Each Uri method first sets
 * the session cookie on the embedded browser, then appends its path to the replicator's
 * WebServiceURI. InfoBrowse instead queries the service directly through the business context's
 * web API.
 */
using System;
using LienSGBDM;
using RepDaemon.WebService2.ConnecteurWebFrom;
using System.Web;
using RepGestionBase;
using System.Net;

namespace Browse
{
    public class AppelApi
    {
        /// <summary>
        /// Returns the web service URI, which every Uri method passes as the cookie's host.
        /// </summary>
        static String Host()
        {
            String host = SGBDM.Replicateur.Host;
            if (host.IndexOf(":") >= 0) host = "[" + host + "]";
            return SGBDM.Replicateur.WebAPI.WebServiceURI;
        }

        public static String UriConnect(ComAPIBrowser ComAPIBrowser, out String Post)
        {
            VegaGecko64.WebBrowser.Cookie(Host(), SGBDM.Replicateur.WebAPI.SessionID);
            // Body is a single comapi field holding the URL-encoded JSON, to be posted to
            // /fichephoto.
            Post = $"comapi={HttpUtility.UrlEncode(ComAPIBrowser.ToJSON())}";

            return new Uri(SGBDM.Replicateur.WebAPI.WebServiceURI + "/fichephoto", UriKind.Absolute).AbsoluteUri;
        }

        public static String UriBrowse(ComAPIBrowser ComAPIBrowser)
        {
            VegaGecko64.WebBrowser.Cookie(Host(), SGBDM.Replicateur.WebAPI.SessionID);
            // Same target as UriConnect, but the request travels in the query string instead of a
            // body.
            return new Uri(SGBDM.Replicateur.WebAPI.WebServiceURI + $"/fichephoto?comapi={HttpUtility.UrlEncode(ComAPIBrowser.ToJSON())}", UriKind.Absolute).AbsoluteUri;
        }

        public static String UriHome(ComAPI ComAPI, out String Post)
        {
            VegaGecko64.WebBrowser.Cookie(Host(), SGBDM.Replicateur.WebAPI.SessionID);
            Post = $"comapi={HttpUtility.UrlEncode(ComAPI.ToJSON())}";
            return new Uri(SGBDM.Replicateur.WebAPI.WebServiceURI + "/home", UriKind.Absolute).AbsoluteUri;
        }

        public static String UriPolaris(ComAPI ComAPI, out String Post)
        {
            VegaGecko64.WebBrowser.Cookie(Host(), SGBDM.Replicateur.WebAPI.SessionID);

            // Unlike UriHome, the body also carries the session id ahead of the comapi field.
            Post = $"sessionId=" + SGBDM.Replicateur.WebAPI.SessionID + $"&comapi={HttpUtility.UrlEncode(ComAPI.ToJSON())}";
            return new Uri(SGBDM.Replicateur.WebAPI.WebServiceURI + $"/polaris", UriKind.Absolute).AbsoluteUri;
        }

        public static String[] InfoBrowse(ContexteMetier ContexteMetier, ComAPIBrowser ComAPIBrowser)
        {
            try
            {
                // The request's Guid is URL-encoded into the query string.
                return ContexteMetier.WebAPI.Get<String[]>(ContexteMetier.ProgressTraitment, $"ConnecteurWebFrom.InfoBrowse?guid={HttpUtility.UrlEncode(ComAPIBrowser.Guid)}", new String[0]);
            }
            catch (WebException ex)
            {
                throw ex;
            }
        }




    }
}
