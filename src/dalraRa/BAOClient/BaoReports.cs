using dalraRa.Common;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.BAOClient
{
    /// <summary>
    /// Reading of the features that go into an online report request.
    /// </summary>
    public static class BaoReports
    {
        /// <summary>
        /// Most features one request carries: the OnlineReportsFeatureLimit global setting.
        /// </summary>
        public static int FeatureLimit
        {
            get { return GlobalProperties.OnlineReportsFeatureLimit; }
        }

        /// <summary>
        /// A cursor over the layer's features, or over its selected ones only when the settings
        /// ask for that.
        /// </summary>
        public static IFeatureCursor CreateFeatureCursor(IFeatureLayer layer, BoundariesSettings settings)
        {
            if (settings.SelectedFeaturesOnly)
            {
                ICursor cursor;
                ((IFeatureSelection)layer).SelectionSet.Search(null, false, out cursor);
                return (IFeatureCursor)cursor;
            }
            return layer.Search(null, false);
        }
    }
}
