using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public enum esriBAReportTableType
    {
        esriBAReportTableTypeTotal,
        esriBAReportTableTypeSimple,
        esriBAReportTableTypeRegionTotal,
        esriBAReportTableTypeIndependet,
        esriBAReportTableTypeNone,
    }
}
