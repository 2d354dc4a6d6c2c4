/*
 * Wraps the portal REST endpoints under "portals/": reading the portal's own record and asking
 * whether a feature service name is free.
 */
using System;
using System.Threading.Tasks;
using dalraRa.BAOClient;

namespace dalraRa.Common.Portal.ManagingYourOrganization
{
    public static class Portals
    {
        private class IsServiceNameAvailableResponce
        {
            public bool available = default(bool);
        }

        public class PortalSelfResult
        {
            public string EsriDemographicLayersGroupQuery = default(string);

            public string id = default(string);
        }

        /// <summary>
        /// The trailing slash makes relative paths such as "self/" and
        /// "{id}/isServiceNameAvailable" resolve beneath "portals/".
        /// </summary>
        public static Uri PortalsUri => new Uri(Connection.RootUri, "portals/");

        /// <summary>
        /// Needs two requests: the portal id from PortalSelfAsync is part of the availability URL.
        /// Returns the response's "available" flag, so true means the name is free.
        /// </summary>
        public static async Task<bool> CheckServiceNameAsync(string serviceName)
        {
            var self = await PortalSelfAsync().ConfigureAwait(false);
            var url = new Uri(PortalsUri, self.id + "/isServiceNameAvailable");
            var queryParams = Connection.CreateCommonParameters();
            queryParams.Add("name", serviceName);
            // The availability check is scoped to feature services only.
            queryParams.Add("type", "Feature Service");
            var response = await Connection.GetResponseAsync(url, queryParams).ConfigureAwait(false);
            var responceDO = Json.Deserialize<IsServiceNameAvailableResponce>(response);
            return responceDO.available;
        }

        public static async Task<PortalSelfResult> PortalSelfAsync()
        {
            var response = await Connection.GetResponseAsync(new Uri(PortalsUri, "self/"),
                Connection.CreateCommonParameters()).ConfigureAwait(false);
            return Json.Deserialize<PortalSelfResult>(response);
        }
    }
}
