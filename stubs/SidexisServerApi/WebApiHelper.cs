// Stand-in for the imaging server's client assembly (Sirona.Server.Api), written from SidexisManager's
// calls; not shipped. Plain HTTP against the server stand-in (stubs/PatientServer) or any server that
// answers these paths: {root}/ping, {root}/applications/{app}/tenants/{tenant} (the tenant's base URI
// as a JSON string), and JSON GETs below a tenant.
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace Sirona.Server.Api
{
    public static class WebApiHelper
    {
        /// <summary>
        /// The root of the server that last answered IsServerReachable, e.g.
        /// "http://127.0.0.1:8732/sironaserver/api".
        /// </summary>
        private static string _serverRoot;

        private const int RequestTimeout = 10000;

        /// <summary>
        /// Pings the server root; timeout in milliseconds. An answering root is kept for the tenant
        /// lookup.
        /// </summary>
        public static bool IsServerReachable(string serverRoot, int timeout)
        {
            try
            {
                Get(serverRoot + "/ping", timeout);
                _serverRoot = serverRoot;
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>
        /// The base URI of the tenant registered for the application, or null when there is none or
        /// no server answers.
        /// </summary>
        public static string GetDefaultTenantFromSidexis(string applicationGuid, string tenantGuid)
        {
            if (string.IsNullOrEmpty(_serverRoot))
                return null;
            return GetAnswerFromServer<string>(string.Format("{0}/applications/{1}/tenants/{2}", _serverRoot, applicationGuid, tenantGuid));
        }

        /// <summary>
        /// GETs the url and reads the JSON answer into T; default(T) when the request fails.
        /// </summary>
        public static T GetAnswerFromServer<T>(string url)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(Get(url, RequestTimeout));
            }
            catch (WebException)
            {
                return default(T);
            }
        }

        private static string Get(string url, int timeout)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Proxy = null;
            request.Timeout = timeout;
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }
    }
}
