// Stand-in for the GIS host's ESRI.ArcGIS.Geodatabase namespace, which can't be had here: declarations of what the library uses.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{

    /// <summary>Used by RendererUtilities.cs.</summary>
    public class BasicTableHistogramClass
    {
    }
    /// <summary>Used by dalraRa/BAOClient/Boundaries.cs.</summary>
    public class DatasetInfo
    {
    }
    /// <summary>Used by EsriTypeConvert.cs.</summary>
    public enum DataType
    {
        DATETIME,
        DOUBLE,
        INT,
        TEXT,
    }
    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public enum esriBaseTypeType
    {
        esriBaseTypeTypeBS,
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs, DatasetUtilities.cs, GeocodingUtilities.cs, NWDataset.cs, NWDataset2.cs, ReportMetadata.cs.</summary>
    public enum esriDatasetType
    {
        esriDTAny,
        esriDTFeatureClass,
        esriDTNetworkDataset,
        esriDTTable,
    }
    /// <summary>Used by GeoenrichmentDemoCalc.cs.</summary>
    public enum esriDriveTimeUnits
    {
        esriDriveTimeUnitsSeconds,
        esriDriveTimeUnitsMinutes,
        esriDriveTimeUnitsHours,
    }
    /// <summary>Used by BDSVariableSummarization.cs, BaseGPFunction.2.cs, BaseGPFunction.cs, DBUtilities.cs, EsriTypeConvert.cs, FeatureLayerWrap.cs, FindSimilarUtilities.cs, GPFunctionUtilities.cs, GeocodingAddress.cs, GeocodingUtilities.cs, GeoenrichmentDemoCalc.cs, HuffModelParametersMetadata.cs, InMemoryFeatureClass.cs, MetadataValues.cs, RendererUtilities.cs, ReportTemplateMetadata.cs, TAFieldsGenerator.cs, Utilities.cs, Variable.cs, dalraRa/BAOClient/Boundaries.cs.</summary>
    public enum esriFieldType
    {
        esriFieldTypeDouble,
        esriFieldTypeInteger,
        esriFieldTypeString,
        esriFieldTypeGeometry,
        esriFieldTypeOID,
        esriFieldTypeSmallInteger,
        esriFieldTypeSingle,
        esriFieldTypeBlob,
        esriFieldTypeDate,
        esriFieldTypeRaster,
        esriFieldTypeGlobalID,
        esriFieldTypeGUID,
        esriFieldTypeXML,
    }
    /// <summary>Used by GPFunctionUtilities.cs, Utilities.cs.</summary>
    public enum esriGPMessageSeverity
    {
        esriGPMessageSeverityWarning,
    }
    /// <summary>Used by BAException.cs, BaseGPFunction.3.cs, GPFunctionUtilities.cs.</summary>
    public enum esriGPMessageType
    {
        esriGPMessageTypeWarning,
        esriGPMessageTypeError,
        esriGPMessageTypeEmpty,
    }
    /// <summary>Used by GEClient/AGOServiceAreaSolver.cs.</summary>
    public enum esriNetworkAttributeUnits
    {
        esriNAUInches,
        esriNAUPoints,
        esriNAUFeet,
        esriNAUYards,
        esriNAUMiles,
        esriNAUNauticalMiles,
        esriNAUMillimeters,
        esriNAUCentimeters,
        esriNAUMeters,
        esriNAUKilometers,
        esriNAUDecimalDegrees,
        esriNAUDecimeters,
        esriNAUSeconds,
        esriNAUMinutes,
        esriNAUHours,
        esriNAUUnknown,
    }
    /// <summary>Used by Utilities.cs.</summary>
    public enum esriNetworkAttributeUsageType
    {
        esriNAUTHierarchy,
    }
    /// <summary>Used by GEClient/AGOServiceAreaSolver.cs.</summary>
    public enum esriNetworkDatasetType
    {
    }
    /// <summary>Used by FeatureClassLoadMode.cs, GPFunctionUtilities.cs.</summary>
    public enum esriSchemaLock
    {
        esriExclusiveSchemaLock,
        esriSharedSchemaLock,
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public enum esriWorkspaceType
    {
        esriFileSystemWorkspace,
    }
    /// <summary>Used by BaseGPFunction.cs, GPFunctionUtilities.cs.</summary>
    public class FeatureClassNameClass
    {
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public class FeatureLayer
    {
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public class FeatureLayerClass
    {
    }
    /// <summary>Used by DBUtilities.cs, HuffModelParametersMetadata.cs, ReportTemplateMetadata.cs.</summary>
    public class FieldCheckerClass
    {
    }
    /// <summary>Used by DBUtilities.cs, FeatureLayerWrap.cs, GPFunctionUtilities.cs, HuffModelParametersMetadata.cs, InMemoryFeatureClass.cs, ReportTemplateMetadata.cs, TAFieldsGenerator.cs, Utilities.cs.</summary>
    public class FieldClass
    {
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs, DemoCalcIndexManager.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, HuffModelParametersMetadata.cs, InMemoryFeatureClass.cs, ReportTemplateMetadata.cs, TAFieldsGenerator.cs.</summary>
    public class FieldsClass
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs, GPFunctionUtilities.cs.</summary>
    public class FieldTypeClass
    {
    }
    /// <summary>Used by AGOUtilities.cs.</summary>
    public static class GeodatabaseExtensions
    {
        public static object FromDictionary(this object value, Dictionary<string, object> dictionary) { throw new NotImplementedException(); }
    }
    /// <summary>Used by GEClient/GEDataCollection.cs.</summary>
    public class GPMessages
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public class GPMessagesClass
    {
    }
    /// <summary>Used by BaseGPFunction.3.cs.</summary>
    public class GPMultiValueType
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public class GPMultiValueTypeClass
    {
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface IBasicHistogram
    {
        void GetHistogram(out object value, out object value2);
    }
    /// <summary>Used by DBUtilities.cs, EnumOIDsFromCursor.cs, ExtensionMethods.cs, FeatureLayerWrap.cs, GEClient/AGOLocationAllocationSolver.cs, ReportTemplateMetadata.cs, Utilities.cs.</summary>
    public interface ICursor
    {
        void InsertRow(IRowBuffer rowBuffer);
        IRow NextRow();
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs, DatasetUtilities.cs, DemoCalcIndexManager.cs, ExtensionMethods.cs, GEClient/AGOLocationAllocationSolver.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, HuffModelParametersMetadata.cs, NWDataset.cs, ReportTemplateMetadata.cs, Utilities.cs.</summary>
    public interface IDataset
    {
        string BrowseName { get; }
        bool CanDelete();
        void Delete();
        IName FullName { get; }
        string ID { get; }
        string Name { get; }
        IPropertySet PropertySet { get; }
        IWorkspace Workspace { get; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IDatasetComponent
    {
        object DataElement { get; }
    }
    /// <summary>Used by NWDataset.cs, NWDataset2.cs.</summary>
    public interface IDatasetContainer2
    {
        IDataset get_DatasetByName(esriDatasetType esriDatasetType, string name);
    }
    /// <summary>Used by BaseGPFunction.cs.</summary>
    public interface IDatasetEdit
    {
        bool IsBeingEdited();
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs, DataAccess/Folder.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, ReportMetadata.cs.</summary>
    public interface IDatasetName
    {
        string Name { get; set; }
        IWorkspaceName WorkspaceName { get; set; }
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, DBUtilities.cs, TAFieldsGenerator.cs.</summary>
    public interface IDETable
    {
        IFields Fields { get; }
    }
    /// <summary>Used by GEClient/AGOServiceAreaSolver.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public interface IDriveTimeRoadsSettings
    {
        void CopyTo(IDriveTimeRoadsSettings driveTimeRoadsSettings);
        bool DirectionTowardsFacility { get; set; }
        void EnableRestriction(string name, bool flag);
        void SetRoadSpeeds(object value, object value2);
        DateTime TimeOfDay { get; set; }
        bool UseTimeOfDay { get; set; }
    }
    /// <summary>Used by BaseGPFunction.3.cs.</summary>
    public interface IEnumBSTR
    {
        string Next();
        void Reset();
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs.</summary>
    public interface IEnumColors
    {
        dynamic Next();
        void Reset();
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs, DatasetUtilities.cs.</summary>
    public interface IEnumDataset
    {
        IDataset Next();
        void Reset();
    }
    /// <summary>Used by DBUtilities.cs, GeocodingUtilities.cs, ReportMetadata.cs.</summary>
    public interface IEnumDatasetName
    {
        IDatasetName Next();
        void Reset();
    }
    /// <summary>Used by DBUtilities.cs, HuffModelParametersMetadata.cs, ReportTemplateMetadata.cs.</summary>
    public interface IEnumFieldError
    {
        IFieldError Next();
        void Reset();
    }
    /// <summary>Used by BaseGPFunction.3.cs.</summary>
    public interface IEnumGPValue
    {
        IGPValue Next();
        void Reset();
    }
    /// <summary>Used by EnumOIDsFromCursor.cs, ExtensionMethods.cs.</summary>
    public interface IEnumIDs
    {
        int Next();
        void Reset();
    }
    /// <summary>Used by BaseGPFunction.cs, DatasetUtilities.cs, ExtensionMethods.cs, Utilities.cs.</summary>
    public interface IEnumLayer
    {
        ILayer Next();
        void Reset();
    }
    /// <summary>Used by AGOUtilities.cs.</summary>
    public interface IEnumLocatorName
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IEnumMdElement
    {
        IMdElement Next();
    }
    /// <summary>Used by dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IEnumSegment
    {
        void Next(out ISegment segment, ref int index, ref int index2);
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface IEnumStyleGalleryItem
    {
        IStyleGalleryItem Next();
        void Reset();
    }
    /// <summary>Used by BADSDataReader.cs, BADataCollectionCalcResults.cs, BaseGPFunction.cs, Centers.cs, CursorsWrappers.cs, DBUtilities.cs, DemocalcResult.cs, FeatureCursorWrap.cs, FeatureCursorWrapper.cs, FeatureWrap.cs, FindSimilarUtilities.cs, GEClient/AGOLocationAllocationSolver.cs, GEClient/AGOServiceAreaSolver.cs, GEClient/GEDataCollection.cs, GERetries/OIDInfo.cs, GPFunctionUtilities.cs, GeoenrichmentDemoCalc.cs, RendererUtilities.cs, Utilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs, dalraRa/BAOClient/StdGeoLevelBoundaries.cs.</summary>
    public interface IFeature
    {
        dynamic Class { get; }
        IFields Fields { get; }
        string get_Value(int index);
        bool HasOID { get; }
        int OID { get; }
        void set_Value(int index, string name);
        IGeometry Shape { get; }
        IGeometry ShapeCopy { get; }
        object Table { get; }
        dynamic Value { get; }
    }
    /// <summary>Used by BaseGPFunction.cs, InMemoryFeatureClass.cs.</summary>
    public interface IFeatureBuffer
    {
        void set_Value(int index, object value);
        IGeometry Shape { get; set; }
    }
    /// <summary>Used by BADSDataReader.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, CursorsWrappers.cs, DBUtilities.cs, DatasetUtilities.cs, DemoCalcIndexManager.cs, ExtensionMethods.cs, FeatureClassLoadMode.cs, FeatureCursorWrap.cs, FeatureLayerWrap.cs, FindSimilarUtilities.cs, GEClient/AGOLocationAllocationSolver.cs, GEClient/AGOServiceAreaSolver.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, InMemoryFeatureClass.cs, MetadataValues.cs, RendererUtilities.cs, Utilities.cs, dalraRa/BAOClient/StdGeoLevelBoundaries.cs.</summary>
    public interface IFeatureClass
    {
        void AddIndex(IIndex index);
        string AliasName { get; }
        IFeatureBuffer CreateFeatureBuffer();
        int FeatureCount(IQueryFilter queryFilter);
        IFeatureDataset FeatureDataset { get; }
        IFields Fields { get; }
        int FindField(object value);
        IFeature GetFeature(object value);
        IFeatureCursor GetFeatures(int[] ints, bool flag);
        bool HasOID { get; }
        IIndexes Indexes { get; }
        IFeatureCursor Insert(bool flag);
        string OIDFieldName { get; }
        IFeatureCursor Search(object value, bool flag);
        ISelectionSet Select(QueryFilterClass queryFilterClass, esriSelectionType esriSelectionType, esriSelectionOption esriSelectionOption, IWorkspace workspace);
        string ShapeFieldName { get; }
        esriGeometryType ShapeType { get; }
        Func<IQueryFilter, bool, IFeatureCursor> Update { get; }
    }
    /// <summary>Used by BaseGPFunction.cs, FeatureClassLoadMode.cs.</summary>
    public interface IFeatureClassLoad
    {
        bool LoadOnlyMode { get; set; }
    }
    /// <summary>Used by BaseGPFunction.cs, GPFunctionUtilities.cs.</summary>
    public interface IFeatureClassName
    {
    }
    /// <summary>Used by BADSDataReader.cs, CursorsWrappers.cs, DBUtilities.cs, DatasetUtilities.cs, EnumOIDsFromCursor.cs, ExtensionMethods.cs, FeatureCursorWrap.cs, FeatureCursorWrapper.cs, FeatureLayerWrap.cs, FindSimilarUtilities.cs, GEClient/AGOLocationAllocationSolver.cs, GEClient/AGOServiceAreaSolver.cs, GEClient/GEDataCollection.cs, GPFunctionUtilities.cs, InMemoryFeatureClass.cs, RendererUtilities.cs, Utilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IFeatureCursor
    {
        int FindField(string name);
        void InsertFeature(IFeatureBuffer featureBuffer);
        IFeature NextFeature();
        Action<IFeature> UpdateFeature { get; }
    }
    /// <summary>Used by NWDataset.cs.</summary>
    public interface IFeatureDatasetExtension
    {
    }
    /// <summary>Used by NWDataset.cs.</summary>
    public interface IFeatureDatasetExtensionContainer
    {
        IFeatureDatasetExtension FindExtension(esriDatasetType esriDatasetType);
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs, DatasetUtilities.cs, ExtensionMethods.cs, FeatureLayerWrap.cs, FindSimilarUtilities.cs, GEClient/AGOLocationAllocationSolver.cs, GPFunctionUtilities.cs, MetadataValues.cs, RendererUtilities.cs, Utilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IFeatureLayer : ILayer, IFeatureClass
    {
        string DisplayField { get; }
        IFeatureClass FeatureClass { get; set; }
        string Name { get; }
        IFeatureCursor Search(IQueryFilter queryFilter, bool flag);
        bool Selectable { get; set; }
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public interface IFeatureLayerDefinition
    {
        string DefinitionExpression { get; }
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs, DataAccess/BALayer.cs, DemoCalcIndexManager.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, HuffModelParametersMetadata.cs, InMemoryFeatureClass.cs, ReportTemplateMetadata.cs, Utilities.cs.</summary>
    public interface IFeatureWorkspace
    {
        IFeatureClass CreateFeatureClass(string name, IFields fields, UID uID, object value, esriFeatureType esriFeatureType, string name2, string name3);
        ITable CreateTable(string name, object value, object value2, object value3, string name2);
        IFeatureClass OpenFeatureClass(object value);
        ITable OpenTable(string name);
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public interface IFeatureWorkspaceManage
    {
        void DeleteByName(IDatasetName datasetName);
    }
    /// <summary>Used by BADSDataReader.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, DBUtilities.cs, ExtensionMethods.cs, FeatureCursorWrap.cs, FeatureLayerWrap.cs, FieldsIndexes.cs, FindSimilarUtilities.cs, GPFunctionUtilities.cs, GeocodingAddress.cs, GeocodingUtilities.cs, InMemoryFeatureClass.cs, MetadataValues.cs, RendererUtilities.cs, ReportTemplateMetadata.cs, TAFieldsGenerator.cs, Utilities.cs, Variable.cs.</summary>
    public interface IField
    {
        string AliasName { get; }
        bool Editable { get; }
        object GeometryDef { get; }
        int Length { get; }
        string Name { get; }
        int Scale { get; }
        dynamic Type { get; }
    }
    /// <summary>Used by DBUtilities.cs, HuffModelParametersMetadata.cs, ReportTemplateMetadata.cs.</summary>
    public interface IFieldChecker
    {
        void Validate(object value, out IEnumFieldError enumFieldError, out IFields fields);
        void ValidateTableName(string name, out string name2);
        IWorkspace ValidateWorkspace { get; set; }
    }
    /// <summary>Used by DBUtilities.cs, FeatureLayerWrap.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, HuffModelParametersMetadata.cs, InMemoryFeatureClass.cs, ReportTemplateMetadata.cs, TAFieldsGenerator.cs, Utilities.cs.</summary>
    public interface IFieldEdit : IField
    {
        string AliasName { get; set; }
        string AliasName_2 { get; set; }
        bool DomainFixed_2 { get; set; }
        bool Editable { get; set; }
        bool Editable_2 { get; set; }
        IGeometryDef GeometryDef { get; set; }
        dynamic GeometryDef_2 { get; set; }
        bool IsNullable_2 { get; set; }
        int Length { get; set; }
        int Length_2 { get; set; }
        string Name { get; set; }
        string Name_2 { get; set; }
        int Precision { get; set; }
        int Precision_2 { get; set; }
        bool Required_2 { get; set; }
        int Scale { get; set; }
        int Scale_2 { get; set; }
        esriFieldType Type { get; set; }
        esriFieldType Type_2 { get; set; }
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public interface IFieldError
    {
        object FieldError { get; }
        object FieldIndex { get; }
    }
    /// <summary>Used by FieldList.cs.</summary>
    public interface IFieldList
    {
    }
    /// <summary>Used by BADSDataReader.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, DBUtilities.cs, DemoCalcIndexManager.cs, ExtensionMethods.cs, FeatureCursorWrap.cs, FeatureLayerWrap.cs, FeatureWrap.cs, FieldsIndexes.cs, FindSimilarUtilities.cs, GEClient/AGOServiceAreaSolver.cs, GPFunctionUtilities.cs, GeocodingAddress.cs, GeocodingUtilities.cs, HuffModelParametersMetadata.cs, InMemoryFeatureClass.cs, MetadataValues.cs, RendererUtilities.cs, ReportTemplateMetadata.cs, TAFieldsGenerator.cs, Utilities.cs.</summary>
    public interface IFields
    {
        dynamic Field { get; }
        int FieldCount { get; }
        int FindField(object value);
        IField get_Field(object value);
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, HuffModelParametersMetadata.cs, InMemoryFeatureClass.cs, ReportTemplateMetadata.cs, TAFieldsGenerator.cs.</summary>
    public interface IFieldsEdit : IFields
    {
        void AddField(object value);
        int FieldCount { get; }
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs, FeatureLayerWrap.cs, FindSimilarUtilities.cs, GEClient/AGOLocationAllocationSolver.cs, GPFunctionUtilities.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public interface IGeoFeatureLayer
    {
        IFeatureClass DisplayFeatureClass { get; }
        string DisplayField { get; set; }
        IFeatureClass FeatureClass { get; }
        IFeatureRenderer Renderer { get; set; }
        UID RendererPropertyPageClassID { get; set; }
        IFeatureCursor Search(object value, bool flag);
        IFeatureCursor SearchDisplayFeatures(IQueryFilter queryFilter, bool flag);
    }
    /// <summary>Used by BaseGPFunction.3.cs, BaseGPFunction.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public interface IGPMessage
    {
        string Description { get; }
        bool IsAbort();
        bool IsError();
        bool IsWarning();
        esriGPMessageType Type { get; }
    }
    /// <summary>Used by BAException.cs, BaseGPFunction.3.cs, GPFunctionUtilities.cs.</summary>
    public interface IGPMessageManager
    {
        void AddMessage(esriGPMessageType esriGPMessageType, int index, IGPMessages gPMessages);
        void AddMessage1Args(esriGPMessageType esriGPMessageType, int index, string name, IGPMessages gPMessages);
        void AddMessageText(esriGPMessageType esriGPMessageType, int index, string name, IGPMessages gPMessages);
        string GetMessage(int index);
        void SetMessage1Args(esriGPMessageType esriGPMessageType, int index, string name, int index2, IGPMessages gPMessages);
        void SetMessageText(esriGPMessageType esriGPMessageType, int index, string name, int index2, IGPMessages gPMessages);
    }
    /// <summary>Used by BAException.cs, BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, GEClient/GEDataCollection.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public interface IGPMessages
    {
        void AddMessage(string name);
        int Count { get; }
        IGPMessage GetMessage(int index);
        void InitializeMessages(object value);
        esriGPMessageSeverity MaxSeverity { get; }
        void Replace(int index, IGPMessage gPMessage);
    }
    /// <summary>Used by BaseGPFunction.3.cs, GPFunctionUtilities.cs.</summary>
    public interface IGPMultiValue
    {
        void AddValue(IGPValue gPValue);
        IEnumGPValue Values { get; }
    }
    /// <summary>Used by BaseGPFunction.3.cs, BaseGPFunction.cs, GPFunctionUtilities.cs.</summary>
    public interface IGPMultiValueType
    {
        IGPValue CreateValue(string name);
        dynamic MemberDataType { get; set; }
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IIndex
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IIndexEdit
    {
        IFields Fields { get; set; }
        bool IsAscending { get; set; }
        bool IsUnique { get; set; }
        string Name { get; set; }
    }
    /// <summary>Used by ExtensionMethods.cs, GPFunctionUtilities.cs.</summary>
    public interface IIndexes
    {
        dynamic FindIndexesByFieldName(string name);
    }
    /// <summary>Used by AGOUtilities.cs, AddressesCollection.cs, GeocodingAddress.cs, GeocodingUtilities.cs, LocatorManager.cs, LocatorUtilities.cs.</summary>
    public interface ILocator
    {
        string Name { get; }
        dynamic UserInterface { get; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface ILocatorAnalysisParameters
    {
        IExternalODMatrixSolver ExternalRouteSolver { get; set; }
        double MaxSnapTolerance { get; set; }
        INetworkDataset Network { get; set; }
        int ODMRingSize { get; set; }
        int ODMSegmentsCount { get; set; }
        double SnapTolerance { get; set; }
        int SnapToleranceUnits { get; set; }
    }
    /// <summary>Used by AGOUtilities.cs, LocatorManager.cs, LocatorUtilities.cs.</summary>
    public interface ILocatorDataset
    {
        ILocatorName FullName { get; }
    }
    /// <summary>Used by LocatorUtilities.cs.</summary>
    public interface ILocatorManager
    {
        ILocatorWorkspace GetLocatorWorkspaceFromPath(string name);
    }
    /// <summary>Used by AGOUtilities.cs, LocatorManager.cs, LocatorUtilities.cs.</summary>
    public interface ILocatorName
    {
        ILocatorWorkspaceName LocatorWorkspaceName { get; }
        string Name { get; }
    }
    /// <summary>Used by LocatorUtilities.cs.</summary>
    public interface ILocatorWorkspace
    {
        ILocator GetLocator(string name);
    }
    /// <summary>Used by LocatorManager.cs, LocatorUtilities.cs.</summary>
    public interface ILocatorWorkspaceName
    {
        string Path { get; }
    }
    /// <summary>Used by DataAccess/FolderItem.cs, MetadataValues.cs, Portal/PortalUtilities.cs.</summary>
    public interface IMetadata
    {
        string Comments { get; set; }
        IPropertySet Metadata { get; set; }
        string ReportType { get; }
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public class IndexClass
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface INetworkAttribute
    {
        esriNetworkAttributeUsageType UsageType { get; }
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs, GEClient/AGOServiceAreaSolver.cs.</summary>
    public interface INetworkBarriersManager
    {
    }
    /// <summary>Used by GEClient/AGOLocationAllocationSolver.cs, NWDataset.cs, NWDataset2.cs, Utilities.cs.</summary>
    public interface INetworkDataset
    {
        int AttributeCount { get; }
        INetworkAttribute get_Attribute(int index);
    }
    /// <summary>Used by AGOUtilities.cs, GeomUtilities.cs, Utilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IPolygon : IGeometry
    {
        void Densify(object value, int index);
        IEnvelope Envelope { get; }
        void Project(object value);
        ISpatialReference SpatialReference { get; set; }
    }
    /// <summary>Used by BaseGPFunction.3.cs, CursorsWrappers.cs, DBUtilities.cs, DatasetUtilities.cs, ExtensionMethods.cs, FeatureLayerWrap.cs, FindSimilarUtilities.cs, GEClient/AGOServiceAreaSolver.cs, GPFunctionUtilities.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public interface IQueryFilter
    {
        void AddField(string name);
        dynamic SubFields { get; set; }
        string WhereClause { get; set; }
    }
    /// <summary>Used by FeatureClassLoadMode.cs, GPFunctionUtilities.cs.</summary>
    public interface ISchemaLock
    {
        void ChangeSchemaLock(esriSchemaLock esriSchemaLock);
    }
    /// <summary>Used by BAServiceAreaSolversFactory.cs, GEClient/AGOServiceAreaSolver.cs, Utilities.cs.</summary>
    public interface IServiceAreaSolver
    {
    }
    /// <summary>Used by GEClient/AGOServiceAreaSolver.cs.</summary>
    public interface IServiceAreaSolver2
    {
    }
    /// <summary>Used by BAServiceAreaSolversFactory.cs, GEClient/AGOServiceAreaSolver.cs.</summary>
    public interface IServiceAreaSolverInfo
    {
        string Name { get; }
        string SolverID { get; }
    }
    /// <summary>Used by GEClient/AGOServiceAreaSolver.cs, Utilities.cs.</summary>
    public interface ISupportsTimeOfDay
    {
    }
    /// <summary>Used by BaseGPFunction.3.cs, DBUtilities.cs, FeatureClassLoadMode.cs, FeatureLayerWrap.cs, GEClient/AGOLocationAllocationSolver.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, HuffModelParametersMetadata.cs, RendererUtilities.cs, ReportTemplateMetadata.cs.</summary>
    public interface ITable
    {
        void AddIndex(IIndex index);
        IRowBuffer CreateRowBuffer();
        IFields Fields { get; }
        int FindField(object value);
        IIndexes Indexes { get; }
        ICursor Insert(bool flag);
        int RowCount(object value);
        ICursor Search(object value, bool flag);
    }
    /// <summary>Used by FeatureLayerWrap.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public interface ITableFields
    {
        int FieldCount { get; }
        dynamic FieldInfo { get; }
        int FindField(string name);
        IField get_Field(int index);
        dynamic get_FieldInfo(int index);
    }
    /// <summary>Used by RendererUtilities.cs.</summary>
    public interface ITableHistogram
    {
        string Field { get; set; }
        ITable Table { get; set; }
    }
    /// <summary>Used by GEClient/AGOServiceAreaSolver.cs.</summary>
    public interface ITravelModesManager
    {
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs, DataAccess/FolderItem.cs, DatasetUtilities.cs, DemoCalcIndexManager.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, HuffModelParametersMetadata.cs, InMemoryFeatureClass.cs, ReportMetadata.cs, ReportTemplateMetadata.cs, Utilities.cs.</summary>
    public interface IWorkspace
    {
        IEnumDatasetName get_DatasetNames(esriDatasetType esriDatasetType);
        IEnumDataset get_Datasets(esriDatasetType esriDatasetType);
        bool IsDirectory();
        string Name { get; }
        string PathName { get; }
        esriWorkspaceType Type { get; }
        IWorkspaceFactory WorkspaceFactory { get; }
    }
    /// <summary>Used by NWDataset.cs, NWDataset2.cs.</summary>
    public interface IWorkspaceExtensionManager
    {
        object FindExtension(UID uID);
    }
    /// <summary>Used by DBUtilities.cs, DatasetUtilities.cs, DemoCalcIndexManager.cs, GPFunctionUtilities.cs, NWDataset.cs, NWDataset2.cs, ReportMetadata.cs, Utilities.cs.</summary>
    public interface IWorkspaceFactory
    {
        IWorkspaceName Create(string name, string name2, PropertySetClass propertySetClass, int index);
        dynamic GetClassID();
        object Open(IPropertySet propertySet, int index);
        IWorkspace OpenFromFile(object value, int index);
    }
    /// <summary>Used by BaseGPFunction.cs, DBUtilities.cs, GPFunctionUtilities.cs, InMemoryFeatureClass.cs.</summary>
    public interface IWorkspaceName
    {
        string PathName { get; set; }
    }
    /// <summary>Used by LocatorManager.cs, LocatorUtilities.cs.</summary>
    public class LocatorManagerClass
    {
    }
    /// <summary>Used by DatasetUtilities.cs, FindSimilarUtilities.cs, RendererUtilities.cs.</summary>
    public class QueryFilter
    {
        public object SubFields { get; set; }
    }
    /// <summary>Used by DBUtilities.cs, GEClient/AGOLocationAllocationSolver.cs, GEClient/AGOServiceAreaSolver.cs, GPFunctionUtilities.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public class QueryFilterClass
    {
    }
    /// <summary>Used by dalraRa/BAOClient/Boundaries.cs.</summary>
    public class ReportFormats
    {
    }
    /// <summary>Used by DataAccess/FolderItem.cs, Utilities.cs.</summary>
    public class Repository2
    {
        public static string DefaultProjectName { get; set; }
        public static void OnActiveProjectChanged() { throw new NotImplementedException(); }
        public static dynamic Workspaces { get; set; }
    }
    /// <summary>Used by InMemoryFeatureClass.cs.</summary>
    public class WorkspaceFactories
    {
        public static dynamic InMemory { get; set; }
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public class WorkspaceNameClass
    {
    }
}
