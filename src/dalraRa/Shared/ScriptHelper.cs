using System;

namespace dalraRa.Shared
{

    /// <summary>Used by ScriptServiceDesktop.cs.</summary>
    public class ScriptHelper
    {
        public static string[] GetUsedFields(string name, object value) { throw new NotImplementedException(); }
    }
}
