using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public interface IReportMapInfo
    {
        IGroupInfo Group { get; }
    }
}
