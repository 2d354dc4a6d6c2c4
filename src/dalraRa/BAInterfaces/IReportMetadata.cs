using System;
using BAInterfaces;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportMetadata.cs.</summary>
    public interface IReportMetadata
    {
        string Comments { get; set; }
        string CreationTime { get; set; }
        IImageInfos Images { get; }
        IReportTableInfos JoinTableInfos { get; }
        string LastModificationTime { get; set; }
        IReportInfo Report { get; }
        ISupportedTypeInfos SubItemInfos { get; }
        IReportTableInfos Tables { get; }
    }
}
