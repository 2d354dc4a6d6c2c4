/*
 * Renders an active view's map to a BMP file and widens the extent so that an area of interest
 * fits the image's shape without distortion. CreateImage changes the extent of the passed view,
 * and in one case its spatial reference, and does not restore either.
 */
using ESRI.ArcGIS.Output;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using BAShared;
using ESRI.ArcGIS.Display;
using System.Windows.Forms;

namespace dalraRa.Common
{
	public class ImageCreator
	{
		private IActiveView actView;
		private IExport export = new ExportBMPClass();

		public ImageCreator(IActiveView view)
		{
			actView = view;
			export.Resolution = 96;
		}
		public ImageCreator(IActiveView view, double resolution)
		{
			actView = view;
			export.Resolution = resolution;
		}

		public void CreateImage(string fileName, IEnvelope envID1, tagRECT imageRect)
		{
			IEnvelope env = actView.Extent;
			SRUtilities.ProjectGeom(envID1, actView.Extent.SpatialReference);
			double aspectRatio = 1.0;
			double deltaX = 1.0;
			double deltaY = 1.0;
			// A zero bottom would divide by zero, so in that case the ratio stays 1. Right and
			// bottom are read as the width and height, which holds only when left and top are 0.
			if (imageRect.bottom > 0)
			{
				aspectRatio = (double)imageRect.right/(double)imageRect.bottom;
			}
			// The side of the area that is short for the image's shape gets stretched. For example,
			// an image of 400x200 gives an aspect ratio of 2. With an area of interest of 10x10,
			// deltaX becomes 2, so the width is doubled and the height is left alone.
			if (aspectRatio < envID1.Width / envID1.Height)
			{
				deltaY = (1.0 / aspectRatio) * (envID1.Width / envID1.Height);
			}
			else
			{
				deltaX = aspectRatio * (envID1.Height / envID1.Width);
			}
			if (deltaY != 1d || deltaX != 1d)
			{
				// Expand with false adds dx to each side, so the width becomes env.Width * deltaX.
				// For example, a deltaX of 2 and a width of 10 give a dx of 5 and a new width of
				// 20. The factors come from envID1 but are applied to the view extent.
				double dx = env.Width * (deltaX - 1.0) / 2.0;
				double dy = env.Height * (deltaY - 1.0) / 2.0;
				env.Expand(dx, dy, false);
			}

            // Without a map document and with the flag set, the map switches to an equidistant
            // conic system built around the extent. If projecting the extent fails, the
            // unprojected copy is used instead.
            if (Utilities.GetMxDocumentObject() == null &&  Utilities.IsBA9UpdateSR())
            {
                IEnvelope e = env;
                esriUnits dUnit =  actView.FocusMap.DistanceUnits;
                int zone; bool f1, f2;
                ISpatialReference sr = SRUtilities.CreateEquidistantConicCS(e, out zone, out f1, out f2);
                if (sr != null)
                {
                    IClone clone = (IClone)e;
                    e = (IEnvelope)clone.Clone();
                    try
                    {
                        e.Project(sr);
                    }
                    catch
                    {
                        e = (IEnvelope)clone.Clone();
                    }
                    if (e != null)
                    {
                        actView.FocusMap.SpatialReference = sr;
                        actView.FocusMap.DistanceUnits = dUnit;
                        actView.Extent = e;
                    }
                }
            }
            else
            {
                actView.Extent = env;
            }


			IEnvelope newEnv = new EnvelopeClass();
			newEnv.PutCoords((double)imageRect.left, (double)imageRect.top, 
				(double)imageRect.right, (double)imageRect.bottom);
			
			export.ExportFileName = fileName;
			export.PixelBounds = newEnv;
			// Output draws into the device context that StartExporting returns; after that,
			// FinishExporting runs and then Cleanup.
			int hDC = export.StartExporting();
			actView.Output(hDC, (int)export.Resolution, ref imageRect, null, null);
			export.FinishExporting();
			export.Cleanup();
		}
	}
}
