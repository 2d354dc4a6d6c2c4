using System;
using ESRI.ArcGIS.Geodatabase;
using dalraRa.Common;

namespace dalraRa.Shared
{

    /// <summary>Used by ExtensionMethods.cs.</summary>
    public class DesktopBdsReference
    {
        public object BdsFile { get; set; }
        public IFeatureClass FeatureClass { get; set; }
        public bool IsValid { get; set; }
        public BDSSummarizationCollection Summarizations { get; set; }
        public object Text { get; set; }
    }
}
