using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportMetadata.cs.</summary>
    public interface ISupportedTypeInfos
    {
        ISupportedTypeInfo this[int index] { get; }
    }
}
