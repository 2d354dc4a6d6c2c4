using System;

namespace dalraRa.Shared
{

    /// <summary>Used by Portal/PortalUtilities.cs.</summary>
    public class DataCollectionHelper
    {
        public static bool TryOpenDataCollection(string name, string name2, out object value) { throw new NotImplementedException(); }
    }
}
