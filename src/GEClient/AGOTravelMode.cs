/*
 * A COM-visible property bag for a travel mode, holding an ID, a display name, a numeric units
 * value and a TravelMode string, with no logic of its own.
 */
using System;
using System.Web;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;

using BABusinessObjectsLib;
using BACommonInterfacesLib;
using BAOLib;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using dalraRa.BAO;
using dalraRa.BAO.Analysis;

using dalraRa.Common.res;

namespace dalraRa.Common.GEClient
{
    [ComVisible(true)]
    [Guid("97C3AE68-2E03-430B-BB76-FA198402D72A")]
    public class AgoTravelMode : IBATravelMode
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public int Units { get; set; }
        public string TravelMode { get; set; }
    }
}
