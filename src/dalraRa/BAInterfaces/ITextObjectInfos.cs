using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public interface ITextObjectInfos
    {
        ITextObjectInfo get_item(int index);
    }
}
