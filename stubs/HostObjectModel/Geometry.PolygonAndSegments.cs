// Stand-in for the GIS host's ESRI.ArcGIS.Geometry namespace, which can't be had here: polygon and
// segment-enumerator declarations, kept apart from Geometry.cs (other owner).
using ESRI.ArcGIS.Carto;

namespace ESRI.ArcGIS.Geometry
{
    public interface IPolygon : IGeometry
    {
        void Densify(double maxSegmentLength, double maxDeviation);
        IEnvelope Envelope { get; }
    }

    public interface IEnumSegment
    {
        void Next(out ISegment segment, ref int partIndex, ref int segmentIndex);
    }
}
