/*
 * Plain classes that Json.Deserialize fills from the portal's accounts/self reply:
 * JSONPortalDescription holds the host name, the helper service URLs and the signed-in user, and
 * UserInfo carries that user's profile fields.
 */
using dalraRa.BAOClient;

namespace dalraRa.Common.GEClient
{
    internal class JSONPortalDescription
    {
        public class HelperServices
        {
            public class JSONUrl
            {
                public string URL = string.Empty;
            }

            public class JSONGeocoderURL : JSONUrl
            {                
                public string northLat = string.Empty;
                public string southLat = string.Empty;
                public string eastLon = string.Empty;
                public string westLon = string.Empty;
            }

            public JSONUrl geoenrichment;
            public JSONUrl serviceArea;
            public JSONUrl asyncLocationAllocation;
            public JSONUrl asyncODCostMatrix;
            public JSONUrl routingUtilities;
            /// <summary>
            /// Several geocoder entries may be listed, each with its URL and its extent bounds kept
            /// as strings.
            /// </summary>
            public JSONGeocoderURL [] geocode;
        }

        public string portalHostname = string.Empty;
        public HelperServices helperServices;
        public UserInfo user;
    }

    public class UserInfo
    {
        public string username = string.Empty;
        public string fullName = string.Empty;
        public string email = string.Empty;
        public string role = string.Empty;
        public string privacy = string.Empty;
        public string preferredView = string.Empty;
        public string access = string.Empty;
        /// <summary>
        /// Empty by default; IsLevel2Account treats an empty level like '2'.
        /// </summary>
        public string level = string.Empty;
    }
}
