/*
 * Ties geoprocessing tool licensing to the checkout state of the segmentation extension license.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geoprocessing;

namespace dalraRa.Common
{
    [ComVisible(false)]
    public abstract class SegmentationLicenseChecker
    {
        public static bool IsLicensed(IGPFunction gpFunc)
        {
            return Utilities.IsSegmentationExtensionLicenseCheckedOut();
        }
    }

    [ComVisible(false)]
    public abstract class BaseSegmentationGPFunction : BaseGPFunction
    {
        /// <summary>
        /// Tools derived from this class report themselves licensed only while that extension
        /// license is checked out.
        /// </summary>
        public override bool IsLicensed()
        {
            return SegmentationLicenseChecker.IsLicensed(this);
        }
    }
}
