using System;
using System.Collections.Generic;

namespace dalraRa.Common.GEClient
{

    /// <summary>Used by GEClient/ArcGISOnline.cs, GEClient/Entities.cs, GEClient/GEDataCollection.cs, GeoenrichmentDemoCalc.cs, Portal/PortalUtilities.cs, dalraRa/BAOClient/StdGeoLevelBoundaries.cs.</summary>
    public class Geoenrichment
    {
        public static void CheckCredentials() { throw new NotImplementedException(); }
        public static void CheckForHtmlError(string name, string name2, string name3) { throw new NotImplementedException(); }
        public static IEnumerable<CountryInfo> Countries { get; set; }
        public static CountryInfo DefaultCountryInfo { get; set; }
        public static string Domain { get; set; }
        public static IEnumerable<Variable> GetAllCountrySummarizations(CountryInfo countryInfo, string[] strings, bool flag, bool flag2) { throw new NotImplementedException(); }
        public static string GetGEResponse(string name, string name2) { throw new NotImplementedException(); }
        public static IEnumerable<GeoLevelDescription> GetUsableLevels(out string name, string name2, object value) { throw new NotImplementedException(); }
        public static IEnumerable<GeoLevelDescription> GetUsableLevels(out string name, object value) { throw new NotImplementedException(); }
        public static bool IsGlobal(object value) { throw new NotImplementedException(); }
        public static dynamic ServiceLimits { get; set; }
        /// <summary>Used by GEClient/Entities.cs, GeoenrichmentDemoCalc.cs.</summary>
        public class GeoLevelDescription
        {
            public string Id { get; set; }
        }
    }
}
