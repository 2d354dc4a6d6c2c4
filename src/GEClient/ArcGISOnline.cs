/*
 * Sends form-encoded POST requests to the online portal, checks each reply for several error
 * shapes, caches the portal's self description per portal and user, and keeps proxy settings on
 * disk. getResponse and getResponseEx wrap getWebResponse and getWebResponseEx, which build the
 * request, apply any proxy read by LoadProxySettings, and prefix the token and app ID to the body.
 * checkForError then turns an error reply into a BaoResponseException. getResponse looks the token
 * up at call time and may trigger a sign-in, while getResponseEx uses values captured earlier in
 * an ArcGISOnlineInfo. PortalDescription backs UserInfo, GeoenrichmentServer and IsLevel2Account
 * from one cached request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using dalraRa.BAOClient;
using System.Security.Cryptography;
using dalraRa.Common.Portal;
using dalraRa.Common.Helpers;

namespace dalraRa.Common.GEClient
{
    public static class ArcGISOnline
    {
        /// <summary>
        /// Name of the proxy settings file, which SaveProxySettings and getFilePath place in the
        /// per-user application data folder.
        /// </summary>
        private const string c_proxySettingsFileName = "proxysettings.dat";

        /// <summary>
        /// Builds and sends the POST and returns the raw response; the caller must close it and
        /// clear the token's Request, which getResponse does in its finally block. The body ends up
        /// as appID, then the token if one is found, then the caller's data, joined by '&amp;'.
        /// </summary>
        internal static WebResponse getWebResponse(string endPointUrl, string postData, CancellationToken cancellationToken, bool useToken = true)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endPointUrl);
            request.AllowAutoRedirect = true;
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Timeout = 10 * 60 * 1000; //  10 min in msecs
            // Sends the body at once instead of waiting for a 100-Continue reply from the server.
            request.ServicePoint.Expect100Continue = false;
            request.AutomaticDecompression = DecompressionMethods.GZip;
            request.Headers.Set(HttpRequestHeader.AcceptEncoding, "gzip, deflate");

            string proxyUrl, proxyLogin, proxyPassword;
            // The proxy file is read on every request, so settings saved by SaveProxySettings
            // apply from the next call; with no file all three values are empty and request.Proxy
            // is left unchanged.
            LoadProxySettings(out proxyUrl, out proxyLogin, out proxyPassword);
            if (!string.IsNullOrEmpty(proxyUrl))
            {
                WebProxy proxy = new WebProxy(proxyUrl);
                // Credentials are attached only when both login and password are non-empty;
                // otherwise the proxy is used without them.
                if (!string.IsNullOrEmpty(proxyLogin) && !string.IsNullOrEmpty(proxyPassword))
                {
                    proxy.Credentials = new NetworkCredential(proxyLogin, proxyPassword);
                }
                request.Proxy = proxy;
            }

            if (useToken)
            {
                string token = "";
                string referer = "";
                // When no token is available, one sign-in attempt is made and the lookup repeated;
                // if the token is still empty, the request goes out without one.
                AGOUtilities.GetToken(out token, out referer);

                if (string.IsNullOrEmpty(token))
                {
                    AGOUtilities.AttemptSignIn(null);
                    AGOUtilities.GetToken(out token, out referer);
                }
                if (!string.IsNullOrEmpty(token))
                {
                    // The token goes first, and the '&' is added only when there is existing data,
                    // e.g. token 'abc' and data 'f=json' give 'token=abc&f=json'.
                    if (!string.IsNullOrEmpty(postData))
                    {
                        postData = "&" + postData;
                    }
                    postData = "token=" + token + postData;
                }
                if (!string.IsNullOrEmpty(referer))
                    request.Referer = referer;
            }

            if (!string.IsNullOrEmpty(postData))
            {
                postData = "&" + postData;
            }

            // Worked example: 'token=abc&f=json' becomes 'appID=' + AppID + '&token=abc&f=json';
            // with no token and no data the body is just 'appID=' + AppID.
            postData = "appID=" + AppID + postData;

            if (cancellationToken != null)
            {
                // Stores the live request on the token before any network I/O; the getResponse
                // wrappers set it back to null in finally.
                cancellationToken.Request = request;
            }
            // The request stream must be closed before GetResponse sends the request.
            byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(postData);
            Stream newStream = request.GetRequestStream();
            newStream.Write(dataBytes, 0, dataBytes.Length);
            newStream.Close();

            return request.GetResponse();
        }


        /// <summary>
        /// Sends the same request as getWebResponse, but the token and referer come from the
        /// snapshot in agoInfo, so no token lookup or sign-in happens here; agoInfo must be
        /// non-null when useToken is true.
        /// </summary>
        internal static WebResponse getWebResponseEx(string endPointUrl, string postData, CancellationToken cancellationToken, bool useToken, ArcGISOnlineInfo agoInfo)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endPointUrl);
            request.AllowAutoRedirect = true;
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Timeout = 10 * 60 * 1000; //  10 min in msecs
            request.ServicePoint.Expect100Continue = false;
            request.AutomaticDecompression = DecompressionMethods.GZip;
            request.Headers.Set(HttpRequestHeader.AcceptEncoding, "gzip, deflate");

            string proxyUrl, proxyLogin, proxyPassword;
            LoadProxySettings(out proxyUrl, out proxyLogin, out proxyPassword);
            if (!string.IsNullOrEmpty(proxyUrl))
            {
                WebProxy proxy = new WebProxy(proxyUrl);
                if (!string.IsNullOrEmpty(proxyLogin) && !string.IsNullOrEmpty(proxyPassword))
                {
                    proxy.Credentials = new NetworkCredential(proxyLogin, proxyPassword);
                }
                request.Proxy = proxy;
            }
            if (useToken)
            {
                // An empty snapshot token sends the request without one rather than retrying
                // sign-in.
                if (!string.IsNullOrEmpty(agoInfo.Token))
                {
                    if (!string.IsNullOrEmpty(postData))
                    {
                        postData = "&" + postData;
                    }
                    postData = "token=" + agoInfo.Token + postData;
                }
                if (!string.IsNullOrEmpty(agoInfo.Referer))
                    request.Referer = agoInfo.Referer;
            }

            if (!string.IsNullOrEmpty(postData))
            {
                postData = "&" + postData;
            }

            postData = "appID=" + AppID + postData;

            if (cancellationToken != null)
            {
                cancellationToken.Request = request;
            }
            byte[] dataBytes = Encoding.ASCII.GetBytes(postData);
            Stream newStream = request.GetRequestStream();
            newStream.Write(dataBytes, 0, dataBytes.Length);
            newStream.Close();

            return request.GetResponse();
        }


        /// <summary>
        /// Captures credential state and settings at construction, so later requests can go through
        /// getResponseEx without reading AGOUtilities again.
        /// </summary>
        public class ArcGISOnlineInfo
        {
            public ArcGISOnlineInfo()
            {
                Exception = null;
                try
                {
                    // An AGOException from the credential check is kept in Exception instead of
                    // thrown; Portal, AGOUserName, GEDomain, the alt-URL flags, Token and Referer
                    // then keep their defaults of null or false.
                    Geoenrichment.CheckCredentials();
                }
                catch (AGOException e)
                {
                    Exception = e;
                }

                if (Exception == null)
                {
                    Portal = AGOUtilities.Portal;
                    AGOUserName = AGOUtilities.AGOUserName;
                    GEDomain = Geoenrichment.Domain;
                    OnlineTasksUseAltURL = GlobalProperties.OnlineTasksUseAltURL;
                    OnlineTasksAltURLRequiresToken = GlobalProperties.OnlineTasksAltURLRequiresToken;

                    string token = "";
                    string referer = "";
                    try
                    {
                        // Any failure to get a token is swallowed, so Token and Referer may be
                        // empty even when the credentials checked out.
                        AGOUtilities.GetToken(out token, out referer);
                    }
                    catch
                    {
                    }
                    Token = token;
                    Referer = referer;
                }
                // The two country settings are captured whether or not the credential check
                // failed.
                DefaultGeoenrichmentCountry = GlobalProperties.DefaultGeoenrichmentCountry;
                HierarchyForGeoEnrichmentCountry = GlobalProperties.HierarchyForGeoEnrichmentCountry;
            }

            public string HierarchyForGeoEnrichmentCountry { get; private set; }

            public string DefaultGeoenrichmentCountry { get; private set; }

            public string Portal { get; private set; }

            public string AGOUserName { get; private set; }

            public string GEDomain { get; private set; }

            public bool OnlineTasksUseAltURL { get; private set; }

            public bool OnlineTasksAltURLRequiresToken { get; private set; }

            /// <summary>
            /// False only when the alternate URL is in use and does not require a token: (true,
            /// false) gives false, while (false, anything) or (true, true) give true.
            /// </summary>
            public bool UseToken
            {
                get { return (!OnlineTasksUseAltURL || OnlineTasksAltURLRequiresToken); }
            }

            public string Token { get; private set; }

            public string Referer { get; private set; }

            public AGOException Exception { get; private set; }
        }

        /// <summary>
        /// Reads the whole reply as text and runs checkForError before returning it; the finally
        /// block closes the response and clears the cancellation token's request even when the
        /// request or the check throws.
        /// </summary>
        public static string getResponseEx(
                  string endPointUrl,
                  string postData,
                  CancellationToken cancellationToken,
                  bool useToken,
                  ArcGISOnlineInfo agoInfo)
        {
            WebResponse response = null;
            try
            {
                response = getWebResponseEx(endPointUrl, postData, cancellationToken, useToken, agoInfo);
                var reader = new StreamReader(response.GetResponseStream());
                string strResult = reader.ReadToEnd();
                checkForError(strResult, endPointUrl, postData);
                return strResult;
            }
            finally
            {
                if (cancellationToken != null)
                {
                    cancellationToken.Request = null;
                }
                if (response != null)
                {
                    response.Close();
                }
            }
        }
        /// <summary>
        /// Token-aware counterpart of getResponseEx: the token is looked up at call time and a
        /// sign-in may be attempted, and useToken defaults to true.
        /// </summary>
        public static string getResponse(string endPointUrl, string postData, CancellationToken cancellationToken = null, bool useToken = true)
        {
            WebResponse response = null;
            try
            {
                response = getWebResponse(endPointUrl, postData, cancellationToken, useToken);
                var reader = new StreamReader(response.GetResponseStream());
                string strResult = reader.ReadToEnd();
                checkForError(strResult, endPointUrl, postData);
                return strResult;
            }
            finally
            {
                if (cancellationToken != null)
                {
                    cancellationToken.Request = null;
                }
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// Tries four reply shapes in order and throws a BaoResponseException for the first one
        /// that signals an error; a reply matching none returns normally. Deserialization failures
        /// are swallowed, so a body that doesn't fit one shape falls through to the next.
        /// </summary>
        public static void checkForError(string response, string endPointUrl, string postData, bool treatWarningAsError = false)
        {
            // Plain-text form, matched case-insensitively: 'Error:  quota' yields the message
            // 'quota' once the six-character prefix and leading spaces are removed.
            if (response.StartsWith("error:", StringComparison.OrdinalIgnoreCase))
            {
                throw new BaoResponseException(response.Substring(6).TrimStart(' '), 0, response, endPointUrl, postData);
            }

            JSONErrorResponse result = null;
            try
            {
                result = Json.Deserialize<JSONErrorResponse>(response);
            }
            catch
            {
            }
            if (result != null && result.error != null)
            {
                // Code 403 with subcode 2 is reported with a localized access message instead of
                // the server's text.
                if (result.error.code == 403 && result.error.subcode == 2)
                {
                    throw new BaoResponseException(res.localization.IDS_ACCESS_TO_GEOENRICHMENT_ERROR, result.error.code, response, endPointUrl, postData);
                }
                throw new BaoResponseException(result.error.message, result.error.code, response, endPointUrl, postData);
            }

            JSONErrorResponse2 result2 = null;
            try
            {
                result2 = Json.Deserialize<JSONErrorResponse2>(response);
            }
            catch
            {
            }
            // Shape in which error is a plain string rather than an object.
            if (result2 != null && !string.IsNullOrEmpty(result2.error))
            {
                throw new BaoResponseException(result2.error, 0, response, endPointUrl, postData);
            }

            JSONErrorResponse3 result3 = null;
            try
            {
                result3 = Json.Deserialize<JSONErrorResponse3>(response);
            }
            catch
            {
            }
            // Collects the description of every message that CheckMessage accepts and joins them
            // with new lines; if none qualify, the method returns without throwing.
            if (result3 != null && result3.Messages != null)
            {
                var messages = (from m in result3.Messages
                                where CheckMessage(m, treatWarningAsError)
                                select m.description);
                if (messages.Any())
                {
                    throw new BaoResponseException(string.Join(Environment.NewLine, messages), 0, response, endPointUrl, postData);
                }
            }
        }

        /// <summary>
        /// True when type contains 'error' in any case, or contains 'warning' and warnings count as
        /// errors; e.g. type 'Warning' gives true only with treatWarningAsError. An empty or
        /// whitespace type never counts.
        /// </summary>
        private static bool CheckMessage(JSONErrorMessage message, bool treatWarningAsError)
        {
            if (!string.IsNullOrWhiteSpace(message.type))
            {
                if (message.type.ToUpperInvariant().IndexOf("error", StringComparison.InvariantCultureIgnoreCase) != -1 ||
                    (treatWarningAsError && message.type.IndexOf("warning", StringComparison.InvariantCultureIgnoreCase) != -1))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Key for s_portal2User2Description: two instances are equal when both portal URL and user
        /// name match.
        /// </summary>
        private class PortalUser
        {
            public PortalUser(string portal, string user)
            {
                this.PortalURL = portal;
                this.User = user;
            }

            public override bool Equals(object obj)
            {
                PortalUser other = obj as PortalUser;
                return other.PortalURL == this.PortalURL && other.User == this.User;
            }

            /// <summary>
            /// Combines both fields with the 17/23 multiply-add; PortalURL and User must be
            /// non-null here.
            /// </summary>
            public override int GetHashCode()
            {
                int hash = 17;
                hash = hash * 23 + this.PortalURL.GetHashCode();
                hash = hash * 23 + this.User.GetHashCode();
                return hash;
            }

            public string PortalURL;
            public string User;
        }

        /// <summary>
        /// Self descriptions per portal and user; entries are added on first use and never removed,
        /// so server-side changes aren't seen for a pair already cached.
        /// </summary>
        private static Dictionary<PortalUser, JSONPortalDescription> s_portal2User2Description = new Dictionary<PortalUser, JSONPortalDescription>();

        /// <summary>
        /// Returns the cached description for the current portal and user, or posts f=json with a
        /// token to 'sharing/accounts/self', stores the result and returns it. A failed request
        /// throws and leaves nothing cached.
        /// </summary>
        internal static JSONPortalDescription PortalDescription
        {
            get
            {
                PortalUser user = new PortalUser(AGOUtilities.Portal, AGOUtilities.AGOUserName);
                JSONPortalDescription desc;
                if (s_portal2User2Description.TryGetValue(user, out desc))
                    return desc;

                    string portalURL = Connection.CombineUri(user.PortalURL, "sharing/accounts/self");
                    string postData = "f=json";
                    string response = getResponse(portalURL, postData, null, true);
                    desc = Json.Deserialize<JSONPortalDescription>(response);
                    s_portal2User2Description[user] = desc;
                    return desc;
            }
        }

        /// <summary>
        /// Reads through PortalDescription, so the first access for a portal and user makes a
        /// network request.
        /// </summary>
        public static UserInfo UserInfo 
        {
            get
            {
                return PortalDescription.user;
            }
        }

        public static string GeoenrichmentServer
        {
            get
            {
                return PortalDescription.helperServices.geoenrichment.URL;
            }
        }


        /// <summary>
        /// True when the user's level is '2' or empty; any failure, including a failed request, is
        /// logged and reported as false.
        /// </summary>
        internal static bool IsLevel2Account
        {
            get
            {
                try
                {
                    string level = PortalDescription.user.level;
                    return string.IsNullOrEmpty(level) || level == "2";
                }
                catch (Exception ex)
                {
                    Logger.Trace(ex.ToString());
                    return false;
                }
            }
        }

        /// <summary>
        /// Sent as appID at the start of every request body built here.
        /// </summary>
        public const string AppID = "YOUR_APP_ID";

        /// <summary>
        /// Writes url, login and then the password block, replacing any existing file.
        /// LoadProxySettings reads them back in this order, so both must change together. url and
        /// login must be non-null because BinaryWriter.Write(string) rejects null.
        /// </summary>
        public static void SaveProxySettings(string url, string login, string password)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            path = System.IO.Path.Combine(path, @"Contoso\BusinessAnalyst");

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string proxySettingsPath = System.IO.Path.Combine(path, c_proxySettingsFileName);
            using (BinaryWriter writer = new BinaryWriter(File.Create(proxySettingsPath), Encoding.UTF8))
            {
                writer.Write(url);
                writer.Write(login);
                SavePwd(writer, password);
                writer.Close();
            }
        }

        /// <summary>
        /// All outputs start empty, so a missing file means no proxy; a truncated file makes
        /// ReadString or ReadInt32 throw, and that exception reaches the request's caller.
        /// </summary>
        public static void LoadProxySettings(out string url, out string login, out string password)
        {
            url = string.Empty;
            login = string.Empty;
            password = string.Empty;

            string proxySettingsPath = getProxySettingsFilePath();
            if (!File.Exists(proxySettingsPath))
            {
                return;
            }

            using (BinaryReader reader = new BinaryReader(File.OpenRead(proxySettingsPath), Encoding.UTF8))
            {
                url = reader.ReadString();
                login = reader.ReadString();
                LoadPwd(reader, out password);
                reader.Close();
            }
        }

        /// <summary>
        /// Reads a 4-byte length; zero means no password, otherwise that many bytes are unprotected
        /// and decoded as UTF-8.
        /// </summary>
        private static void LoadPwd(BinaryReader reader, out string password)
        {
            password = string.Empty;
            int bytesLen = reader.ReadInt32();
            if (bytesLen != 0)
            {
                // With CurrentUser scope, only the Windows account that saved the file can
                // unprotect it, and the entropy must match the bytes SavePwd uses.
                password = Encoding.UTF8.GetString(
                    ProtectedData.Unprotect(
                        reader.ReadBytes(bytesLen), 
                        new byte[] { 0, 0, 0, 0, 0 }, 
                        DataProtectionScope.CurrentUser));
            }
        }

        /// <summary>
        /// A null or empty password is stored as a length of zero; otherwise the protected bytes
        /// are prefixed with their length so LoadPwd knows how many to read.
        /// </summary>
        private static void SavePwd(BinaryWriter writer, string password)
        {
            byte[] passwordBytes = null;
            if (!string.IsNullOrEmpty(password))
            {
                passwordBytes = ProtectedData.Protect(
                    Encoding.UTF8.GetBytes(password), 
                    new byte[] { 0, 0, 0, 0, 0 }, 
                    DataProtectionScope.CurrentUser);
            }

            if (passwordBytes != null)
            {
                writer.Write(passwordBytes.Length);
                writer.Write(passwordBytes);
            }
            else
            {
                writer.Write(0);
            }
        }

        private static string getProxySettingsFilePath()
        {
            return getFilePath(c_proxySettingsFileName);
        }

        /// <summary>
        /// Resolves to the same folder that SaveProxySettings creates.
        /// </summary>
        private static string getFilePath(string fileName)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            path = System.IO.Path.Combine(path, @"Contoso\BusinessAnalyst");
            return System.IO.Path.Combine(path, fileName);
        }
    }
}
