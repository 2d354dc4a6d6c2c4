using System;
using ReportPatternSchema;

namespace dalraRa.ReportTemplates
{

    /// <summary>Used by Utilities.cs.</summary>
    public class BANetworkRestriction
    {
        public object Name { get; set; }
        public object Value { get; set; }
    }
}
