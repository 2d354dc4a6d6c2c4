using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by BADatasetProperties.cs.</summary>
    public interface IBADatasetProperties
    {
    }
}
