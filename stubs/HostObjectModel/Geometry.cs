// Stand-in for the GIS host's ESRI.ArcGIS.Geometry namespace, which can't be had here: declarations of what the library uses.
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geometry
{

    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs.</summary>
    public class DistanceUnit
    {
        public static string ToString() { throw new NotImplementedException(); }
    }
    /// <summary>Used by GEClient/Entities.cs, ImageCreator.cs.</summary>
    public class EnvelopeClass
    {
        public object SpatialReference { get; set; }
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs, Centers.cs, GeoenrichmentDemoCalc.cs, HuffModelParametersMetadata.cs.</summary>
    public enum esriDistanceCalcType
    {
        esriDistanceCalcInvalid,
        CenterToCenterDriveTime,
        esriDistanceCalcStraightLine,
        esriDistanceCalcMaximumDriveDistance,
        esriDistanceCalcMaximumDriveTime,
        esriDistanceCalcTypeUnknown,
        esriDistanceCalcTypeDriveTime,
        esriDistanceCalcTypeDriveDistance,
        esriDistanceCalcTypeStraightLine,
    }
    /// <summary>Used by BaseGPFunction.3.cs, DBUtilities.cs, DemoCalcIndexManager.cs, FeatureLayerWrap.cs, GEClient/AGOServiceAreaSolver.cs, GPFunctionUtilities.cs, RendererUtilities.cs, TAFieldsGenerator.cs, Utilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public enum esriGeometryType
    {
        esriGeometryPolygon,
        esriGeometryPoint,
        esriGeometryLine,
        esriGeometryPolyline,
        esriGeometryNull,
    }
    /// <summary>Used by FindSimilarUtilities.cs, GEClient/AGOLocationAllocationSolver.cs, GeoenrichmentDemoCalc.cs, Utilities.cs.</summary>
    public enum esriSpatialRelEnum
    {
        esriSpatialRelIntersects,
        esriSpatialRelContains,
    }
    /// <summary>Used by ProjectionsTask.cs.</summary>
    public enum esriSRGeoCS2Type
    {
    }
    /// <summary>Used by ProjectionsTask.cs.</summary>
    public enum esriSRGeoCS3Type
    {
    }
    /// <summary>Used by ProjectionsTask.cs, SRUtilities.cs.</summary>
    public enum esriSRGeoCSType
    {
        esriSRGeoCS_NAD1983,
        esriSRGeoCS_WGS1984,
        esriSRGeoCS_Authalic_1965,
    }
    /// <summary>Used by ProjectionsTask.cs.</summary>
    public enum esriSRProjCS2Type
    {
    }
    /// <summary>Used by ProjectionsTask.cs.</summary>
    public enum esriSRProjCS3Type
    {
    }
    /// <summary>Used by ProjectionsTask.cs.</summary>
    public enum esriSRProjCS4Type
    {
    }
    /// <summary>Used by ProjectionsTask.cs.</summary>
    public enum esriSRProjCSType
    {
    }
    /// <summary>Used by DBUtilities.cs, GPFunctionUtilities.cs, TAFieldsGenerator.cs.</summary>
    public class GeometryDefClass
    {
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public interface IDisplayTable
    {
        ISelectionSet DisplaySelectionSet { get; }
    }
    /// <summary>Used by GEClient/Entities.cs, GeomUtilities.cs, ImageCreator.cs, SRUtilities.cs, Utilities.cs.</summary>
    public interface IEnvelope : IGeometry
    {
        void Expand(double value, double value2, bool flag);
        double Height { get; }
        bool IsEmpty { get; }
        void Project(ISpatialReference spatialReference);
        void PutCoords(double value, double value2, double value3, double value4);
        ISpatialReference SpatialReference { get; set; }
        double Width { get; }
        double XMax { get; set; }
        double XMin { get; set; }
        double YMax { get; set; }
        double YMin { get; set; }
    }
    /// <summary>Used by SRUtilities.cs.</summary>
    public interface IGeographicCoordinateSystem : ISpatialReference
    {
        void SetFalseOriginAndUnits(double value, double value2, double value3);
    }
    /// <summary>Used by SRUtilities.cs.</summary>
    public interface IGeographicCoordinateSystemEdit
    {
        void Define(ref object value, ref object value2, ref object value3, ref object value4, ref object value5, ref object value6, ref object value7, ref object value8);
    }
    /// <summary>Used by AGOUtilities.cs, BADSDataReader.cs, Centers.cs, DatasetUtilities.cs, FeatureCursorWrap.cs, FeatureWrap.cs, FindSimilarUtilities.cs, GEClient/AGOLocationAllocationSolver.cs, GEClient/AGOServiceAreaSolver.cs, GEClient/Entities.cs, GPFunctionUtilities.cs, GeoenrichmentDemoCalc.cs, SRUtilities.cs, Utilities.cs, dalraRa/BAOClient/Boundaries.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IGeometry
    {
        void Project(object value);
        ISpatialReference SpatialReference { get; set; }
    }
    /// <summary>Used by AGOUtilities.cs, GEClient/Entities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IGeometryCollection
    {
        void AddGeometry(object value, ref object value2, ref object value3);
        int GeometryCount { get; }
        IGeometry get_Geometry(int index);
    }
    /// <summary>Used by GPFunctionUtilities.cs, GeocodingUtilities.cs.</summary>
    public interface IGeometryDef
    {
    }
    /// <summary>Used by DBUtilities.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, TAFieldsGenerator.cs.</summary>
    public interface IGeometryDefEdit
    {
        int AvgNumPoints_2 { get; set; }
        esriGeometryType GeometryType_2 { get; set; }
        int GridCount_2 { get; set; }
        bool HasM_2 { get; set; }
        bool HasZ_2 { get; set; }
        void set_GridSize(int index, object value);
        ISpatialReference SpatialReference { get; set; }
        ISpatialReference SpatialReference_2 { get; set; }
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs, Centers.cs, GEClient/AGOLocationAllocationSolver.cs, GEClient/AGOServiceAreaSolver.cs, GEClient/Entities.cs, GeoenrichmentDemoCalc.cs, GeomUtilities.cs, SRUtilities.cs, Utilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IPoint : IGeometry
    {
        void Project(object value);
        void PutCoords(object value, object value2);
        ISpatialReference SpatialReference { get; set; }
        double X { get; }
        double Y { get; }
    }
    /// <summary>Used by AGOUtilities.cs, BAOnlineTools/DesireLines/ODMatrixOnline.cs, GEClient/Entities.cs, GeomUtilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IPointCollection
    {
        void AddPoint(object value, ref object value2, ref object value3);
        IPoint get_Point(int index);
        int PointCount { get; }
    }
    /// <summary>Used by SRUtilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IProjectedCoordinateSystem
    {
        dynamic CoordinateUnit { get; }
        object GeographicCoordinateSystem { get; }
        void set_CentralMeridian(bool flag, object value);
        double StandardParallel1 { get; set; }
        double StandardParallel2 { get; set; }
    }
    /// <summary>Used by SRUtilities.cs.</summary>
    public interface IProjectedCoordinateSystemEdit
    {
        void Define(ref object value, ref object value2, ref object value3, ref object value4, ref object value5, ref object value6, ref object value7, ref object value8, ref object value9);
    }
    /// <summary>Used by FeatureLayerWrap.cs, FindSimilarUtilities.cs, GEClient/AGOLocationAllocationSolver.cs, Utilities.cs.</summary>
    public interface ISpatialFilter : IQueryFilter
    {
        void AddField(string name);
        IGeometry Geometry { get; set; }
        object GeometryField { get; set; }
        esriSpatialRelEnum SpatialRel { get; set; }
        string SubFields { get; set; }
        string WhereClause { get; set; }
    }
    /// <summary>Used by AGOUtilities.cs, BAOnlineTools/DesireLines/ODMatrixOnline.cs, DBUtilities.cs, FeatureLayerWrap.cs, GEClient/AGOLocationAllocationSolver.cs, GEClient/AGOServiceAreaSolver.cs, GEClient/Entities.cs, GPFunctionUtilities.cs, GeomUtilities.cs, ImageCreator.cs, SRUtilities.cs, TAFieldsGenerator.cs, Utilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface ISpatialReference
    {
        dynamic FactoryCode { get; }
        void SetFalseOriginAndUnits(double value, double value2, double value3);
        object SpatialReferenceImpl { get; }
    }
    /// <summary>Used by AGOUtilities.cs, SRUtilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface ISpatialReferenceFactory
    {
        ISpatialReference CreateGeographicCoordinateSystem(int index);
        dynamic CreateProjectedCoordinateSystem(int index);
    }
    /// <summary>Used by GEClient/Entities.cs, SRUtilities.cs.</summary>
    public interface ISpatialReferenceFactory2
    {
        IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int index);
        IProjectedCoordinateSystem CreateProjectedCoordinateSystem(int index);
        ISpatialReference CreateSpatialReference(int index);
    }
    /// <summary>Used by AGOUtilities.cs.</summary>
    public class Point
    {
        public void PutCoords(double value, double value2) { throw new NotImplementedException(); }
    }
    /// <summary>Used by AGOUtilities.cs, GEClient/Entities.cs, GeomUtilities.cs, SRUtilities.cs.</summary>
    public class PointClass
    {
        public double X { get; set; }
        public double Y { get; set; }
    }
    /// <summary>Used by AGOUtilities.cs.</summary>
    public class Polygon
    {
    }
    /// <summary>Used by GEClient/Entities.cs, GeomUtilities.cs.</summary>
    public class PolygonClass
    {
        public object SpatialReference { get; set; }
    }
    /// <summary>Used by AGOUtilities.cs.</summary>
    public class Ring
    {
        public void Project(object value) { throw new NotImplementedException(); }
    }
    /// <summary>Used by GEClient/Entities.cs.</summary>
    public class RingClass
    {
    }
    /// <summary>Used by FindSimilarUtilities.cs.</summary>
    public class SpatialFilter
    {
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs, Utilities.cs.</summary>
    public class SpatialFilterClass
    {
    }
    /// <summary>Used by AGOUtilities.cs, GEClient/AGOServiceAreaSolver.cs, GEClient/Entities.cs, SRUtilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public class SpatialReferenceEnvironmentClass
    {
    }
}
