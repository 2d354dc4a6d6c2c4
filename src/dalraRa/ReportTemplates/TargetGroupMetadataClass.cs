using System;

namespace dalraRa.ReportTemplates
{

    /// <summary>Used by Utilities.cs.</summary>
    public class TargetGroupMetadataClass
    {
        public static dynamic Deserialize(string name) { throw new NotImplementedException(); }
    }
}
