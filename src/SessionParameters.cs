using System;
using ESRI.ArcGIS.esriSystem;

namespace dalraRa.Common
{

    /// <summary>Used by BACommon.cs, HuffModelParametersMetadata.cs, ProjectMetadata.cs, ReportMetadata.cs, ReportTemplateMetadata.cs.</summary>
    public class SessionParameters
    {
        public string Comments { get; set; }
        public string CreationTime { get; set; }
        public string LastModificationTime { get; set; }
        public IPropertySet Parameters { get; set; }
    }
}
