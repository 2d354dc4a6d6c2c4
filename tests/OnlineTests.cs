/*
 * Runs the online-services client against the one local server of the process: how a token is got,
 * cached and tied to the stored user, the sign-in state that follows from the global settings, how
 * request bodies are built, how error replies become BaoResponseException, and how cancelling and
 * a saved proxy change a request. Most tests open an OnlineSession, so every setting they change
 * is put back. Comparing Server.Requests.Length before and after a call shows whether the call
 * reached the server at all.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Resources;
using dalraRa.BAOClient;
using dalraRa.Common.GEClient;
using OnlineServices;
using Xunit;

namespace dalraRa.Common.Tests
{
    public class OnlineTests
    {
        /// <summary>
        /// This is the server each OnlineSession signs into, so the requests and tokens seen here
        /// are those of the client under test.
        /// </summary>
        static OnlineServer Server { get { return OnlineSession.Server; } }

        [Fact]
        public void ExternalSignInGetsTokenFromPortalForStoredUser()
        {
            using (var session = new OnlineSession())
            {
                string token, referer;
                // The session clears any stored token, so this call has to ask the portal, which
                // records the user and referer of the token it issues.
                AGOUtilities.GetToken(out token, out referer);

                PortalToken issued = OnlineSession.Portal.TokenInfo(token);
                Assert.Equal(OnlineSession.User, issued.User);
                Assert.Equal(Server.Url, issued.Referer);
                Assert.Equal(Server.Url, referer);
                Assert.True(AGOUtilities.SignedIn);
                Assert.Equal(OnlineSession.User, AGOUtilities.AGOUserName);
                // Unlike the server URL, the portal address the client reports ends with a slash.
                Assert.Equal(Server.Url + "/", AGOUtilities.Portal);

                // A new stored user and password must give a token for the new user. The & and +
                // in the password would change the form fields if sent unencoded, so success shows
                // the credentials reach the portal intact.
                OnlineSession.Portal.AddUser("sea", "Sun&Sea+24", "2");
                session.Set("AGO_User", "sea");
                session.Set("AGO_Password", "Sun&Sea+24");
                AGOUtilities.GetToken(out token, out referer);
                Assert.Equal("sea", OnlineSession.Portal.TokenInfo(token)?.User);
            }
        }

        [Fact]
        public void TokenFromPortalIsReusedForItsUserOnly()
        {
            using (var session = new OnlineSession())
            {
                string token, referer, again, againReferer;
                AGOUtilities.GetToken(out token, out referer);
                // Counted after the first token, so an unchanged count shows the second call was
                // answered without asking the portal.
                int requests = Server.Requests.Length;
                AGOUtilities.GetToken(out again, out againReferer);
                Assert.Equal(token, again);
                Assert.Equal(requests, Server.Requests.Length);

                OnlineSession.Portal.AddUser("planner", "pw-planner", "2");
                session.Set("AGO_User", "planner");
                session.Set("AGO_Password", "pw-planner");
                AGOUtilities.GetToken(out again, out againReferer);
                Assert.Equal("planner", OnlineSession.Portal.TokenInfo(again)?.User);

                // This user was never added, and the password is still that of planner, so the
                // portal refuses with 400 instead of the client handing out another user's cached
                // token.
                session.Set("AGO_User", "auditor");
                Assert.Equal(400, Assert.Throws<BaoResponseException>(() => AGOUtilities.GetToken(out again, out againReferer)).Code);
            }
        }

        [Fact]
        public void StoredTokenIsUsedWithoutAskingPortal()
        {
            using (var session = new OnlineSession())
            {
                // A token and referer stored in the settings are returned as they are, and the
                // unchanged request count shows the portal is not asked.
                session.Set("AGO_Token", "stored-token");
                session.Set("AGO_Referer", "http://referer.test/");
                int requests = Server.Requests.Length;

                string token, referer;
                AGOUtilities.GetToken(out token, out referer);

                Assert.Equal("stored-token", token);
                Assert.Equal("http://referer.test/", referer);
                Assert.Equal(requests, Server.Requests.Length);
            }
        }

        [Fact]
        public void WithoutExternalSignInNobodyIsSignedInAndCredentialsAreRefused()
        {
            // Passing false gives the external sign-in flag a null value instead of True; the user
            // and password are still stored.
            using (new OnlineSession(signedIn: false))
            {
                Assert.False(AGOUtilities.SignedIn);
                Assert.Equal("", AGOUtilities.AGOUserName);
                Assert.Throws<AGOException>(() => AGOUtilities.CheckCredentials());
                // Building the info object does not throw; it keeps the failure in Exception and
                // leaves Token null.
                var info = new ArcGISOnline.ArcGISOnlineInfo();
                Assert.IsType<AGOException>(info.Exception);
                Assert.Null(info.Token);
            }
        }

        [Fact]
        public void PortalDescriptionNamesSignedInUserAndHelperServices()
        {
            using (new OnlineSession())
            {
                // Read from the portal's description of the signed-in user; level 2 is the one the
                // session's server gave when it added the user.
                UserInfo user = ArcGISOnline.UserInfo;

                Assert.Equal(OnlineSession.User, user.username);
                Assert.Equal("2", user.level);
                Assert.Equal(Server.Url + "/geoenrichment", ArcGISOnline.GeoenrichmentServer);
                Assert.Equal(new[] { Server.Url + "/geocode" }, AGOUtilities.GetLocatorURLs());
            }
        }

        /// <summary>
        /// Both getResponse and getResponseEx, which takes a new ArcGISOnlineInfo, are run with and
        /// without a token, and the same body rule must hold for both.
        /// </summary>
        [Theory]
        [InlineData(false, true)]
        [InlineData(false, false)]
        [InlineData(true, true)]
        [InlineData(true, false)]
        public void RequestBodyIsAppIdThenTokenThenCallerData(bool fromSnapshot, bool useToken)
        {
            using (new OnlineSession())
            {
                string url = Server.Url + "/sharing/accounts/self";
                string reply = fromSnapshot
                    ? ArcGISOnline.getResponseEx(url, "f=json", null, useToken, new ArcGISOnline.ArcGISOnlineInfo())
                    : ArcGISOnline.getResponse(url, "f=json", null, useToken);
                OnlineRequest sent = Server.Requests.Last();
                string token, referer;
                // Fetched after the request, this returns the token already cached for the user,
                // which is the one the request should have carried.
                AGOUtilities.GetToken(out token, out referer);

                // With a token the body reads appID=, the app id, &token=, the token, then
                // &f=json. Without one the token part is left out and, as the next check shows, no
                // Referer header is sent.
                Assert.Equal("appID=" + ArcGISOnline.AppID + (useToken ? "&token=" + token : "") + "&f=json", sent.Body);
                Assert.Equal(useToken ? referer : null, sent.Headers["Referer"]);
                Assert.Equal(useToken, Json.Deserialize<JSONSelf>(reply).user != null);
            }
        }

        class JSONSelf
        {
            public UserInfo user;
        }

        /// <summary>
        /// Three refusals: a wrong password over HTTPS gives 400, token generation over plain HTTP
        /// gives 403, and a forged token gives 498. The token flag is off, so the client adds no
        /// token of its own.
        /// </summary>
        [Theory]
        [InlineData(true, "/sharing/generateToken", "username=analyst&password=wrong&client=referer&referer=x&f=json", 400, "Unable to generate token.")]
        [InlineData(false, "/sharing/generateToken", "username=analyst&password=pw-analyst&client=referer&referer=x&f=json", 403, "SSL Required")]
        [InlineData(false, "/sharing/accounts/self", "token=forged&f=json", 498, "Invalid token.")]
        public void ErrorReplyOfPortalThrowsBaoResponseException(bool https, string path, string postData, int code, string message)
        {
            using (new OnlineSession())
            {
                string url = (https ? Server.HttpsUrl : Server.Url) + path;

                var e = Assert.Throws<BaoResponseException>(() => ArcGISOnline.getResponse(url, postData, null, false));

                Assert.Equal(code, e.Code);
                Assert.Equal(message, e.Message);
                Assert.Equal(url, e.EndPointUrl);
            }
        }

        /// <summary>
        /// Error shapes: plain text after an Error: prefix, a JSON error object with code and
        /// message, one with a subcode whose message becomes a localized text, a bare error string,
        /// and a job message list. From that list only errors are reported, unless warnings count
        /// as errors; then the descriptions are joined by line breaks.
        /// </summary>
        [Theory]
        [InlineData("Error: bad input", false, 0, "bad input")]
        [InlineData("{\"error\":{\"code\":400,\"message\":\"Bad request\"}}", false, 400, "Bad request")]
        [InlineData("{\"error\":{\"code\":403,\"subcode\":2,\"message\":\"Forbidden\"}}", false, 403, null)]
        [InlineData("{\"error\":\"plain text\"}", false, 0, "plain text")]
        [InlineData("{\"Messages\":[{\"Type\":\"esriJobMessageTypeError\",\"Description\":\"failed\"},{\"Type\":\"Warning\",\"Description\":\"careful\"}]}", false, 0, "failed")]
        [InlineData("{\"Messages\":[{\"Type\":\"esriJobMessageTypeError\",\"Description\":\"failed\"},{\"Type\":\"Warning\",\"Description\":\"careful\"}]}", true, 0, "failed\ncareful")]
        public void ErrorShapesOfRepliesAreRecognised(string reply, bool warningIsError, int code, string message)
        {
            var e = Assert.Throws<BaoResponseException>(() => ArcGISOnline.checkForError(reply, "u", "d", warningIsError));

            Assert.Equal(code, e.Code);
            // A null message in the data stands for the localized access error text. Line breaks
            // are turned into \n so the expected strings hold whatever Environment.NewLine is.
            Assert.Equal(message ?? new ResourceManager("dalraRa.Common.res.localization", typeof(AGOUtilities).Assembly).GetString("IDS_ACCESS_TO_GEOENRICHMENT_ERROR"),
                e.Message.Replace(Environment.NewLine, "\n"));
            Assert.Equal(reply, e.ResponseString);
        }

        [Theory]
        [InlineData("{\"token\":\"t\",\"expires\":1}")]
        [InlineData("{\"Messages\":[{\"Type\":\"Warning\",\"Description\":\"careful\"}]}")]
        public void RepliesWithoutErrorsPass(string reply)
        {
            // Passing means no exception: a token reply, and a message list holding only a warning
            // with the warning flag left at its default, are not errors.
            ArcGISOnline.checkForError(reply, "u", "d");
        }

        [Fact]
        public void CancelledRequestIsAbortedAndDetached()
        {
            // Cancelled before the request starts; no session is needed because no token is used.
            // The aborted request must not stay attached to the cancellation object afterwards.
            var cancel = new CancellationToken();
            cancel.Cancel();

            var e = Assert.Throws<WebException>(() => ArcGISOnline.getResponse(Server.Url + "/sharing/accounts/self", "f=json", cancel, false));

            Assert.Equal(WebExceptionStatus.RequestCanceled, e.Status);
            Assert.Null(cancel.Request);
        }

        [Theory]
        [InlineData("proxy-user", "proxy-pw", true)]
        [InlineData("proxy-user", "", false)]
        public void RequestsGoThroughSavedProxyWithCredentialsOnlyWhenPasswordIsSaved(string login, string password, bool admitted)
        {
            // The proxy settings file sits under the roaming application data. Its prior state is
            // kept so the finally block can write the old bytes back, remove the folder if the
            // test made it, or otherwise remove just the file.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Contoso\BusinessAnalyst");
            string file = Path.Combine(folder, "proxysettings.dat");
            bool hadFolder = Directory.Exists(folder);
            byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            // A second local server acts as the proxy and demands this credential.
            using (var proxy = new OnlineServer().Start())
            {
                proxy.ProxyCredential = new NetworkCredential(login, password);
                try
                {
                    ArcGISOnline.SaveProxySettings(proxy.Url, login, password);
                    string url, readLogin, readPassword;
                    ArcGISOnline.LoadProxySettings(out url, out readLogin, out readPassword);
                    // The runtime never proxies 127.0.0.1; 0.0.0.0 is proxied and still stays on this machine.
                    string target = "http://0.0.0.0:" + Server.Port + "/sharing/accounts/self";

                    Assert.Equal(new[] { proxy.Url, login, password }, new[] { url, readLogin, readPassword });
                    // With the password saved, the credential is sent and the proxy forwards the
                    // request. With an empty password no credential goes out and the proxy answers
                    // 407.
                    if (admitted)
                        ArcGISOnline.getResponse(target, "f=json", null, false);
                    else
                        Assert.Equal(HttpStatusCode.ProxyAuthenticationRequired,
                            ((HttpWebResponse)Assert.Throws<WebException>(() => ArcGISOnline.getResponse(target, "f=json", null, false)).Response).StatusCode);
                    // Either way the proxy saw the request, addressed by its full target URL.
                    Assert.Equal(target, proxy.Requests.Last().Target);
                }
                finally
                {
                    if (saved != null)
                        File.WriteAllBytes(file, saved);
                    else if (!hadFolder)
                        Directory.Delete(folder, true);
                    else
                        File.Delete(file);
                }
            }
        }
    }
}
