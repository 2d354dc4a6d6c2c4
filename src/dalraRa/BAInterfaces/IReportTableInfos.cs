using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportMetadata.cs, ReportTemplateMetadata.cs.</summary>
    public interface IReportTableInfos
    {
        IReportTableInfo get_item(int index);
        int Count { get; }
        IReportTableInfo this[int index] { get; }
    }
}
