using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportMetadata.cs, ReportTemplateMetadata.cs.</summary>
    public interface IImageInfos
    {
        IImageInfo this[int index] { get; }
    }
}
