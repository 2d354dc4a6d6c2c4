using System;

namespace dalraRa.Shared
{

    /// <summary>Used by FSFields.cs.</summary>
    public enum enumLayerType
    {
        ADDITIONAL,
        PRIMARY,
    }
}
