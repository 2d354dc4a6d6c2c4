using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportMetadata.cs.</summary>
    public interface IImageInfo
    {
    }
}
