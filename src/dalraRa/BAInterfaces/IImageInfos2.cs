using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportMetadata.cs.</summary>
    public interface IImageInfos2 : IImageInfos
    {
        IImageInfo this[int index] { get; }
    }
}
