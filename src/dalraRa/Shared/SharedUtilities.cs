using System;

namespace dalraRa.Shared
{

    /// <summary>Used by Utilities.cs.</summary>
    public class SharedUtilities
    {
        public static string GetLocalizedDirectory(string name) { throw new NotImplementedException(); }
        public static void InitUICulture() { throw new NotImplementedException(); }
    }
}
