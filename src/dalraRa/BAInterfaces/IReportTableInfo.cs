using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportMetadata.cs, ReportTemplateMetadata.cs.</summary>
    public interface IReportTableInfo
    {
        IReportFieldInfos Fields { get; }
        string FileName { get; set; }
        IReportFieldInfo GetFieldByProgName(string name);
        string Name { get; set; }
    }
}
