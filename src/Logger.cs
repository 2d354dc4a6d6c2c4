using System.Collections.Generic;
using System.Diagnostics;

namespace dalraRa.Common
{
    /// <summary>
    /// Trace log of the library, written to the System.Diagnostics trace listeners. Every category
    /// is a TraceSwitch of that name (configured in the application's &lt;system.diagnostics&gt;
    /// switches, off by default); messages without a category use the "dalraRa.Common" switch.
    /// </summary>
    public static class Logger
    {
        private const string DefaultCategory = "dalraRa.Common";

        private static readonly Dictionary<string, TraceSwitch> s_switches = new Dictionary<string, TraceSwitch>();

        public static void Trace(string message)
        {
            Trace(message, DefaultCategory, TraceLevel.Info);
        }

        public static void Trace(string message, TraceLevel level)
        {
            Trace(message, DefaultCategory, level);
        }

        /// <summary>
        /// Writes the message when the category's switch lets messages of this level through.
        /// </summary>
        public static void Trace(string message, string category, TraceLevel level)
        {
            if (level != TraceLevel.Off && GetSwitch(category).Level >= level)
                System.Diagnostics.Trace.WriteLine(message, category);
        }

        /// <summary>Writes the message whatever the switches say.</summary>
        public static void TraceUnconditionally(string message)
        {
            System.Diagnostics.Trace.WriteLine(message);
        }

        /// <summary>True when the switch of this name is set to any level but Off.</summary>
        public static bool IsCategoryEnabled(string category)
        {
            return GetSwitch(category).Level != TraceLevel.Off;
        }

        public static void Indent()
        {
            System.Diagnostics.Trace.Indent();
        }

        public static void Unindent()
        {
            System.Diagnostics.Trace.Unindent();
        }

        private static TraceSwitch GetSwitch(string category)
        {
            lock (s_switches)
            {
                TraceSwitch traceSwitch;
                if (!s_switches.TryGetValue(category, out traceSwitch))
                {
                    traceSwitch = new TraceSwitch(category, category);
                    s_switches.Add(category, traceSwitch);
                }
                return traceSwitch;
            }
        }
    }
}
