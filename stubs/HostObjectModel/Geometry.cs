// Stand-in for the GIS host's ESRI.ArcGIS.Geometry namespace (geometry and spatial reference
// interfaces and enumerations), which can't be had here. The classes are in Geometry.Shapes.cs and
// Geometry.SpatialReference.cs.

namespace ESRI.ArcGIS.Geometry
{
    public enum esriGeometryType
    {
        esriGeometryNull,
        esriGeometryPoint,
        esriGeometryPolyline,
        esriGeometryPolygon,
        esriGeometryLine,
    }

    /// <summary>
    /// How distances are measured. The files spell the kinds in two styles; each name is its own
    /// value, so a value's name (written to metadata XML) reads back as the same name.
    /// </summary>
    public enum esriDistanceCalcType
    {
        esriDistanceCalcInvalid,
        esriDistanceCalcStraightLine,
        esriDistanceCalcMaximumDriveDistance,
        esriDistanceCalcMaximumDriveTime,
        CenterToCenterDriveTime,
        esriDistanceCalcTypeUnknown,
        esriDistanceCalcTypeStraightLine,
        esriDistanceCalcTypeDriveDistance,
        esriDistanceCalcTypeDriveTime,
    }

    /// <summary>Geographic coordinate systems; each value is the system's factory code.</summary>
    public enum esriSRGeoCSType
    {
        esriSRGeoCS_Authalic_1965 = 4035,
        esriSRGeoCS_NAD1983 = 4269,
        esriSRGeoCS_WGS1984 = 4326,
    }

    // The remaining coordinate system lists are only parsed by name or number from dataset files;
    // a number parses whatever the list holds.
    public enum esriSRGeoCS2Type { }
    public enum esriSRGeoCS3Type { }
    public enum esriSRProjCSType { }
    public enum esriSRProjCS2Type { }
    public enum esriSRProjCS3Type { }
    public enum esriSRProjCS4Type { }

    public interface IGeometry
    {
        ISpatialReference SpatialReference { get; set; }
        void Project(ISpatialReference newReferenceSystem);
    }

    public interface IPolycurve : IGeometry
    {
        double Length { get; }
        void Generalize(double maxAllowableOffset);
    }

    public interface IPolygon : IPolycurve
    {
        IEnvelope Envelope { get; }
        void Densify(double maxSegmentLength, double maxDeviation);
    }

    public interface IPolyline : IPolycurve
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

    public interface IEnumSegment
    {
        void Next(out ISegment outSegment, ref int outPartIndex, ref int segmentIndex);
    }

    public interface IPoint : IGeometry
    {
        double X { get; set; }
        double Y { get; set; }
        void PutCoords(double X, double Y);
    }

    public interface IEnvelope : IGeometry
    {
        double XMin { get; set; }
        double YMin { get; set; }
        double XMax { get; set; }
        double YMax { get; set; }
        double Width { get; }
        double Height { get; }
        bool IsEmpty { get; }
        void PutCoords(double XMin, double YMin, double XMax, double YMax);
        /// <summary>With asRatio, scales width and height by dx and dy about the centre; otherwise moves each side out by dx or dy.</summary>
        void Expand(double dx, double dy, bool asRatio);
    }

    /// <summary>The vertices of a geometry, across all its parts.</summary>
    public interface IPointCollection
    {
        int PointCount { get; }
        IPoint get_Point(int i);
        /// <summary>Adds a copy of the point; before or after may give the index to insert at, Type.Missing appends.</summary>
        void AddPoint(IPoint inPoint, ref object before, ref object after);
    }

    /// <summary>The parts of a geometry, e.g. the rings of a polygon.</summary>
    public interface IGeometryCollection
    {
        int GeometryCount { get; }
        IGeometry get_Geometry(int index);
        void AddGeometry(IGeometry inGeometry, ref object before, ref object after);
    }

    public interface ITopologicalOperator
    {
        IGeometry Buffer(double distance);
        void Simplify();
    }

    public interface ITopologicalOperator2 : ITopologicalOperator
    {
        bool IsKnownSimple { get; set; }
    }

    public interface ISpatialReference
    {
        /// <summary>The well-known ID of the system, 0 for a custom or unknown one.</summary>
        int FactoryCode { get; }
        /// <summary>Identifies this spatial reference object; two objects never share it.</summary>
        int SpatialReferenceImpl { get; }
        void SetFalseOriginAndUnits(double falseX, double falseY, double xyUnits);
    }

    public interface ICompareCoordinateSystems
    {
        /// <summary>Whether the other system has the same definition, leaving out vertical systems.</summary>
        bool IsEqualNoVCS(ISpatialReference other);
    }

    public interface IGeographicCoordinateSystem : ISpatialReference
    {
    }

    public interface IGeographicCoordinateSystemEdit
    {
        /// <summary>Sets the properties that are given; Type.Missing leaves one as it is.</summary>
        void Define(ref object name, ref object alias, ref object abbreviation, ref object remarks, ref object usage,
            ref object datum, ref object primeMeridian, ref object angularUnit);
    }

    public interface ILinearUnit
    {
        double MetersPerUnit { get; }
    }

    public interface IProjectedCoordinateSystem : ISpatialReference
    {
        IGeographicCoordinateSystem GeographicCoordinateSystem { get; }
        ILinearUnit CoordinateUnit { get; }
        double StandardParallel1 { get; set; }
        double StandardParallel2 { get; set; }
        void set_CentralMeridian(bool inDegrees, double Meridian);
    }

    public interface IProjectedCoordinateSystemEdit
    {
        /// <summary>Sets the properties that are given; Type.Missing leaves one as it is.</summary>
        void Define(ref object name, ref object alias, ref object abbreviation, ref object remarks, ref object usage,
            ref object geographicCoordinateSystem, ref object projectedUnit, ref object projection, ref object parameters);
    }

    public interface ISpatialReferenceFactory
    {
        IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType);
        IProjectedCoordinateSystem CreateProjectedCoordinateSystem(int pcsType);
    }

    public interface ISpatialReferenceFactory2 : ISpatialReferenceFactory
    {
        ISpatialReference CreateSpatialReference(int srID);
    }
}
