using System.Runtime.Serialization;
using dalraRa.Common;

namespace BAOReportCommon
{
    /// <summary>
    /// A polygon as the online report service reads it: rings of x, y pairs and the spatial
    /// reference they are in.
    /// </summary>
    [DataContract]
    public class BAOPolygonDataContract
    {
        public BAOPolygonDataContract(BAOPolygon polygon)
        {
            rings = polygon.rings;
            spatialReference = polygon.spatialReference;
        }

        [DataMember]
        public double[][][] rings { get; set; }

        [DataMember]
        public BAOSpatialReference spatialReference { get; set; }
    }
}
