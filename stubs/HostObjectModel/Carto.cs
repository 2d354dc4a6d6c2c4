// Stand-in for the GIS host's ESRI.ArcGIS.Carto namespace, which can't be had here: declarations of what the library uses.
using System;
using System.Drawing;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Carto
{

    /// <summary>Used by RendererUtilities.cs.</summary>
    public class AlgorithmicColorRampClass
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class AoInitializeClass
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class CharacterMarkerSymbolClass
    {
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public class ClassBreaksRendererClass
    {
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public enum esriColorRampAlgorithm
    {
        esriHSVAlgorithm,
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public enum esriFeatureType
    {
        esriFTSimple,
    }
    /// <summary>Used by BaseGPFunction.cs, Utilities.cs.</summary>
    public enum esriLicenseExtensionCode
    {
        esriLicenseExtensionCodeBusinessPremium,
        esriLicenseExtensionCodeBusinessStandard,
        esriLicenseExtensionCodeNetwork,
    }
    /// <summary>Used by Utilities.cs.</summary>
    public enum esriLicenseProductCode
    {
        esriLicenseProductCodeArcServer,
    }
    /// <summary>Used by Utilities.cs.</summary>
    public enum esriLicenseStatus
    {
        esriLicenseFailure,
        esriLicenseNotLicensed,
        esriLicenseUnavailable,
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public enum esriMdConnectionType
    {
        esriMdCTModelContainsVariable,
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public enum esriMdDirection
    {
        esriMdDirectionForward,
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public enum esriNAImpedanceTransformationType
    {
        esriNAImpedanceTransformationLinear,
        esriNAImpedanceTransformationPower,
        esriNAImpedanceTransformationExponential,
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public enum esriNALocationAllocationProblemType
    {
        esriNALAMinimizeImpedance,
        esriNALAMaximizeCoverage,
        esriNALAMinimizeFacilities,
        esriNALAMaximizeAttendance,
        esriNALAMaximizeMarketShare,
        esriNALATargetMarketShare,
        esriNALAMaximizeCapacitatedCoverage,
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public enum esriNATravelDirection
    {
        esriNATravelDirectionToFacility,
        esriNATravelDirectionFromFacility,
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs, Utilities.cs.</summary>
    public enum esriSelectionOption
    {
        esriSelectionOptionEmpty,
        esriSelectionOptionNormal,
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs, Utilities.cs.</summary>
    public enum esriSelectionType
    {
        esriSelectionTypeIDSet,
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public enum esriSimpleFillStyle
    {
        esriSFSSolid,
        esriSFSHollow,
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public enum esriSimpleLineStyle
    {
        esriSLSSolid,
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs.</summary>
    public enum esriSimpleMarkerStyle
    {
        esriSMSCircle,
    }
    /// <summary>Used by ImageCreator.cs.</summary>
    public class ExportBMPClass
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class GroupLayer
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class GroupLayerClass
    {
    }
    /// <summary>Used by ImageCreator.cs, Utilities.cs.</summary>
    public interface IActiveView
    {
        IEnvelope Extent { get; set; }
        dynamic FocusMap { get; }
        void Output(int index, int index2, ref tagRECT tagRECT, object value, object value2);
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface IAlgorithmicColorRamp
    {
        esriColorRampAlgorithm Algorithm { get; set; }
        IRgbColor FromColor { get; set; }
        int Size { get; set; }
        IRgbColor ToColor { get; set; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IAoInitialize
    {
        void CheckInExtension(esriLicenseExtensionCode esriLicenseExtensionCode);
        esriLicenseStatus CheckOutExtension(esriLicenseExtensionCode esriLicenseExtensionCode);
        esriLicenseProductCode InitializedProduct();
        bool IsExtensionCheckedOut(esriLicenseExtensionCode esriLicenseExtensionCode);
        esriLicenseStatus IsExtensionCodeAvailable(esriLicenseProductCode esriLicenseProductCode, esriLicenseExtensionCode esriLicenseExtensionCode);
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public interface IArea
    {
        IPoint Centroid { get; }
    }
    /// <summary>Used by ExtensionMethods.cs.</summary>
    public interface IBdsReference
    {
        object BdsFile { get; }
        object Text { get; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface ICharacterMarkerSymbol
    {
        int CharacterIndex { get; set; }
        IColor Color { get; set; }
        int Size { get; set; }
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface IClassBreaksRenderer
    {
        int BreakCount { get; set; }
        string Field { get; set; }
        double MinimumBreak { get; set; }
        void set_Break(int index, double value);
        void set_Label(int index, object value);
        void set_Symbol(int index, ISymbol symbol);
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface IClassBreaksUIProperties
    {
        string ColorRamp { get; set; }
        void set_LowBreak(int index, double value);
        bool ShowClassGaps { get; set; }
    }
    /// <summary>Used by RendererUtilities.cs, Utilities.cs.</summary>
    public interface IColor
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public interface IColorRamp
    {
        IEnumColors Colors { get; }
        void CreateRamp(out bool flag);
        IColor get_Color(int index);
        int Size { get; set; }
    }
    /// <summary>Used by DBUtilities.cs, ExtensionMethods.cs, Utilities.cs.</summary>
    public interface ICompositeLayer
    {
        int Count { get; }
        ILayer get_Layer(int index);
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public interface IDELayer
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IDENetworkDataset2
    {
        object TrafficData { get; }
    }
    /// <summary>Used by ImageCreator.cs.</summary>
    public interface IExport
    {
        void Cleanup();
        string ExportFileName { get; set; }
        void FinishExporting();
        IEnvelope PixelBounds { get; set; }
        double Resolution { get; set; }
        int StartExporting();
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs.</summary>
    public interface IFeatureDataset
    {
        char Name { get; }
        IEnumDataset Subsets { get; }
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs.</summary>
    public interface IFeatureRenderer
    {
    }
    /// <summary>Used by ExtensionMethods.cs, Utilities.cs.</summary>
    public interface IFeatureSelection
    {
        ISelectionSet SelectionSet { get; }
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface IFillSymbol
    {
        IRgbColor Color { get; set; }
        ISimpleLineSymbol Outline { get; set; }
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IGPTool
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IGPToolbox
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IGroupLayer
    {
        void Delete(ILayer layer);
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IHistoricalTrafficData
    {
    }
    /// <summary>Used by AttachedLayerProperties.cs, BaseGPFunction.cs, DBUtilities.cs, DataAccess/BALayer.cs, DatasetUtilities.cs, ExtensionMethods.cs, Utilities.cs, dalraRa/BAOClient/StdGeoLevelBoundaries.cs.</summary>
    public interface ILayer
    {
        string Name { get; set; }
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface ILayerEffects
    {
        int Transparency { get; set; }
    }
    /// <summary>Used by AttachedLayerProperties.cs.</summary>
    public interface ILayerExtensions
    {
        void AddExtension(IPropertySet propertySet);
        int ExtensionCount { get; }
        object get_Extension(int index);
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public interface ILayerFile
    {
        void Close();
        ILayer Layer { get; }
        void New(string name);
        void Open(string name);
        void ReplaceContents(IFeatureLayer featureLayer);
        void SaveAs(string name);
    }
    /// <summary>Used by ExtensionMethods.cs.</summary>
    public interface ILayerReference
    {
        object Text { get; }
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface ILegendInfo
    {
        dynamic get_LegendGroup(int index);
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface ILineSymbol
    {
        IColor Color { get; set; }
        double Width { get; set; }
    }
    /// <summary>Used by DatasetUtilities.cs, ExtensionMethods.cs, Utilities.cs.</summary>
    public interface IMap
    {
        void AddLayer(ILayer layer);
        double ComputeDistance(IPoint point, IPoint point2);
        esriUnits DistanceUnits { get; set; }
        IEnumLayer get_Layers(object value, bool flag);
        int LayerCount { get; }
        esriUnits MapUnits { get; set; }
        ISpatialReference SpatialReference { get; set; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IMapReader
    {
        IMap get_Map(int index);
        int MapCount { get; }
        void Open(string name);
    }
    /// <summary>Used by ExtensionMethods.cs.</summary>
    public interface IMaps
    {
        int Count { get; }
        IMap this[int index] { get; }
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public interface IMarkerSymbol
    {
        IColor Color { get; set; }
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IMdElement
    {
        IEnumMdElement GetDependents(esriMdDirection esriMdDirection, esriMdConnectionType esriMdConnectionType);
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IMdProcess
    {
        IGPTool Tool { get; }
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IMdVariable
    {
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public interface IMSWorkspaceFactory
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IMultiLayerMarkerSymbol : IMarkerSymbol
    {
        void AddLayer(ICharacterMarkerSymbol characterMarkerSymbol);
        IMarkerSymbol get_Layer(int index);
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public interface INASolver
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IPageLayout
    {
    }
    /// <summary>Used by LocatorManager.cs.</summary>
    public interface IParseNameString
    {
        bool CanParse(string name);
        IName Parse(string name);
    }
    /// <summary>Used by FeatureLayerWrap.cs.</summary>
    public interface IPlugInFastRowCount
    {
        int RowCount { get; }
    }
    /// <summary>Used by Utilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IPolycurve : IGeometry
    {
        void Generalize(double value);
        double Length { get; }
        void Project(ISpatialReference spatialReference);
        object SpatialReference { get; }
    }
    /// <summary>Used by dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IPolyline
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public interface IRandomColorRamp : IColorRamp
    {
        int EndHue { get; set; }
        int MaxSaturation { get; set; }
        int MaxValue { get; set; }
        int MinSaturation { get; set; }
        int MinValue { get; set; }
        int StartHue { get; set; }
        bool UseSeed { get; set; }
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs.</summary>
    public interface IRecordSet
    {
        ITable Table { get; }
    }
    /// <summary>Used by DBUtilities.cs, EnumOIDsFromCursor.cs, FeatureLayerWrap.cs, GEClient/AGOLocationAllocationSolver.cs.</summary>
    public interface IRow
    {
        object get_Value(int index);
        bool HasOID { get; }
        int OID { get; }
    }
    /// <summary>Used by dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface ISegment
    {
        esriGeometryType GeometryType { get; }
    }
    /// <summary>Used by dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface ISegmentCollection
    {
        IEnumSegment EnumSegments { get; }
    }
    /// <summary>Used by ExtensionMethods.cs, GEClient/AGOLocationAllocationSolver.cs, Utilities.cs.</summary>
    public interface ISelectionSet
    {
        void AddList(int index, ref int index2);
        int Count { get; }
        void Search(object value, bool flag, out ICursor cursor);
        ISelectionSet Select(IQueryFilter queryFilter, esriSelectionType esriSelectionType, esriSelectionOption esriSelectionOption, IWorkspace workspace);
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface ISimpleFillSymbol : IFillSymbol
    {
        IRgbColor Color { get; set; }
        dynamic Outline { get; set; }
        esriSimpleFillStyle Style { get; set; }
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface ISimpleLineSymbol : ILineSymbol
    {
        IRgbColor Color { get; set; }
        esriSimpleLineStyle Style { get; set; }
        double Width { get; set; }
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public interface ISimpleMarkerSymbol : IMarkerSymbol
    {
        dynamic Color { get; set; }
        bool Outline { get; set; }
        double Size { get; set; }
        esriSimpleMarkerStyle Style { get; set; }
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface ISimpleRenderer
    {
        string Description { get; set; }
        string Label { get; set; }
        ISymbol Symbol { get; set; }
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs.</summary>
    public interface ISymbol
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IToolboxWorkspace
    {
        IGPToolbox CreateToolbox(string name, string name2);
        IGPToolbox OpenToolbox(string name);
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IWGS84CirclesBuilder
    {
        IPolygon BuildCircleWOCaching(IPoint point, double value);
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public class LayerFileClass
    {
    }
    /// <summary>Used by ExtensionMethods.cs.</summary>
    public class LayerReference
    {
        public IFeatureClass FeatureClass { get; set; }
        public IFeatureLayer FeatureLayer { get; set; }
        public object Uri { get; set; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class MapClass
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class MapReaderClass
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class MultiLayerMarkerSymbolClass
    {
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public class NaturalBreaks
    {
        public object ClassBreaks { get; set; }
        public void Classify(object value, object value2, ref int index) { throw new NotImplementedException(); }
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public class NaturalBreaksClass
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public class RandomColorRampClass
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class SegmentationTask
    {
        public static object CurrentDSTask { get; set; }
        public static object SegmentationSystem { get; set; }
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public class SimpleFillSymbol
    {
        public IColor Color { get; set; }
        public ILineSymbol Outline { get; set; }
        public esriSimpleFillStyle Style { get; set; }
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public class SimpleFillSymbolClass
    {
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public class SimpleLineSymbolClass
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs.</summary>
    public class SimpleMarkerSymbolClass
    {
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public class SimpleRendererClass
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public class ToolboxWorkspaceFactoryClass
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class WGS84CirclesBuilderClass
    {
    }
}
