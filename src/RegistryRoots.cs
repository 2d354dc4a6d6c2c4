using System;

namespace dalraRa.Common
{

    /// <summary>Used by GeocodingUtilities.cs, LicenseCheckerForRequiredLayers.cs, Utilities.cs.</summary>
    public enum RegistryRoots
    {
        LOCAL_MACHINE_x64,
        LOCAL_MACHINE,
    }
}
