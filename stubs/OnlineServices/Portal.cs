// Stand-in for the portal's sharing API: token generation for the accounts a test adds, and the
// account description (sharing/accounts/self) naming the signed-in user and the helper services,
// whose addresses point back at this server under the paths in HelperServices.
using System;
using System.Collections.Generic;
using System.Linq;

namespace OnlineServices
{
    public class PortalService : IOnlineService
    {
        private readonly Dictionary<string, string[]> m_users = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, PortalToken> m_tokens = new Dictionary<string, PortalToken>();

        /// <summary>Helper services the description names, by name, at these paths of this server.</summary>
        public readonly Dictionary<string, string> HelperServices = new Dictionary<string, string>
        {
            { "geoenrichment", "/geoenrichment" },
            { "serviceArea", "/routing/serviceArea" },
            { "asyncLocationAllocation", "/routing/locationAllocation" },
            { "asyncODCostMatrix", "/routing/odCostMatrix" },
            { "routingUtilities", "/routing/utilities" },
            { "geocode", "/geocode" },
        };

        public void Register(OnlineServer server)
        {
            server.Map("POST", "/sharing/generateToken", GenerateToken);
            server.Map("*", "/sharing/accounts/self", Self);
        }

        public void AddUser(string username, string password, string level)
        {
            lock (m_users)
                m_users[username] = new[] { password, level };
        }

        /// <summary>What the token was issued for, or null for a token never issued.</summary>
        public PortalToken TokenInfo(string token)
        {
            PortalToken info;
            lock (m_tokens)
                return token != null && m_tokens.TryGetValue(token, out info) ? info : null;
        }

        /// <summary>
        /// The user of an unexpired token, or null. A token issued for a referer is valid only with
        /// that referer; a null referer skips that check.
        /// </summary>
        public string UserOf(string token, string referer)
        {
            PortalToken info = TokenInfo(token);
            bool valid = info != null && info.Expires > DateTime.UtcNow && (referer == null || info.Referer == null || info.Referer == referer);
            return valid ? info.User : null;
        }

        private object GenerateToken(OnlineRequest request)
        {
            if (!request.Secure)
                return OnlineServer.Error(403, "SSL Required");
            string[] user;
            lock (m_users)
                m_users.TryGetValue(request["username"] ?? "", out user);
            if (user == null || user[0] != request["password"])
                return OnlineServer.Error(400, "Unable to generate token.", "Invalid username or password.");
            bool forReferer = request["client"] == "referer";
            if (forReferer && string.IsNullOrEmpty(request["referer"]))
                return OnlineServer.Error(400, "Unable to generate token.", "'referer' must be specified.");

            int minutes;
            var info = new PortalToken
            {
                User = request["username"],
                Referer = forReferer ? request["referer"] : null,
                Expires = DateTime.UtcNow.AddMinutes(int.TryParse(request["expiration"], out minutes) ? minutes : 60),
            };
            string token = Guid.NewGuid().ToString("N");
            lock (m_tokens)
                m_tokens[token] = info;
            return new { token, expires = (long)(info.Expires - new DateTime(1970, 1, 1)).TotalMilliseconds };
        }

        private object Self(OnlineRequest request)
        {
            string token = request["token"];
            string username = string.IsNullOrEmpty(token) ? null : UserOf(token, request.Headers["Referer"] ?? "");
            if (!string.IsNullOrEmpty(token) && username == null)
                return OnlineServer.Error(498, "Invalid token.");

            var helpers = HelperServices.ToDictionary(h => h.Key, h => (object)new { url = request.BaseUrl + h.Value });
            if (helpers.ContainsKey("geocode"))
                helpers["geocode"] = new[] { helpers["geocode"] };
            var description = new Dictionary<string, object> { { "portalHostname", request.Headers["Host"] }, { "helperServices", helpers } };
            if (username != null)
            {
                lock (m_users)
                    description["user"] = new { username, level = m_users[username][1] };
            }
            return description;
        }
    }

    public class PortalToken
    {
        public string User { get; set; }
        public string Referer { get; set; }
        public DateTime Expires { get; set; }
    }
}
