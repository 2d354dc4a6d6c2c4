using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using dalraRa.BAOClient;

namespace esriBA.BADataAccessInterfaces.ValueObjects.Reports.Mapping
{
    /// <summary>
    /// The boundaries an online report is run over.
    /// </summary>
    public static class BaoReports
    {
        /// <summary>
        /// The most features one report request takes.
        /// </summary>
        public const int FeatureLimit = 1000;

        /// <summary>
        /// A cursor over every feature the layer shows; the caller picks the fields the settings
        /// name from it.
        /// </summary>
        public static IFeatureCursor CreateFeatureCursor(IFeatureLayer layer, BoundariesSettings fields)
        {
            return layer.Search(null, false);
        }
    }
}
