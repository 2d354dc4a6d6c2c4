using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common.GEClient
{

    /// <summary>Used by GEClient/GEDataCollection.cs.</summary>
    public class GeoenrichmentDemoCalcWithRetries
    {
        public GeoenrichmentDemoCalcWithRetries(object value) { }
        public IEnumerable<DemocalcResult> CalculateFeatures(IFeature[] features, int index, IEnumerable<Variable> enumerable, bool flag) { throw new NotImplementedException(); }
    }
}
