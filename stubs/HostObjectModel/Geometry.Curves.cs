// Stand-in for the curve, segment and area interfaces of the GIS host's ESRI.ArcGIS.Geometry
// namespace, which can't be had here: declarations of what the library uses.
using System;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geometry
{
    public interface IPolycurve : IGeometry
    {
        double Length { get; }
        void Generalize(double maxAllowableOffset);
    }

    public interface IPolyline
    {
    }

    public interface IArea
    {
        IPoint Centroid { get; }
    }

    public interface ISegment
    {
        esriGeometryType GeometryType { get; }
    }

    public interface ISegmentCollection
    {
        IEnumSegment EnumSegments { get; }
    }
}
