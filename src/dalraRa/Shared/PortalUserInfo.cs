using System;

namespace dalraRa.Shared
{

    /// <summary>Used by Portal/ManagingYourOrganization/Community.cs, Portal/PortalUtilities.cs.</summary>
    public class PortalUserInfo
    {
        public object groups { get; set; }
    }
}
