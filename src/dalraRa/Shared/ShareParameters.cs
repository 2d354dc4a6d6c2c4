using System;

namespace dalraRa.Shared
{

    /// <summary>Used by Portal/ContentAPI.cs, Portal/ManagingYourOrganization/Content.cs.</summary>
    public class ShareParameters
    {
        public bool WithEveryone { get; set; }
        public object WithGroups { get; set; }
        public bool WithOrganization { get; set; }
    }
}
