/*
 * Static helpers over portal content: they find or create a folder by title, build search
 * expressions for hosted feature services and statistical data collections, filter the signed-in
 * user's groups by tag, flatten data collection metadata into a JSON string, and resolve the
 * feature service layer a data collection points to. Folder lookup and searches are awaited. The
 * data collection path blocks on tasks instead. TryGetFeatureServiceFromDC first tries each of the
 * item's resources through TryOpenDataCollection, then reads the "url" value from the opened
 * metadata's first calculator and loads that layer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Web;
using System.Collections.ObjectModel;
using System.Reflection;
using dalraRa.ReportTemplates;
using dalraRa.Shared;
using dalraRa.Common.GEClient;
using dalraRa.Common.Portal.ManagingYourOrganization;
using dalraRa.Common.Portal.CommonAuxiliaryClasses;
using dalraRa.BusinessObjects;
using dalraRa.Common.Portal.YourOwnServices;
using dalraRa.Common.Repository;
using dalraRa.Shared.Portal;
using Community = dalraRa.Common.Portal.ManagingYourOrganization.Community;

namespace dalraRa.Common.Portal
{
    public static class PortalUtilities
    {
        public const string CUSTOM_DATA_FOLDER = "Custom Data";

        /// <summary>
        /// Matches titles exactly with ==, so the match is case-sensitive, and the first of several
        /// same-titled folders wins. If no folder matches, it creates one and throws if that fails.
        /// </summary>
        public static async Task<string> GetFolderIDAsync(string folderName)
        {
            var userContent = await Content.UserContentAsync("").ConfigureAwait(false);
            var baDataFolder = userContent.folders.FirstOrDefault(x => x.title == folderName);

            if (baDataFolder == null)
            {
                var createFolderResponse = await Content.CreateFolderAsync(folderName).ConfigureAwait(false);
                if (createFolderResponse.success)
                    baDataFolder = createFolderResponse.folder;
                else
                    throw new Exception(string.Format("Failed to create folder {0}", folderName));
            }
            return baDataFolder.id;
        }

        public static async Task<string> GetCustomDataFolderIDAsync()
        {
            return await GetFolderIDAsync(CUSTOM_DATA_FOLDER).ConfigureAwait(false);
        }

        public static async Task<IList<UserItem>> GetSharedFeatureServicesAsync(SearchParameters sParams = null)
        {
            // The type value is quoted so the two-word phrase is searched as one term. With owner
            // "x" the result is: type:"Feature Service" AND typekeywords:Hosted Service AND
            // owner:x.
            var searchQuery = new NameValueCollection { { "type", @"""Feature Service""" }, { "typekeywords", "Hosted Service" } };
            if (sParams != null && !string.IsNullOrEmpty(sParams.Owner))
                searchQuery.Add("owner", sParams.Owner);
            // NameValueCollection keeps insertion order, so the type term always comes first and
            // owner, when given, comes last.
            var searchExpression = string.Join(" AND ", searchQuery.AllKeys.Select(key => key + ":" + searchQuery[key]));
            var hostedServices = await Connection.Search(searchExpression).ConfigureAwait(false);
            return hostedServices;
        }

        public static async Task<IList<UserItem>> SearchSharedDataCollectionsAsync(IEnumerable<string> dcIDs,
            SearchParameters sParams = null)
        {
            var searchQuery = new NameValueCollection { { "type", @"""Statistical Data Collection""" } };
            if (sParams != null && !string.IsNullOrEmpty(sParams.Owner))
                searchQuery.Add("owner", sParams.Owner);
            
            var searchExpression = string.Join(" AND ", searchQuery.AllKeys.Select(key => key + ":" + searchQuery[key]));
            // With ids "a" and "b" this gives (type:"Statistical Data Collection") AND (id:a OR
            // id:b). A null or empty id list leaves the search unrestricted by id.
            if (dcIDs != null && dcIDs.Any())
            {
                searchExpression = string.Format("({0}) AND ({1})", searchExpression,
                    string.Join(" OR ", dcIDs.Select(x => "id:" + x)));
            }
            var statisticalDataCollections = await Connection.Search(searchExpression).ConfigureAwait(false);
            return statisticalDataCollections;
        }

        public static async Task<IList<PortalUserGroup>> GetRepositoryServices()
        {
            var portalUser = await Community.SelfAsync().ConfigureAwait(false);
            // Keeps only the groups whose tags contain "BAProject".
            return portalUser.groups.Where(x => x.tags.Contains("BAProject")).ToList();
        }

        public static string GetReportType(FusionReportMeta meta)
        {
            // Falls back to the standard template type when the metadata has no report type.
            return meta.Metadata.ReportType ?? "esriReportTemplateStandard";
        }

        /// <summary>
        /// Skips null or empty names and joins the rest with commas. It returns "Custom" when the
        /// list is null or no names remain.
        /// </summary>
        private static string GetCategories(List<FusionReportMeta.DCCategory> categories)
        {
            if (categories != null)
            {
                var categoriesNames = categories.Where(c => !String.IsNullOrEmpty(c.Name)).Select(c => c.Name);
                if (categoriesNames.Any())
                {
                    return String.Join(",", categoriesNames);
                }
            }
            return "Custom";
        }


        /// <summary>
        /// Joins the non-empty country codes with commas. A null or effectively empty list yields
        /// the default country id.
        /// </summary>
        private static string GetCountries(List<string> countries)
        {
            if (countries != null)
            {
                var countryList = countries.Where(c => !String.IsNullOrEmpty(c));
                if (countryList.Any())
                {
                    return String.Join(",", countryList);
                }
            }
            return Geoenrichment.DefaultCountryInfo.id;
        }

        public static string DCMetadataToSimpleJSON(FusionReportMeta meta, string hierarchyID)
        {
            // Hierarchy is set on a new DCMetadata filled through CopyFrom, not on meta.Metadata
            // itself.
            FusionReportMeta.DCMetadata metadataCopy = new FusionReportMeta.DCMetadata();
            metadataCopy.CopyFrom(meta.Metadata);
            metadataCopy.Hierarchy = hierarchyID;
            Dictionary<string, object> metadata = new Dictionary<string, object>();
            // Only public fields are read, and their names are lowercased. So the fields
            // "categories", "type" and "countries" must exist, or the indexers below throw. Two
            // fields differing only in case would make Add throw.
            foreach (FieldInfo fieldInfo in metadataCopy.GetType().GetFields())
            {
                metadata.Add(fieldInfo.Name.ToLower(), fieldInfo.GetValue(metadataCopy));
            }
            // Relies on the categories field being a List<DCCategory>; any other type makes the
            // cast throw.
            metadata["categories"] = GetCategories((List<FusionReportMeta.DCCategory>)metadata["categories"]);
            if (String.IsNullOrEmpty((string)metadata["type"]))
            {
                metadata["type"] = GetReportType(meta);
            }
            metadata["countries"] = GetCountries((List<string>)metadata["countries"]);
            // Keys are copied first because the loop removes and replaces entries, which would
            // break enumeration over the live dictionary.
            var keysList = metadata.Keys.ToList();
            string[] keysToRemove;
            try
            {
                // These keys and any null-valued entry are left out of the JSON.
                keysToRemove = new string[] { "royalties", "filters", "reporttype" };
                foreach (var key in keysList)
                {
                    if ((metadata[key] == null) || keysToRemove.Contains(key))
                    {
                        metadata.Remove(key);
                    }
                    else
                    {
                        // String lists are written as one comma-joined string, not as JSON arrays.
                        var piped = metadata[key] as List<string>;
                        if (piped != null)
                        {
                            metadata[key] = String.Join(",", piped);
                        }
                    }
                }
            }
            catch(Exception ae)
            {
                // Any exception is only logged. Serialization still runs on whatever state the
                // dictionary reached.
                string msg = "Error while serializing to JSON: {0}";
                Logger.Trace(string.Format(msg, ae.Message));
            }


            // The length limit is raised to int.MaxValue so large metadata is not rejected by the
            // serializer's default limit.
            var json = new System.Web.Script.Serialization.JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(metadata);
            return json;
        }

        /// <summary>
        /// Returns false only when no resource opens. Errors while loading the layer still
        /// propagate.
        /// </summary>
        public static bool TryGetFeatureServiceFromDC(string dcID, out FeatureService.FeatureServiceLayerInfo fs)
        {
            FusionReportMeta dcMeta = null;
            if (!TryOpenDataCollection(dcID, out dcMeta))
            {
                fs = null;
                return false;
            }
            fs = GetFeatureServiceFromDC(dcMeta);
            return true;
        }

        public static FeatureService.FeatureServiceLayerInfo GetFeatureServiceFromDC(FusionReportMeta dcMeta)
        {
            // Uses only the first calculator. It throws when there are none, when two keys share a
            // name, or when "url" is absent. A non-string url becomes null.
            var loadedResult = dcMeta.Calculators[0].LocalValues.ToDictionary(kv => kv.Key.Name, kv => kv.Value);
            var featureServiceURL = loadedResult["url"] as string;
            var fsMetadataTask = FeatureService.LayerAsync(featureServiceURL);
            // Blocks on the task, so a failure surfaces as an AggregateException.
            var fsMetadataResult = fsMetadataTask.Result;
            return fsMetadataResult;
        }

        private static bool TryOpenDataCollection(string dcID, out FusionReportMeta dcMeta)
        {
            // Blocks on the resource listing, then tries each resource in order; the first one
            // that opens wins.
            var dcResources = Content.ItemResourcesAsync(dcID).Result;
            foreach (var item in dcResources.resources)
            {
                FusionReportMeta dcReportMeta = null;
                var dcResourceId = item.resource;
                if (DataCollectionHelper.TryOpenDataCollection(dcID, dcResourceId, out dcReportMeta))
                {
                    dcMeta = dcReportMeta;
                    return true;
                }
            }
            dcMeta = null;
            return false;
        }

    }
}
