using System;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common.Repository
{

    /// <summary>Used by Portal/PortalUtilities.cs.</summary>
    public class FusionReportMeta
    {
        public dynamic Calculators { get; set; }
        public IMetadata Metadata { get; set; }
        /// <summary>Used by Portal/PortalUtilities.cs.</summary>
        public class DCCategory
        {
            public string Name { get; set; }
        }
        /// <summary>Used by Portal/PortalUtilities.cs.</summary>
        public class DCMetadata
        {
            public void CopyFrom(object value) { throw new NotImplementedException(); }
            public string Hierarchy { get; set; }
        }
    }
}
