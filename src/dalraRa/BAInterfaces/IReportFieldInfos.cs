using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public interface IReportFieldInfos
    {
        IReportFieldInfo get_item(int index);
    }
}
