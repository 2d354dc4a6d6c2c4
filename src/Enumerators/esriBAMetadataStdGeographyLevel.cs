using System;

namespace dalraRa.Common.Enumerators
{

    /// <summary>Used by dalraRa/BAOClient/StdGeoLevelBoundaries.cs.</summary>
    public enum esriBAMetadataStdGeographyLevel
    {
    }
}
