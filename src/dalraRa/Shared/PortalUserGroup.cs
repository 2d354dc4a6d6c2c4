using System;

namespace dalraRa.Shared
{

    /// <summary>Used by Portal/PortalUtilities.cs.</summary>
    public class PortalUserGroup
    {
    }
}
