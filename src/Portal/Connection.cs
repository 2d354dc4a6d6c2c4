/*
 * Builds REST endpoint URIs under the configured portal's sharing API and sends form-encoded
 * requests there, attaching a token obtained from AGOUtilities. Search sends one query for the
 * first chunk, reads the reported total, then sends the remaining page requests concurrently and
 * concatenates their results. GetResponseAsync turns parameters into a query string and runs the
 * blocking ArcGISOnline.getResponse on a worker thread, while HttpPost posts them with a new
 * HttpClient. Each URI property builds a new Uri on every read.
 */
namespace dalraRa.Common.Portal
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Security.Cryptography;
    using System.Threading.Tasks;
    using System.Web;
    using System.Runtime.Serialization.Json;
    using System.Web.Script.Serialization;

    using dalraRa.BAOClient;
    using dalraRa.Common.Portal.CommonAuxiliaryClasses;
    using dalraRa.Common.GEClient;

    public static class Connection
    {
        public static Uri PortalUri => new Uri(AGOUtilities.Portal);

        /// <summary>
        /// Relative resolution keeps the portal path only when it ends in a slash; otherwise its
        /// last segment is replaced by sharing/rest/.
        /// </summary>
        public static Uri RootUri => new Uri(PortalUri, "sharing/rest/");

        public static Uri ContentUri => new Uri(RootUri, "content/");

        private static Uri SearchUri => new Uri(RootUri, "search/");

        public static Uri CommunityUri => new Uri(RootUri, "community/");

        public static Uri PortalsUri => new Uri(RootUri, "portals/");

        public static int ChunkSize => 100;

        /// <summary>
        /// Trims slashes at each join so neighbouring parts meet at exactly one slash, and null
        /// parts count as empty; for ("a/", "/b", null) the result is "a/b/", and a null or empty
        /// array gives an empty string.
        /// </summary>
        public static string CombineUri(params string[] uriParts)
        {
            string uri = string.Empty;
            if (uriParts != null && uriParts.Count() > 0)
            {
                char[] trims = new char[] { '\\', '/' };
                // Leading slashes of the first part are kept, so an absolute path stays absolute.
                uri = (uriParts[0] ?? string.Empty).TrimEnd(trims);
                for (int i = 1; i < uriParts.Count(); i++)
                {
                    uri = string.Format("{0}/{1}", uri.TrimEnd(trims), (uriParts[i] ?? string.Empty).TrimStart(trims));
                }
            }
            return uri;
        }

        /// <summary>
        /// Each of these two getters calls AGOUtilities.GetToken on its own, so reading both token
        /// and referer fetches twice.
        /// </summary>
        public static string GetToken()
        {
            string token = null, referer = null;
            AGOUtilities.GetToken(out token, out referer);
            return token;
        }

        public static string GetReferer()
        {
            string token = null, referer = null;
            AGOUtilities.GetToken(out token, out referer);
            return referer;
        }

        public static Task<IList<UserItem>> Search(string searchQuery) {
            return Search(SearchUri, searchQuery);
        }

        public static async Task<IList<UserItem>> Search(Uri searchUri, string searchQuery)
        {
            List<UserItem> output = new List<UserItem>();

            var parameters = new NameValueCollection();
            parameters.Add("token", GetToken());
            parameters.Add("f", "json");
            parameters.Add("q", searchQuery);
            parameters.Add("num", Connection.ChunkSize.ToString());
            parameters.Add("sortOrder", "asc");
            parameters.Add("sortField", "title");
            parameters.Add("start", "1");
            string json = await GetResponseAsync(searchUri, parameters).ConfigureAwait(false);

            var result = Json.Deserialize<SearchResult>(json);

            output.AddRange(result.results);

            // With total 250 the loop makes requests starting at 101 and 201 and stops at i=3
            // because 300 is not below 250; with total 200 it makes only the start-101 request.
            if (result.total > Connection.ChunkSize)
            {
                var requests = new List<Task<string>>();
                for (int i = 1; Connection.ChunkSize * i < result.total; i++)
                {
                    // Copying the collection gives every concurrent request its own start value
                    // instead of sharing one mutable collection.
                    var chunkParameters = new NameValueCollection(parameters);
                    chunkParameters["start"] = ((Connection.ChunkSize * i) + 1).ToString();

                    var request = GetResponseAsync(searchUri, chunkParameters);
                    requests.Add(request);
                }

                // WhenAll returns responses in request order, so output stays sorted by start; one
                // failed request faults the whole search.
                var responses = await Task.WhenAll(requests).ConfigureAwait(false);

                output.AddRange(responses.SelectMany(x => Json.Deserialize<SearchResult>(x).results));
            }

            return output;
        }

        public static async Task<string> GetResponseAsync(Uri uri, NameValueCollection parameters)
        {
            string postData = MakeQuery(parameters);
            // Task.Run keeps the blocking call off the caller's thread; the awaiting caller
            // resumes without the captured context.
            string result = await Task.Run(() => ArcGISOnline.getResponse(uri.ToString(), postData, null, false)).ConfigureAwait(false);

            return result;
        }

        private static string MakeQuery(NameValueCollection nvc)
        {
            // Only values are URL-encoded and keys go in as is; a key added more than once yields
            // its values joined by commas.
            return (string.Join("&", nvc.AllKeys.Select(key => key + "=" + System.Net.WebUtility.UrlEncode(nvc[key]))));
        }

        public static NameValueCollection CreateCommonParameters()
        {
            return new NameValueCollection {
                { "f", "json" },
                { "token", GetToken() }
            };
        }

        public static async Task<string> HttpPost(string url, NameValueCollection parameters)
        {
            using (var httpClient = new HttpClient())
            {
                // Keys of a NameValueCollection are distinct, so ToDictionary cannot throw on
                // duplicates.
                Dictionary<string, string> form = parameters.Cast<string>().ToDictionary(x => x, x => parameters[x]);

                HttpContent content = new FormUrlEncodedContent(form);
                HttpResponseMessage response = await httpClient.PostAsync(url, content).ConfigureAwait(false);
                // The body is returned whatever the HTTP status, so callers must inspect the JSON
                // for errors.
                string msg = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                return msg;
            }
        }
    }
}
