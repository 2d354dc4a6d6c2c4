using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using dalraRa.BAOClient;
using ESRI.ArcGIS.Geodatabase;
using RetriesLog = dalraRa.Common.GERetries.Logger;

namespace dalraRa.Common.GEClient
{
    /// <summary>
    /// Client of the geoenrichment service: its address, countries, data collections, standard
    /// geography levels and limits. The service is the one the signed-in portal names (or the
    /// alternate address of the settings); replies are cached per service address.
    /// </summary>
    public static class Geoenrichment
    {
        /// <summary>ID of the country entry that stands for data of the whole world.</summary>
        private const string GlobalCountryID = "GLOBAL";

        private static readonly Dictionary<string, CountryInfo[]> s_countries = new Dictionary<string, CountryInfo[]>();
        private static readonly Dictionary<string, ServiceLimits> s_serviceLimits = new Dictionary<string, ServiceLimits>();
        private static readonly Dictionary<string, JSONLevelsHierarchy[]> s_hierarchies = new Dictionary<string, JSONLevelsHierarchy[]>();

        /// <summary>A standard geography level, as the service describes it.</summary>
        public class GeoLevelDescription
        {
            public string Id { get; set; }
        }

        /// <summary>
        /// Address of the service: the alternate geoenrichment address when the settings ask for
        /// alternate addresses and give one, else the geoenrichment server of the portal.
        /// </summary>
        public static string Domain
        {
            get
            {
                string url = GlobalProperties.OnlineTasksUseAltURL ? GlobalProperties.OnlineGeoenrichmentTasksURL : null;
                if (string.IsNullOrEmpty(url))
                    url = ArcGISOnline.GeoenrichmentServer;
                return url.TrimEnd('/');
            }
        }

        /// <summary>Requests carry the sign-in token unless an alternate address that needs none is used.</summary>
        private static bool UseToken
        {
            get { return !GlobalProperties.OnlineTasksUseAltURL || GlobalProperties.OnlineTasksAltURLRequiresToken; }
        }

        /// <summary>Throws an AGOException when the service cannot be used with the current sign-in.</summary>
        public static void CheckCredentials()
        {
            if (UseToken)
                AGOUtilities.CheckCredentials();
        }

        /// <summary>The countries of the service, after the entry for the whole world.</summary>
        public static IEnumerable<CountryInfo> Countries
        {
            get
            {
                return Cached(s_countries, Domain, () =>
                {
                    var global = new CountryInfo { id = GlobalCountryID, name = res.localization.IDS_AGO_GLOBAL_FACTS_ITEM_NAME };
                    var reply = Json.Deserialize<JSONCountries>(GetGEResponse("/Geoenrichment/countries", "f=json"));
                    return new[] { global }.Concat(reply.countries ?? new CountryInfo[0]).ToArray();
                });
            }
        }

        /// <summary>The country of the setting DefaultGeoenrichmentCountry, else the whole world.</summary>
        public static CountryInfo DefaultCountryInfo
        {
            get
            {
                string id = GlobalProperties.DefaultGeoenrichmentCountry;
                return Countries.FirstOrDefault(c => string.Equals(c.id, id, StringComparison.OrdinalIgnoreCase))
                    ?? Countries.First();
            }
        }

        public static bool IsGlobal(CountryInfo country)
        {
            return country != null && string.Equals(country.id, GlobalCountryID, StringComparison.OrdinalIgnoreCase);
        }

        public static ServiceLimits ServiceLimits
        {
            get
            {
                return Cached(s_serviceLimits, Domain,
                    () => Json.Deserialize<JSONServiceLimits>(GetGEResponse("/Geoenrichment/ServiceLimits", "f=json")).serviceLimits);
            }
        }

        /// <summary>
        /// Posts the query to a path of the service and returns the reply; an error reply throws.
        /// The query and the reply go to the retries debug log when its options ask for them.
        /// </summary>
        public static string GetGEResponse(string partialUrl, string query)
        {
            string url = Domain + partialUrl;
            if (RetriesLog.IsLogOfJsonQueryNeeded)
                RetriesLog.LogJsonQuery(url + "?" + query);
            string response = ArcGISOnline.getResponse(url, query, null, UseToken);
            if (RetriesLog.IsLogOfResponseFromGENeeded)
                RetriesLog.LogResponseFromGE(response);
            return response;
        }

        /// <summary>Throws when the reply is a web page (a server's error page) instead of data.</summary>
        public static void CheckForHtmlError(string response, string partialUrl, string query)
        {
            if (response == null || !response.TrimStart().StartsWith("<"))
                return;
            Match title = Regex.Match(response, "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            string message = title.Success && title.Groups[1].Value.Trim().Length > 0
                ? title.Groups[1].Value.Trim()
                : "The geoenrichment service answered with a web page instead of data.";
            throw new BaoResponseException(message, 0, response, Domain + partialUrl, query);
        }

        /// <summary>
        /// The variables of every data collection of the country. outFields are the variable
        /// fields to ask for; hidden variables (hideInDataBrowser) are left out unless includeHidden;
        /// with distinctNames a variable found in several collections is listed once, from the first.
        /// </summary>
        public static IEnumerable<Variable> GetAllCountrySummarizations(CountryInfo country, string[] outFields, bool includeHidden, bool distinctNames)
        {
            string path = "/Geoenrichment/dataCollections" + (IsGlobal(country) ? "" : "/" + country.id);
            string query = "f=json&outFields=" + Uri.EscapeDataString(Json.Serialize(outFields));
            var reply = Json.Deserialize<JSONDataCollectionsResults>(GetGEResponse(path, query));

            var names = new HashSet<string>(Variable.NameComparer);
            var variables = new List<Variable>();
            foreach (JSONDataCollection collection in reply.DataCollections ?? new JSONDataCollection[0])
            {
                string category = collection.metadata != null && !string.IsNullOrEmpty(collection.metadata.title)
                    ? collection.metadata.title
                    : collection.dataCollectionID;
                foreach (JSONDataCollection.JSONDataCollectionData data in collection.data ?? new JSONDataCollection.JSONDataCollectionData[0])
                {
                    if ((data.hideInDataBrowser == true && !includeHidden) || (distinctNames && !names.Add(data.id)))
                        continue;
                    variables.Add(ToVariable(data, collection.dataCollectionID, category));
                }
            }
            return variables;
        }

        /// <summary>
        /// The standard geography levels of a country in one of its hierarchies: the requested one,
        /// else the setting HierarchyForGeoEnrichmentCountry when the country has it, else the
        /// country's first. hierarchy is the one used. Repeated calls give the same cached list.
        /// </summary>
        public static IEnumerable<GeoLevelDescription> GetUsableLevels(out string hierarchy, string countryID, string requestedHierarchy = null)
        {
            JSONLevelsHierarchy[] hierarchies = Cached(s_hierarchies, Domain + "|" + countryID, () =>
                (Json.Deserialize<JSONStandardGeographyLevels>(GetGEResponse("/Geoenrichment/StandardGeographyLevels/" + countryID, "f=json"))
                    .geographyLevels ?? new JSONCountryLevels[0])
                .Where(c => string.Equals(c.countryID, countryID, StringComparison.OrdinalIgnoreCase))
                .SelectMany(c => c.hierarchies ?? new JSONLevelsHierarchy[0])
                .ToArray());
            JSONLevelsHierarchy chosen = FindHierarchy(hierarchies, requestedHierarchy)
                ?? FindHierarchy(hierarchies, GlobalProperties.HierarchyForGeoEnrichmentCountry)
                ?? hierarchies.FirstOrDefault();

            hierarchy = chosen == null ? "" : chosen.ID;
            return chosen == null ? Enumerable.Empty<GeoLevelDescription>() : chosen.levels ?? (chosen.levels = new GeoLevelDescription[0]);
        }

        private static JSONLevelsHierarchy FindHierarchy(JSONLevelsHierarchy[] hierarchies, string id)
        {
            return string.IsNullOrEmpty(id)
                ? null
                : hierarchies.FirstOrDefault(h => string.Equals(h.ID, id, StringComparison.OrdinalIgnoreCase));
        }

        private static Variable ToVariable(JSONDataCollection.JSONDataCollectionData data, string dataCollection, string category)
        {
            esriFieldType fieldType;
            return new Variable(data.id, data.alias, category)
            {
                DataCollection = dataCollection,
                FieldType = Enum.TryParse(data.type, out fieldType) ? fieldType : (esriFieldType?)null,
                Units = data.units,
                Precision = data.precision,
                Decimals = data.precision ?? 0,
                Length = data.length,
                IndexBase = data.indexBase ?? 0,
                Derivative = data.derivative == true,
                Can_Aggregate = data.derivative != true,
                HideInDataBrowser = data.hideInDataBrowser == true,
                AvgBase = data.averageBase,
                Percentage = data.percentBase,
            };
        }

        /// <summary>The value cached under the key, else the loaded one (cached unless loading throws).</summary>
        private static T Cached<T>(Dictionary<string, T> cache, string key, Func<T> load)
        {
            lock (cache)
            {
                T value;
                if (!cache.TryGetValue(key, out value))
                {
                    value = load();
                    cache[key] = value;
                }
                return value;
            }
        }

        /// <summary>Reply of StandardGeographyLevels.</summary>
        private class JSONStandardGeographyLevels
        {
            public JSONCountryLevels[] geographyLevels;
        }

        private class JSONCountryLevels
        {
            public string countryID;
            public JSONLevelsHierarchy[] hierarchies;
        }

        private class JSONLevelsHierarchy
        {
            public string ID;
            public GeoLevelDescription[] levels;
        }
    }
}
