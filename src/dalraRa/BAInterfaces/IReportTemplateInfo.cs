using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public interface IReportTemplateInfo
    {
        esriBAReportOrientation Orientation { get; set; }
    }
}
