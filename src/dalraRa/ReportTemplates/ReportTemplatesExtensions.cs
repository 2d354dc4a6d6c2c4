using System;
using dalraRa.Common.Repository;

namespace dalraRa.ReportTemplates
{

    /// <summary>Used by Portal/PortalUtilities.cs.</summary>
    public static class ReportTemplatesExtensions
    {
        public static void CopyFrom(this FusionReportMeta.DCMetadata dCMetadata, object value) { throw new NotImplementedException(); }
    }
}
