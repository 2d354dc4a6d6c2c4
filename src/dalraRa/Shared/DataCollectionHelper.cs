using System;
using dalraRa.BAOClient;
using dalraRa.Common.Portal;
using dalraRa.Common.Repository;

namespace dalraRa.Shared
{
    public static class DataCollectionHelper
    {
        /// <summary>
        /// Reads the resource of the portal item as a data collection. False, with a null
        /// dataCollection, when the resource cannot be read or holds no data collection metadata.
        /// </summary>
        public static bool TryOpenDataCollection(string itemId, string resourceName, out FusionReportMeta dataCollection)
        {
            try
            {
                var uri = new Uri(Connection.ContentUri, "items/" + itemId + "/resources/" + resourceName);
                string json = Connection.GetResponseAsync(uri, Connection.CreateCommonParameters()).Result;
                dataCollection = Json.Deserialize<FusionReportMeta>(json);
            }
            catch (Exception)
            {
                dataCollection = null;
            }
            if (dataCollection != null && dataCollection.Metadata == null)
            {
                dataCollection = null;
            }
            return dataCollection != null;
        }
    }
}
