using System;

namespace dalraRa.Common.Repository
{

    /// <summary>Used by Portal/PortalUtilities.cs.</summary>
    public class SearchParameters
    {
        public string Owner { get; set; }
    }
}
