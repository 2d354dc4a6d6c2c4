// Stand-in for the portal's content, search and community API (sharing/rest): items with their
// resources and data, the users' folders, sharing, groups, the portal's own description and its
// service-name check, kept in memory as the requests (and the tests' AddItem) create, change and
// delete them. Every request needs a token of PortalService, checked against the request's
// Referer when it sends one (a page under the address the token was issued for passes). Users see
// their own items and groups, those shared with the organization or with everyone, and items
// shared with groups they own. Search takes field:value and field:"phrase" terms, bare words
// (looked for in title, tags and type keywords), AND, OR and parentheses; terms without an
// operator between them must all match; a term matches when its words stand together, in order,
// in one value of the field, ignoring case. Paths answer with or without a trailing slash, and an
// item of a user's content is found with or without its folder in the path. Uploads are kept as
// text; archives are not unpacked.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace OnlineServices
{
    /// <summary>
    /// Requests reach the handlers through Map, which reads the query, form and any multipart
    /// upload into a Form, resolves the token's user, and runs the handler under SyncRoot. SyncRoot
    /// is also taken by AddItem, and it guards the item, group and folder lists those handlers
    /// share. Items keep their fields in a case-insensitive dictionary that search, sharing and
    /// ownership checks all read. QueryParser turns q into a predicate, and Search applies it
    /// before sorting and paging.
    /// </summary>
    public class PortalContentService : IOnlineService
    {
        private static readonly string[] s_lists = { "tags", "typeKeywords" };
        private static readonly string[] s_notFields = { "f", "token", "appID", "file", "archive" };

        internal readonly object SyncRoot = new object();
        private readonly List<PortalItem> m_items = new List<PortalItem>();
        private readonly List<Dictionary<string, object>> m_groups = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> m_folders = new List<Dictionary<string, object>>();
        private OnlineServer m_server;

        public readonly string PortalId = NewId();

        public void Register(OnlineServer server)
        {
            m_server = server;
            Map("/sharing/rest/search", (r, f, user) => Search(m_items.Where(i => Sees(user, i)).Select(i => i.Fields), f.Values));
            // The name is fixed here, unlike the real portal, which returns the organization's own
            // name along with many more properties.
            Map("/sharing/rest/portals/self", (r, f, user) => new { id = PortalId, name = "Local portal", portalHostname = r.Headers["Host"] });
            Map("/sharing/rest/portals/{portal}/isServiceNameAvailable", (r, f, user) => r.RouteValues["portal"] != PortalId
                ? OnlineServer.Error(400, "Invalid portal id.")
                : new { available = !m_server.Service<HostedFeatureServices>().Exists(f.Values["name"]) });
            // There is no group membership in this stub, so only the groups the user owns are
            // listed, whereas the real portal lists every group the user belongs to.
            Map("/sharing/rest/community/self", (r, f, user) => new { username = user, groups = m_groups.Where(g => Is(g["owner"], user)).ToArray() });
            Map("/sharing/rest/community/groups", (r, f, user) => Search(m_groups.Where(g => Is(g["owner"], user) || IsShared(g)), f.Values));
            Map("/sharing/rest/community/createGroup", CreateGroup);
            Map("/sharing/rest/community/groups/{group}/delete", DeleteGroup);
            Map("/sharing/rest/content/users/{user}", UserContent);
            Map("/sharing/rest/content/users/{user}/createFolder", CreateFolder);
            Map("/sharing/rest/content/users/{user}/addItem", (r, f, user) => OwnPath(r, user) ?? new { success = true, id = NewItem(user, f).Fields["id"], folder = (string)null });
            Map("/sharing/rest/content/users/{user}/{folder}", UserContent);
            Map("/sharing/rest/content/users/{user}/items/{id}/{op}", UserItem);
            Map("/sharing/rest/content/users/{user}/{folder}/items/{id}/{op}", UserItem);
            Map("/sharing/rest/content/items/{id}", Item);
            Map("/sharing/rest/content/items/{id}/{op}", Item);
            Map("/sharing/rest/content/items/{id}/resources/{name}", Item);
        }

        /// <summary>Adds an item as its owner would; list fields take comma-separated values. Returns its id.</summary>
        public string AddItem(string owner, string access, string type, string title, string url = null, string typeKeywords = null, string tags = null)
        {
            var values = new NameValueCollection { { "type", type }, { "title", title }, { "url", url }, { "typeKeywords", typeKeywords }, { "tags", tags } };
            lock (SyncRoot)
            {
                PortalItem item = NewItem(owner, new Form { Values = values });
                item.Fields["access"] = access;
                return (string)item.Fields["id"];
            }
        }

        /// <summary>Whether the user sees the item (false when there is none).</summary>
        internal bool Sees(string user, string itemId)
        {
            PortalItem item = Find(itemId);
            return item != null && Sees(user, item);
        }

        /// <summary>
        /// PortalService.UserOf, taking a Referer (a page's address) under the address the token
        /// was issued for as that referer.
        /// </summary>
        internal static string UserOf(OnlineServer server, string token, string referer)
        {
            PortalToken info = server.Service<PortalService>().TokenInfo(token);
            bool under = info != null && info.Referer != null && referer != null && referer.StartsWith(info.Referer, StringComparison.OrdinalIgnoreCase);
            return server.Service<PortalService>().UserOf(token, under ? info.Referer : referer);
        }

        private void Map(string path, Func<OnlineRequest, Form, string, object> handler)
        {
            Func<OnlineRequest, object> checkedHandler = request =>
            {
                Form form = Form.Read(request);
                string user = UserOf(m_server, form.Values["token"], request.Headers["Referer"]);
                // Every request, searches included, needs a valid token here; the real portal also
                // answers anonymous requests, such as searches and reads of public items, without
                // one.
                if (user == null)
                    return OnlineServer.Error(498, "Invalid token.");
                lock (SyncRoot)
                    return handler(request, form, user);
            };
            // Any method is accepted, so write operations such as addItem, share and delete also
            // answer GET, where the real portal requires POST for them.
            m_server.Map("*", path, checkedHandler);
            m_server.Map("*", path + "/", checkedHandler);
        }

        private static object Search(IEnumerable<Dictionary<string, object>> candidates, NameValueCollection query)
        {
            List<Dictionary<string, object>> found = candidates.Where(new QueryParser(query["q"]).Parse()).ToList();
            string sortField = query["sortField"];
            if (!string.IsNullOrEmpty(sortField))
            {
                Func<Dictionary<string, object>, string> key = x => Values(x, sortField).FirstOrDefault() ?? "";
                found = ("desc".Equals(query["sortOrder"], StringComparison.OrdinalIgnoreCase)
                    ? found.OrderByDescending(key, StringComparer.OrdinalIgnoreCase) : found.OrderBy(key, StringComparer.OrdinalIgnoreCase)).ToList();
            }
            int start = Number(query["start"], 1), num = Math.Min(Number(query["num"], 10), 100);
            Dictionary<string, object>[] page = found.Skip(start - 1).Take(num).ToArray();
            int next = start - 1 + page.Length < found.Count ? start + page.Length : -1;
            return new { query = query["q"], total = found.Count, start, num, nextStart = next, results = page };
        }

        private object CreateGroup(OnlineRequest request, Form form, string user)
        {
            string title = form.Values["title"];
            if (string.IsNullOrEmpty(title))
                return OnlineServer.Error(400, "Unable to create group.", "'title' must be specified.");
            var group = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                { "id", NewId() }, { "title", title }, { "owner", user }, { "tags", Split(form.Values["tags"]) },
                { "access", form.Values["access"] ?? "private" }, { "created", Now() },
            };
            m_groups.Add(group);
            return new { success = true, group };
        }

        private object DeleteGroup(OnlineRequest request, Form form, string user)
        {
            string id = request.RouteValues["group"];
            Dictionary<string, object> group = m_groups.FirstOrDefault(g => Is(g["id"], id) && Is(g["owner"], user));
            if (group == null)
                return OnlineServer.Error(400, "Group does not exist or is inaccessible.");
            m_groups.Remove(group);
            foreach (PortalItem item in m_items)
                item.Groups.Remove(id);
            return new { success = true, groupId = id };
        }

        private object UserContent(OnlineRequest request, Form form, string user)
        {
            string folderId;
            request.RouteValues.TryGetValue("folder", out folderId);
            Dictionary<string, object> folder = folderId == null ? null : Folder(user, folderId);
            if (OwnPath(request, user) != null)
                return OwnPath(request, user);
            if (folderId != null && folder == null)
                return OnlineServer.Error(400, "Folder does not exist.");
            // start and num are ignored and all of the folder's items come back in one page, while
            // the real portal pages a user's content.
            Dictionary<string, object>[] items = m_items.Where(i => Is(i.Fields["owner"], user) && Is(i.Fields["ownerFolder"], folderId)).Select(i => i.Fields).ToArray();
            return new
            {
                username = user, total = items.Length, start = 1, num = items.Length, nextStart = -1, currentFolder = folder,
                items, folders = m_folders.Where(x => Is(x["username"], user)).ToArray(),
            };
        }

        private object CreateFolder(OnlineRequest request, Form form, string user)
        {
            string title = form.Values["title"];
            if (OwnPath(request, user) != null)
                return OwnPath(request, user);
            if (string.IsNullOrEmpty(title) || m_folders.Any(x => Is(x["username"], user) && Is(x["title"], title)))
                return OnlineServer.Error(400, "Unable to create folder.", "Folder title '" + title + "' not available.");
            var folder = new Dictionary<string, object> { { "id", NewId() }, { "title", title }, { "username", user }, { "created", Now() } };
            m_folders.Add(folder);
            return new { success = true, folder };
        }

        private PortalItem NewItem(string user, Form form)
        {
            var item = new PortalItem { Data = form.File };
            item.Fields["id"] = NewId();
            item.Fields["owner"] = user;
            item.Fields["ownerFolder"] = null;
            item.Fields["access"] = "private";
            item.Fields["created"] = Now();
            item.Fields["name"] = form.FileName;
            Assign(item, form.Values);
            m_items.Add(item);
            return item;
        }

        /// <summary>An item of the user's own content: users/{user}/[{folder}/]items/{id}/{op}.</summary>
        private object UserItem(OnlineRequest request, Form form, string user)
        {
            string folderId, op;
            request.RouteValues.TryGetValue("folder", out folderId);
            request.RouteValues.TryGetValue("op", out op);
            PortalItem item = Find(request.RouteValues["id"]);
            if (OwnPath(request, user) != null)
                return OwnPath(request, user);
            if (item == null || !Is(item.Fields["owner"], user) || (folderId != null && !Is(item.Fields["ownerFolder"], folderId)))
                return OnlineServer.Error(400, "Item does not exist or is inaccessible.");
            string id = (string)item.Fields["id"], resource = form.FileName ?? form.Values["resource"];
            switch (op ?? "")
            {
                case "":
                    return new { item = item.Fields, sharing = new { access = item.Fields["access"], groups = item.Groups.ToArray() } };
                case "update":
                    Assign(item, form.Values);
                    return new { success = true, id };
                case "delete":
                    m_items.Remove(item);
                    return new { success = true, itemID = id };
                case "move":
                    string to = form.Values["folder"] == "/" ? null : form.Values["folder"];
                    if (!string.IsNullOrEmpty(to) && Folder(user, to) == null)
                        return OnlineServer.Error(400, "Folder does not exist.");
                    item.Fields["ownerFolder"] = string.IsNullOrEmpty(to) ? null : to;
                    return new { success = true, itemId = id, owner = user, folder = item.Fields["ownerFolder"] };
                case "addResources":
                case "updateResources":
                    if (form.File == null || item.Resources.ContainsKey(resource) != (op == "updateResources"))
                        return OnlineServer.Error(400, "Unable to " + op + ".", form.File == null ? "A file must be sent." : "Resource '" + resource + "' " + (op == "addResources" ? "already exists." : "does not exist."));
                    item.Resources[resource] = form.File;
                    return new { success = true, id, folder = item.Fields["ownerFolder"] };
                case "removeResources":
                    if ("true".Equals(form.Values["deleteAll"], StringComparison.OrdinalIgnoreCase))
                        item.Resources.Clear();
                    else if (resource == null || !item.Resources.Remove(resource))
                        return OnlineServer.Error(400, "Unable to remove resources.", "Resource '" + resource + "' does not exist.");
                    return new { success = true };
            }
            return OnlineServer.Error(400, "Unknown operation: " + op);
        }

        /// <summary>An item any user that sees it may read: content/items/{id}[/{op}[/{name}]].</summary>
        private object Item(OnlineRequest request, Form form, string user)
        {
            string op, name;
            request.RouteValues.TryGetValue("op", out op);
            if (request.RouteValues.TryGetValue("name", out name))
                op = "resource";
            PortalItem item = Find(request.RouteValues["id"]);
            if (item == null || !Sees(user, item))
                return OnlineServer.Error(400, "Item does not exist or is inaccessible.");
            bool owner = Is(item.Fields["owner"], user);
            string id = (string)item.Fields["id"];
            string[] groups = Split(form.Values["groups"]);
            switch (op ?? "")
            {
                case "":
                    return item.Fields;
                case "share":
                case "unshare":
                    if (!owner)
                        return OnlineServer.Error(403, "You do not have permissions to access this resource or perform this operation.");
                    string everyone = form.Values["everyone"], org = form.Values["org"];
                    if (op == "share" && (everyone != null || org != null))
                        item.Fields["access"] = IsTrue(everyone) ? "public" : IsTrue(org) ? "org" : "private";
                    // Only groups the user owns are accepted; the real portal also lets a group's
                    // members share items to it.
                    string[] refused = groups.Where(g => !m_groups.Any(x => Is(x["id"], g) && Is(x["owner"], user))).ToArray();
                    foreach (string group in groups.Except(refused))
                    {
                        if (op == "share")
                            item.Groups.Add(group);
                        else
                            item.Groups.Remove(group);
                    }
                    return op == "share" ? (object)new { notSharedWith = refused, itemId = id } : new { notUnsharedFrom = refused, itemId = id };
                case "resources":
                    int start = Number(form.Values["start"], 1), num = Math.Min(Number(form.Values["num"], 10), 100);
                    var page = item.Resources.Skip(start - 1).Take(num).Select(x => new { resource = x.Key, size = Encoding.UTF8.GetByteCount(x.Value) }).ToArray();
                    return new { total = item.Resources.Count, start, num, nextStart = start - 1 + page.Length < item.Resources.Count ? start + page.Length : -1, resources = page };
                case "resource":
                    string text;
                    return item.Resources.TryGetValue(name, out text) ? Encoding.UTF8.GetBytes(text) : OnlineServer.Error(404, "Resource does not exist.");
                case "data":
                    return item.Data != null ? Encoding.UTF8.GetBytes(item.Data) : OnlineServer.Error(400, "Item has no data.");
            }
            return OnlineServer.Error(400, "Unknown operation: " + op);
        }

        /// <summary>An error when the path's user is not the token's, else null.</summary>
        private static object OwnPath(OnlineRequest request, string user)
        {
            return Is(request.RouteValues["user"], user) ? null
                : OnlineServer.Error(403, "You do not have permissions to access this resource or perform this operation.");
        }

        private bool Sees(string user, PortalItem item)
        {
            // Sharing with a group makes an item visible only to that group's owner here, not to
            // its members as in the real portal.
            return Is(item.Fields["owner"], user) || IsShared(item.Fields)
                || item.Groups.Any(g => m_groups.Any(x => Is(x["id"], g) && Is(x["owner"], user)));
        }

        private static bool IsShared(Dictionary<string, object> x)
        {
            return Is(x["access"], "org") || Is(x["access"], "public");
        }

        private PortalItem Find(string id)
        {
            return m_items.FirstOrDefault(i => Is(i.Fields["id"], id));
        }

        private Dictionary<string, object> Folder(string user, string id)
        {
            return m_folders.FirstOrDefault(x => Is(x["id"], id) && Is(x["username"], user));
        }

        private static void Assign(PortalItem item, NameValueCollection values)
        {
            foreach (string key in values.AllKeys.Where(k => k != null && !s_notFields.Contains(k, StringComparer.OrdinalIgnoreCase)))
                item.Fields[key] = s_lists.Contains(key, StringComparer.OrdinalIgnoreCase) ? (object)Split(values[key]) : values[key];
            item.Fields["modified"] = Now();
        }

        private static bool Is(object value, string text)
        {
            return string.Equals(value as string, text, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsTrue(string value)
        {
            return "true".Equals(value, StringComparison.OrdinalIgnoreCase);
        }

        private static string[] Split(string list)
        {
            return (list ?? "").Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToArray();
        }

        private static int Number(string text, int fallback)
        {
            int value;
            return int.TryParse(text, out value) && value > 0 ? value : fallback;
        }

        private static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        private static long Now()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>The text values of a field: a string, or each string of a list.</summary>
        private static IEnumerable<string> Values(Dictionary<string, object> x, string field)
        {
            object value;
            if (!x.TryGetValue(field, out value) || value == null)
                return new string[0];
            return value as string != null ? new[] { (string)value } : value as IEnumerable<string> ?? new[] { value.ToString() };
        }

        private sealed class PortalItem
        {
            public readonly Dictionary<string, object> Fields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            public readonly HashSet<string> Groups = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public readonly SortedDictionary<string, string> Resources = new SortedDictionary<string, string>(StringComparer.Ordinal);
            public string Data;
        }

        /// <summary>The request's parameters (query, form or multipart fields) and the file it uploads.</summary>
        private sealed class Form
        {
            public NameValueCollection Values;
            public string FileName;
            public string File;

            public static Form Read(OnlineRequest request)
            {
                var form = new Form { Values = new NameValueCollection(request.Query) };
                form.Values.Add(request.Form);
                string type = request.Headers["Content-Type"] ?? "";
                Match boundary = Regex.Match(type, @"^multipart/form-data;.*boundary=""?([^"";]+)", RegexOptions.IgnoreCase);
                if (!boundary.Success)
                    return form;
                foreach (string part in request.Body.Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None))
                {
                    int headEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (headEnd < 0)
                        continue;
                    string head = part.Substring(0, headEnd), content = part.Substring(headEnd + 4);
                    content = content.EndsWith("\r\n") ? content.Substring(0, content.Length - 2) : content;
                    string name = Attribute(head, "name"), fileName = Attribute(head, "filename");
                    if (fileName != null)
                    {
                        form.FileName = fileName;
                        form.File = content;
                    }
                    else if (name != null)
                        form.Values.Add(name, content);
                }
                return form;
            }

            private static string Attribute(string head, string key)
            {
                Match match = Regex.Match(head, @"[;\s]" + key + @"=(""[^""]*""|[^;\r\n]*)", RegexOptions.IgnoreCase);
                return match.Success ? match.Groups[1].Value.Trim().Trim('"') : null;
            }
        }

        /// <summary>The search query as a test of one item or group (an empty query takes all).</summary>
        private sealed class QueryParser
        {
            private readonly List<Match> m_tokens;
            private int m_next;

            public QueryParser(string query)
            {
                m_tokens = Regex.Matches(query ?? "", @"\(|\)|(?:(?<field>\w+):)?(?:""(?<value>[^""]*)""|(?<value>[^\s()""]+))").Cast<Match>().ToList();
            }

            public Func<Dictionary<string, object>, bool> Parse()
            {
                return m_tokens.Count == 0 ? (x => true) : Or();
            }

            private bool Next(string token)
            {
                return m_next < m_tokens.Count && m_tokens[m_next].Value == token;
            }

            private Func<Dictionary<string, object>, bool> Or()
            {
                Func<Dictionary<string, object>, bool> left = And();
                while (Next("OR"))
                {
                    m_next++;
                    Func<Dictionary<string, object>, bool> a = left, b = And();
                    left = x => a(x) || b(x);
                }
                return left;
            }

            private Func<Dictionary<string, object>, bool> And()
            {
                Func<Dictionary<string, object>, bool> left = Term();
                while (m_next < m_tokens.Count && !Next("OR") && !Next(")"))
                {
                    if (Next("AND"))
                        m_next++;
                    Func<Dictionary<string, object>, bool> a = left, b = Term();
                    left = x => a(x) && b(x);
                }
                return left;
            }

            private Func<Dictionary<string, object>, bool> Term()
            {
                if (m_next >= m_tokens.Count)
                    throw new FormatException("The query ends too early.");
                Match token = m_tokens[m_next++];
                if (token.Value == "(")
                {
                    Func<Dictionary<string, object>, bool> inner = Or();
                    if (!Next(")"))
                        throw new FormatException("A parenthesis is not closed.");
                    m_next++;
                    return inner;
                }
                // There is no NOT, wildcard or range syntax: NOT is looked for as a plain word,
                // and a term made only of symbols such as * matches nothing, while the real portal
                // supports all three.
                string[] words = Words(token.Groups["value"].Value);
                string[] fields = token.Groups["field"].Success ? new[] { token.Groups["field"].Value } : new[] { "title", "tags", "typeKeywords" };
                return x => fields.SelectMany(f => Values(x, f)).Any(v => Contains(Words(v), words));
            }

            private static string[] Words(string text)
            {
                return Regex.Split(text.ToLowerInvariant(), @"\W+").Where(w => w.Length > 0).ToArray();
            }

            private static bool Contains(string[] text, string[] words)
            {
                return words.Length > 0 && Enumerable.Range(0, Math.Max(0, text.Length - words.Length + 1))
                    .Any(i => words.Select((w, j) => text[i + j] == w).All(same => same));
            }
        }
    }
}
