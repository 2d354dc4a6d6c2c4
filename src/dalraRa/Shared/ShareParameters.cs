using System.Collections.Generic;

namespace dalraRa.Shared
{
    /// <summary>
    /// Whom a portal item is shared with: everyone, the organization, and these group IDs.
    /// </summary>
    public class ShareParameters
    {
        public bool WithEveryone { get; set; }

        public bool WithOrganization { get; set; }

        public IEnumerable<string> WithGroups { get; set; } = new string[0];
    }
}
