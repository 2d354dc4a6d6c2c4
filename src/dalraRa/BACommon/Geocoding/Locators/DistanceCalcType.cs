using System;

namespace dalraRa.BACommon.Geocoding.Locators
{

    /// <summary>Used by LocatorUtilities.cs.</summary>
    public enum DistanceCalcType
    {
        enumDistanceTime,
    }
}
