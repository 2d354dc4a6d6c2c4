// Stand-in for the GIS host's ESRI.ArcGIS.Output namespace (exporting a view to an image file),
// which can't be had here. Drawing the view is the host's work: an export writes a blank image of
// the pixel size asked for.
using System;
using System.IO;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Output
{
    public interface IExport
    {
        string ExportFileName { get; set; }
        double Resolution { get; set; }
        IEnvelope PixelBounds { get; set; }
        int StartExporting();
        void FinishExporting();
        void Cleanup();
    }

    /// <summary>
    /// Exports to a 24-bit bitmap file. StartExporting hands out a device handle for the host to
    /// draw into; as nothing draws here, FinishExporting writes a white image of PixelBounds' size.
    /// </summary>
    public class ExportBMPClass : IExport
    {
        private static int s_lastHandle;
        private int m_handle;

        public string ExportFileName { get; set; }
        public double Resolution { get; set; } = 96;
        public IEnvelope PixelBounds { get; set; }

        public int StartExporting()
        {
            m_handle = System.Threading.Interlocked.Increment(ref s_lastHandle);
            return m_handle;
        }

        public void FinishExporting()
        {
            if (m_handle == 0)
            {
                throw new InvalidOperationException("StartExporting was not called.");
            }
            int width = (int)Math.Abs(PixelBounds.Width), height = (int)Math.Abs(PixelBounds.Height);
            int stride = (width * 3 + 3) / 4 * 4, pixelBytes = stride * height;
            int pixelsPerMeter = (int)Math.Round(Resolution / 0.0254);
            using (var writer = new BinaryWriter(File.Create(ExportFileName)))
            {
                writer.Write((byte)'B');
                writer.Write((byte)'M');
                writer.Write(54 + pixelBytes);
                writer.Write(0);
                writer.Write(54);
                writer.Write(40);
                writer.Write(width);
                writer.Write(height);
                writer.Write((short)1);
                writer.Write((short)24);
                writer.Write(0);
                writer.Write(pixelBytes);
                writer.Write(pixelsPerMeter);
                writer.Write(pixelsPerMeter);
                writer.Write(0);
                writer.Write(0);
                var row = new byte[stride];
                for (int i = 0; i < width * 3; i++)
                {
                    row[i] = 255;
                }
                for (int y = 0; y < height; y++)
                {
                    writer.Write(row);
                }
            }
        }

        public void Cleanup()
        {
            m_handle = 0;
        }
    }
}
