using System;
using ESRI.ArcGIS.Geodatabase;
using dalraRa.BAOClient;

namespace esriBA.BADataAccessInterfaces.ValueObjects.Reports.Mapping
{

    /// <summary>Used by dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public class BaoReports
    {
        public static IFeatureCursor CreateFeatureCursor(object value, BoundariesSettings boundariesSettings) { throw new NotImplementedException(); }
        public static int FeatureLimit { get; set; }
    }
}
