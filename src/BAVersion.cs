using System;

namespace dalraRa.Common
{

    /// <summary>Used by Utilities.cs.</summary>
    public class BAVersion
    {
        public static string SoftVersion { get; set; }
    }
}
