// Stand-in for the portal's hosted feature services: a service made by Create (as the portal's
// createService would, with its item of type "Feature Service" in PortalContentService) keeps a
// definition of layers and tables in memory. Its admin endpoint takes addToDefinition (new layers
// and tables, numbered on) and updateDefinition (the service's own properties; layers and tables
// change through their own admin endpoints, which are not here); the service and each layer or
// table describe themselves at rest/services/{name}/FeatureServer[/{id}] to those who see the
// item. Failures are replied in the body as {success:false, error:{code,message,details}}.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace OnlineServices
{
    /// <summary>
    /// Keeps hosted feature services in memory: Create registers each one under its name together
    /// with a portal item from PortalContentService, and all access to the services happens under
    /// that portal's SyncRoot lock. Read turns the token into a user (498 when the token is not
    /// accepted) and finds the service named in the route. It then checks that the portal lets that
    /// user see the item, giving 499 when there is no user and 403 otherwise, and only then runs
    /// the reply. Change adds an owner check and requires the named form or query parameter to
    /// parse as a JSON object. AddToDefinition rejects a missing or case-insensitively repeated
    /// name before anything changes, then numbers layers before tables from NextId.
    /// UpdateDefinition merges top-level properties and refuses layers or tables keys.
    /// </summary>
    public class HostedFeatureServices : IOnlineService
    {
        private static readonly string[] s_kinds = { "layers", "tables" };
        private readonly Dictionary<string, HostedService> m_services = new Dictionary<string, HostedService>(StringComparer.OrdinalIgnoreCase);
        private OnlineServer m_server;

        public void Register(OnlineServer server)
        {
            m_server = server;
            server.Map("*", "/rest/services/{name}/FeatureServer", r => Read(r, (s, user) => Describe(s)));
            server.Map("*", "/rest/services/{name}/FeatureServer/{layer}", r => Read(r, (s, user) =>
                s.Layers.Concat(s.Tables).FirstOrDefault(l => l["id"].ToString() == r.RouteValues["layer"]) ?? OnlineServer.Error(400, "Invalid URL")));
            server.Map("POST", "/rest/admin/services/{name}/FeatureServer/addToDefinition", r => Change(r, "addToDefinition", AddToDefinition));
            server.Map("POST", "/rest/admin/services/{name}/FeatureServer/updateDefinition", r => Change(r, "updateDefinition", UpdateDefinition));
        }

        /// <summary>Makes an empty hosted service of the owner with its portal item; returns the item's id.</summary>
        public string Create(string owner, string access, string name)
        {
            PortalContentService portal = m_server.Service<PortalContentService>();
            lock (portal.SyncRoot)
            {
                if (m_services.ContainsKey(name))
                    throw new InvalidOperationException("A service named " + name + " exists.");
                string url = m_server.Url + "/rest/services/" + name + "/FeatureServer";
                string itemId = portal.AddItem(owner, access, "Feature Service", name, url, "Data,Service,Feature Service,Hosted Service");
                m_services[name] = new HostedService { Owner = owner, ItemId = itemId };
                return itemId;
            }
        }

        public bool Exists(string name)
        {
            lock (m_server.Service<PortalContentService>().SyncRoot)
                return name != null && m_services.ContainsKey(name);
        }

        /// <summary>The service's own properties, as updateDefinition left them.</summary>
        public Dictionary<string, object> Properties(string name)
        {
            lock (m_server.Service<PortalContentService>().SyncRoot)
                return new Dictionary<string, object>(m_services[name].Properties);
        }

        private object Read(OnlineRequest request, Func<HostedService, string, object> reply)
        {
            PortalContentService portal = m_server.Service<PortalContentService>();
            string token = request["token"];
            string user = string.IsNullOrEmpty(token) ? null : PortalContentService.UserOf(m_server, token, request.Headers["Referer"]);
            if (!string.IsNullOrEmpty(token) && user == null)
                return OnlineServer.Error(498, "Invalid token.");
            lock (portal.SyncRoot)
            {
                HostedService service;
                if (!m_services.TryGetValue(request.RouteValues["name"], out service))
                    return OnlineServer.Error(400, "Invalid URL");
                if (!portal.Sees(user, service.ItemId))
                    return OnlineServer.Error(user == null ? 499 : 403, user == null ? "Token Required" : "You do not have permissions to access this resource or perform this operation.");
                return reply(service, user);
            }
        }

        private object Change(OnlineRequest request, string parameter, Func<HostedService, Dictionary<string, object>, object> change)
        {
            return Read(request, (service, user) =>
            {
                if (!string.Equals(user, service.Owner, StringComparison.OrdinalIgnoreCase))
                    return Failure(403, "User does not have permissions to change the definition of this service.");
                Dictionary<string, object> definition;
                try
                {
                    definition = new JavaScriptSerializer().DeserializeObject(request[parameter] ?? "") as Dictionary<string, object>;
                }
                catch (ArgumentException)
                {
                    definition = null;
                }
                return definition == null ? Failure(400, "Unable to " + parameter + ".", "'" + parameter + "' must be a JSON object.") : change(service, definition);
            });
        }

        private static object AddToDefinition(HostedService service, Dictionary<string, object> definition)
        {
            var added = s_kinds.ToDictionary(kind => kind, kind => ((definition.ContainsKey(kind) ? definition[kind] : null) as object[] ?? new object[0]).OfType<Dictionary<string, object>>().ToList());
            List<string> names = service.Layers.Concat(service.Tables).Select(l => (string)l["name"]).ToList();
            foreach (Dictionary<string, object> layer in added.Values.SelectMany(x => x))
            {
                string name = layer.ContainsKey("name") ? layer["name"] as string : null;
                if (string.IsNullOrEmpty(name) || names.Contains(name, StringComparer.OrdinalIgnoreCase))
                    return Failure(400, "Unable to add feature service definition.", string.IsNullOrEmpty(name) ? "A layer has no name." : "Layer name '" + name + "' already exists.");
                names.Add(name);
            }
            foreach (string kind in s_kinds)
            {
                foreach (Dictionary<string, object> layer in added[kind])
                {
                    layer["id"] = service.NextId++;
                    layer["type"] = kind == "layers" ? "Feature Layer" : "Table";
                    foreach (Dictionary<string, object> field in ((layer.ContainsKey("fields") ? layer["fields"] : null) as object[] ?? new object[0]).OfType<Dictionary<string, object>>())
                    {
                        if (!field.ContainsKey("alias"))
                            field["alias"] = field.ContainsKey("name") ? field["name"] : null;
                    }
                    (kind == "layers" ? service.Layers : service.Tables).Add(layer);
                }
            }
            return new { success = true, layers = added["layers"].Select(Summary).ToArray(), tables = added["tables"].Select(Summary).ToArray() };
        }

        private static object UpdateDefinition(HostedService service, Dictionary<string, object> definition)
        {
            if (s_kinds.Any(definition.ContainsKey))
                return Failure(400, "Unable to update feature service definition.", "Layers and tables are updated through their own admin endpoints.");
            foreach (KeyValuePair<string, object> property in definition)
                service.Properties[property.Key] = property.Value;
            return new { success = true };
        }

        private static Dictionary<string, object> Describe(HostedService service)
        {
            return new Dictionary<string, object>(service.Properties)
            {
                { "layers", service.Layers.Select(Summary).ToArray() },
                { "tables", service.Tables.Select(Summary).ToArray() },
            };
        }

        private static object Summary(Dictionary<string, object> layer)
        {
            return new { id = layer["id"], name = layer["name"] };
        }

        private static object Failure(int code, string message, params string[] details)
        {
            return new { success = false, error = new { code, message, details } };
        }

        private sealed class HostedService
        {
            public string Owner;
            public string ItemId;
            public int NextId;
            public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();
            public readonly List<Dictionary<string, object>> Layers = new List<Dictionary<string, object>>();
            public readonly List<Dictionary<string, object>> Tables = new List<Dictionary<string, object>>();
        }
    }
}
