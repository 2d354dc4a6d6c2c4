/*
 * Pairs a geodatabase feature with its demographic calculation summary; only this class or
 * subclasses can reassign either afterwards.
 */
using BABusinessObjectsLib;
using ESRI.ArcGIS.Geodatabase;


namespace dalraRa.Common {
    public class DemocalcResult {
        public DemocalcResult(IFeature feature, IBADemoCalcSummary summary) {
            Feature = feature;
            Summary = summary;
        }

        public IFeature Feature { get; protected set; }
        public IBADemoCalcSummary Summary { get; protected set; }
    }
}
