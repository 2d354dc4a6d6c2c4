using System;
using System.IO;
using dalraRa.Common;

namespace Example
{
    /// <summary>
    /// Does the host's part: creates the library's classes as the GIS host would and runs a few jobs.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            // Chart preferences written to and read back from XML.
            var prefs = new ChartPreferences { ShowLabels = true };
            prefs.ShowTrendLine(1, true);
            string file = prefs.SerializeToXml(Path.Combine(Path.GetTempPath(), ChartPreferences.DefaultFileName));
            ChartPreferences read = ChartPreferences.DeserializeFromXml(file);
            Console.WriteLine("Chart preferences in {0}: labels {1}, {2} trend lines, second shown {3}",
                file, read.ShowLabels, read.TrendLinesCount, read.IsTrendLineShow(1));
        }
    }
}
