using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public enum esriBAReportTemplateVersion
    {
        esriBAReportVersionBA92,
        esriBAReportVersionBA931,
        esriBAReportVersionBA91,
        esriBAReportVersionNone,
    }
}
