using System;
using System.IO;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;
using esriBA.BABusinessObjects;
using System.Runtime.InteropServices; 
using System.Windows.Forms ;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI ;

namespace dalraRa.Common
{
    [Guid("5E135E44-D8FA-3156-B31E-ED1EE0407867")]
    public class FileLogger
    {
        /// <summary>
        /// One append-mode log file per process id in TEMP (the system's temporary folder when TEMP
        /// is unset), opened when the class is first used and kept open for the life of the process.
        /// </summary>
        private static StreamWriter m_sw = new StreamWriter(Path.Combine(Environment.GetEnvironmentVariable("TEMP") ?? Path.GetTempPath(), string.Format("BAGPToolsLOG_{0}.txt", System.Diagnostics.Process.GetCurrentProcess().Id)), true);

        public static void TraceLine(object obj, string message)
        {
            TraceLine(obj.GetType().Name + " -- " + message);
        }
        /// <summary>
        /// Write failures are swallowed so tracing never interrupts the caller; flushing each line
        /// keeps the file current if the process dies.
        /// </summary>
        public static void TraceLine(string message)
        {
            try
            {
                m_sw.WriteLine(DateTime.Now.ToLongTimeString() + ":  " + message);
                m_sw.Flush();
            }
            catch (Exception)
            {

            }
        }
    }

}
