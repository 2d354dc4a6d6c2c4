using System;
using System.Diagnostics;

namespace dalraRa.Common
{

    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.cs, DBUtilities.cs, DemoCalcIndexManager.cs, DemoCalcSettings.cs, GEClient/ArcGISOnline.cs, GeocodingUtilities.cs, HuffModelParametersMetadata.cs, IOUtilities.cs, LocatorManager.cs, LocatorUtilities.cs, MetadataValues.cs, Portal/PortalUtilities.cs, RendererUtilities.cs, ReportTemplateMetadata.cs, Utilities.cs.</summary>
    public class Logger
    {
        public static void Indent() { throw new NotImplementedException(); }
        public static bool IsCategoryEnabled(string name) { throw new NotImplementedException(); }
        public static void Trace(object value) { throw new NotImplementedException(); }
        public static void Trace(string name, TraceLevel traceLevel) { throw new NotImplementedException(); }
        public static void Trace(object value, string name, TraceLevel traceLevel) { throw new NotImplementedException(); }
        public static void TraceUnconditionally(string name) { throw new NotImplementedException(); }
        public static void Unindent() { throw new NotImplementedException(); }
    }
}
