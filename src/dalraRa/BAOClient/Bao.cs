using System;
using System.IO;
using System.Net;
using System.Text;
using dalraRa.Common;

namespace dalraRa.BAOClient
{
    /// <summary>
    /// HTTP client of the online reports service: form posts to endpoints under
    /// http://{Domain}, with the signed-in user's token.
    /// </summary>
    public static class Bao
    {
        /// <summary>
        /// Host of the service (with port and base path when the setting has them): the
        /// OnlineTasksURL global setting without its scheme and trailing slash.
        /// </summary>
        public static string Domain
        {
            get
            {
                string url = (GlobalProperties.OnlineTasksURL ?? "").Trim();
                if (url.Length == 0)
                {
                    throw new InvalidOperationException("The OnlineTasksURL setting does not name the online reports server.");
                }
                int scheme = url.IndexOf("://", StringComparison.Ordinal);
                if (scheme >= 0)
                {
                    url = url.Substring(scheme + 3);
                }
                return url.TrimEnd('/');
            }
        }

        /// <summary>
        /// Posts with the token of the portal sign-in. Without a sign-in to an organizational
        /// account it throws MissingBaoCredentialsException and sends nothing.
        /// </summary>
        public static string GetResponse(string endPointUrl, string postData)
        {
            if (!AGOUtilities.SignedInWithOrganizationalLevel2Account)
            {
                throw new MissingBaoCredentialsException();
            }
            string token, referer;
            AGOUtilities.GetToken(out token, out referer);
            if (string.IsNullOrEmpty(token))
            {
                throw new MissingBaoCredentialsException();
            }
            return GetResponse(endPointUrl, postData, token, null);
        }

        /// <summary>
        /// Posts postData (plus the token, when one is given) to endPointUrl, a path under
        /// Domain, and returns the reply text. An HTTP error status throws BaoResponseException
        /// with the status as Code and the reply text, an error reply (checkForError of the portal
        /// transport) one with the service's error. The request is attached to
        /// cancellationToken while it runs.
        /// </summary>
        public static string GetResponse(string endPointUrl, string postData, string token, CancellationToken cancellationToken)
        {
            string body = postData ?? "";
            if (!string.IsNullOrEmpty(token))
            {
                body += (body.Length > 0 ? "&" : "") + "token=" + Uri.EscapeDataString(token);
            }

            var request = (HttpWebRequest)WebRequest.Create("http://" + Domain + endPointUrl);
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            if (cancellationToken != null)
            {
                cancellationToken.Request = request;
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
                using (WebResponse response = request.GetResponse())
                {
                    string text = ReadText(response);
                    dalraRa.Common.GEClient.ArcGISOnline.checkForError(text, endPointUrl, postData);
                    return text;
                }
            }
            catch (WebException e)
            {
                var response = e.Response as HttpWebResponse;
                if (response == null)
                {
                    throw;
                }
                using (response)
                {
                    throw new BaoResponseException(e.Message, (int)response.StatusCode, ReadText(response), endPointUrl, postData, e);
                }
            }
            finally
            {
                if (cancellationToken != null)
                {
                    cancellationToken.Request = null;
                }
            }
        }

        private static string ReadText(WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
