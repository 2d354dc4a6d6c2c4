// Stand-in for the GIS host's ESRI.ArcGIS namespace, which can't be had here: declarations of what the library uses.
using System;

namespace ESRI.ArcGIS
{

    /// <summary>Used by Utilities.cs.</summary>
    public enum ProductCode
    {
        Desktop,
        Server,
        Engine,
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class RuntimeManager
    {
        public static dynamic ActiveRuntime { get; set; }
    }
}
