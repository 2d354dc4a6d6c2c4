using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public interface IReportVariableInfos
    {
        IReportVariableInfo get_item(int index);
    }
}
