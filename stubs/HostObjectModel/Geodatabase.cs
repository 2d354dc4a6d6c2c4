// Stand-in for the GIS host's ESRI.ArcGIS.Geodatabase namespace, which can't be had here: the
// interfaces and enums the library uses. The working classes are in Geodatabase.Classes.cs, the
// in-memory geodatabase in Geodatabase.InMemory.cs, feature layers in Geodatabase.Layers.cs.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>Reporting data type; the library maps field types to it (EsriTypeConvert.cs).</summary>
    public enum DataType
    {
        DATETIME,
        DOUBLE,
        INT,
        TEXT,
    }


    /// <summary>
    /// The host's enum has many more dataset types and its own values for these four (a feature
    /// class is 5 and a table 10 there), so the stub's ordinals 0 to 3 must not be mixed with host
    /// values.
    /// </summary>
    public enum esriDatasetType
    {
        esriDTAny,
        esriDTFeatureClass,
        esriDTNetworkDataset,
        esriDTTable,
    }

    /// <summary>Drive-time units: numbered after the distance units of esriUnits, as callers pass both through one int.</summary>
    public enum esriDriveTimeUnits
    {
        esriDriveTimeUnitsSeconds = 14,
        esriDriveTimeUnitsMinutes = 15,
        esriDriveTimeUnitsHours = 16,
    }

    public enum esriFieldType
    {
        esriFieldTypeSmallInteger,
        esriFieldTypeInteger,
        esriFieldTypeSingle,
        esriFieldTypeDouble,
        esriFieldTypeString,
        esriFieldTypeDate,
        esriFieldTypeOID,
        esriFieldTypeGeometry,
        esriFieldTypeBlob,
        esriFieldTypeRaster,
        esriFieldTypeGUID,
        esriFieldTypeGlobalID,
        esriFieldTypeXML,
    }

    /// <summary>Kinds of problems a field checker reports for a field name.</summary>
    public enum esriFieldNameErrorType
    {
        esriNoFieldError,
        esriSQLReservedWord,
        esriDuplicatedFieldName,
        esriInvalidCharacter,
        esriInvalidFieldNameLength,
    }

    /// <summary>Ordered from least to most severe.</summary>
    public enum esriGPMessageSeverity
    {
        esriGPMessageSeverityInformative,
        esriGPMessageSeverityWarning,
        esriGPMessageSeverityError,
    }

    /// <summary>
    /// The members are numbered 0 to 4 in listed order here. The host's enum has more types
    /// (definition, start, stop and process among them) with other values, so ints cast between the
    /// two would not line up.
    /// </summary>
    public enum esriGPMessageType
    {
        esriGPMessageTypeEmpty,
        esriGPMessageTypeInformative,
        esriGPMessageTypeWarning,
        esriGPMessageTypeError,
        esriGPMessageTypeAbort,
    }

    /// <summary>
    /// Numbered from 0 in listed order, with unknown last. In the host's enum unknown is 0, the
    /// time units are numbered apart from the distance units and days also appear, so the two sets
    /// of ints differ.
    /// </summary>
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

    /// <summary>
    /// Only two members here, numbered 0 and 1. The host's enum also has descriptor and restriction
    /// types and numbers hierarchy 3, so only cost (0) agrees.
    /// </summary>
    public enum esriNetworkAttributeUsageType
    {
        esriNAUTCost,
        esriNAUTHierarchy,
    }

    /// <summary>
    /// It has no members here, whereas the host's enum lists the kinds of network dataset
    /// (geodatabase, shapefile and others), so no kind can be named or compared through this stub.
    /// </summary>
    public enum esriNetworkDatasetType
    {
    }

    public enum esriSchemaLock
    {
        esriExclusiveSchemaLock,
        esriSharedSchemaLock,
    }

    public enum esriWorkspaceType
    {
        esriFileSystemWorkspace,
        esriLocalDatabaseWorkspace,
        esriRemoteDatabaseWorkspace,
    }

    public interface IBasicHistogram
    {
        void GetHistogram(out object values, out object frequencies);
    }

    /// <summary>
    /// The host's cursor also updates and deletes rows and flushes buffered inserts; this stub's
    /// cursor can only read rows and insert them.
    /// </summary>
    public interface ICursor
    {
        IRow NextRow();
        object InsertRow(IRowBuffer buffer);
    }

    public interface IDataset
    {
        string BrowseName { get; }
        bool CanDelete();
        void Delete();
        IName FullName { get; }
        string Name { get; }
        IPropertySet PropertySet { get; }
        IWorkspace Workspace { get; }
    }

    public interface IDatasetComponent
    {
        IDataElement DataElement { get; }
    }

    public interface IDatasetContainer2
    {
        IDataset get_DatasetByName(esriDatasetType type, string name);
    }

    public interface IDatasetEdit
    {
        bool IsBeingEdited();
    }

    public interface IDatasetName
    {
        string Name { get; set; }
        IWorkspaceName WorkspaceName { get; set; }
    }

    /// <summary>Data element of a table, as geoprocessing values describe one.</summary>
    public interface IDETable
    {
        IFields Fields { get; }
    }

    /// <summary>Road speeds, restrictions and time of day of a drive-time solver.</summary>
    public interface IDriveTimeRoadsSettings
    {
        void CopyTo(IDriveTimeRoadsSettings other);
        bool DirectionTowardsFacility { get; set; }
        void EnableRestriction(string restrictionName, bool enable);
        void SetRoadSpeeds(object categories, object speeds);
        DateTime TimeOfDay { get; set; }
        bool UseTimeOfDay { get; set; }
    }

    public interface IEnumBSTR
    {
        string Next();
        void Reset();
    }

    public interface IEnumDataset
    {
        IDataset Next();
        void Reset();
    }

    public interface IEnumDatasetName
    {
        IDatasetName Next();
        void Reset();
    }

    public interface IEnumFieldError
    {
        IFieldError Next();
        void Reset();
    }

    public interface IEnumGPValue
    {
        IGPValue Next();
        void Reset();
    }

    public interface IEnumIDs
    {
        int Next();
        void Reset();
    }

    public interface IEnumIndex
    {
        IIndex Next();
        void Reset();
    }

    /// <summary>
    /// It is empty here, unlike the host's enumerator, which has Next and Reset, so locator names
    /// cannot be walked through this stub.
    /// </summary>
    public interface IEnumLocatorName
    {
    }

    public interface IEnumMdElement
    {
        IMdElement Next();
    }

    public interface IFeature : IRow
    {
        IFeatureClass Class { get; }
        IFields Fields { get; }
        new object get_Value(int index);
        void set_Value(int index, object value);
        /// <summary>The values by field index, read as <c>feature.Value[i]</c>.</summary>
        IReadOnlyList<object> Value { get; }
        IGeometry Shape { get; set; }
        IGeometry ShapeCopy { get; }
        ITable Table { get; }
        void Store();
        void Delete();
    }

    public interface IFeatureBuffer
    {
        void set_Value(int index, object value);
        IGeometry Shape { get; set; }
    }

    public interface IFeatureClass
    {
        void AddIndex(IIndex index);
        string AliasName { get; }
        IFeatureBuffer CreateFeatureBuffer();
        IFeature CreateFeature();
        int FeatureCount(IQueryFilter filter);
        IFeatureDataset FeatureDataset { get; }
        IFields Fields { get; }
        int FindField(string name);
        IFeature GetFeature(int oid);
        IFeatureCursor GetFeatures(int[] oids, bool recycling);
        bool HasOID { get; }
        IIndexes Indexes { get; }
        IFeatureCursor Insert(bool useBuffering);
        string OIDFieldName { get; }
        IFeatureCursor Search(IQueryFilter filter, bool recycling);
        ISelectionSet Select(IQueryFilter filter, esriSelectionType selectionType, esriSelectionOption selectionOption, IWorkspace selectionContainer);
        string ShapeFieldName { get; }
        esriGeometryType ShapeType { get; }
        IFeatureCursor Update(IQueryFilter filter, bool recycling);
    }

    public interface IFeatureClassLoad
    {
        bool LoadOnlyMode { get; set; }
    }

    /// <summary>
    /// It is empty here; the host's interface also reports the feature type, shape type, shape
    /// field name and feature dataset name of a named class.
    /// </summary>
    public interface IFeatureClassName
    {
    }

    /// <summary>
    /// The host's feature cursor also deletes features and flushes buffered inserts; this stub's
    /// cursor has only find, read, insert and update.
    /// </summary>
    public interface IFeatureCursor
    {
        int FindField(string name);
        IFeature NextFeature();
        object InsertFeature(IFeatureBuffer buffer);
        void UpdateFeature(IFeature feature);
    }

    public interface IFeatureDatasetExtension
    {
    }

    public interface IFeatureDatasetExtensionContainer
    {
        IFeatureDatasetExtension FindExtension(esriDatasetType type);
    }

    public interface IFeatureWorkspace
    {
        IFeatureClass CreateFeatureClass(string name, IFields fields, UID clsid, UID extClsid, esriFeatureType featureType, string shapeFieldName, string configKeyword);
        ITable CreateTable(string name, IFields fields, UID clsid, UID extClsid, string configKeyword);
        IFeatureClass OpenFeatureClass(string name);
        ITable OpenTable(string name);
    }

    public interface IFeatureWorkspaceManage
    {
        void DeleteByName(IDatasetName name);
    }

    public interface IField
    {
        string AliasName { get; }
        bool Editable { get; }
        IGeometryDef GeometryDef { get; }
        int Length { get; }
        string Name { get; }
        int Scale { get; }
        esriFieldType Type { get; }
    }

    public interface IFieldChecker
    {
        void Validate(IFields fields, out IEnumFieldError errors, out IFields fixedFields);
        void ValidateTableName(string tableName, out string fixedName);
        IWorkspace ValidateWorkspace { get; set; }
    }

    /// <summary>
    /// The settable side of a field. <c>X_2</c> sets X; the plain names set X as well, as the
    /// callers use both.
    /// </summary>
    public interface IFieldEdit : IField
    {
        new string AliasName { get; set; }
        string AliasName_2 { get; set; }
        bool DomainFixed_2 { get; set; }
        new bool Editable { get; set; }
        bool Editable_2 { get; set; }
        new IGeometryDef GeometryDef { get; set; }
        IGeometryDef GeometryDef_2 { get; set; }
        bool IsNullable_2 { get; set; }
        new int Length { get; set; }
        int Length_2 { get; set; }
        new string Name { get; set; }
        string Name_2 { get; set; }
        int Precision { get; set; }
        int Precision_2 { get; set; }
        bool Required_2 { get; set; }
        new int Scale { get; set; }
        int Scale_2 { get; set; }
        new esriFieldType Type { get; set; }
        esriFieldType Type_2 { get; set; }
    }

    public interface IFieldError
    {
        esriFieldNameErrorType FieldError { get; }
        int FieldIndex { get; }
    }

    /// <summary>Display settings of a field in a layer.</summary>
    public interface IFieldInfo
    {
        string Alias { get; }
    }

    public interface IFieldList
    {
    }

    public interface IFields
    {
        /// <summary>The fields by index, read as <c>fields.Field[i]</c>.</summary>
        IReadOnlyList<IField> Field { get; }
        int FieldCount { get; }
        int FindField(string name);
        IField get_Field(int index);
    }

    public interface IFieldsEdit : IFields
    {
        void AddField(IField field);
    }

    public interface IGPMessage
    {
        string Description { get; }
        bool IsAbort();
        bool IsError();
        bool IsWarning();
        esriGPMessageType Type { get; }
    }

    /// <summary>Adds or sets geoprocessing messages by their numeric ID.</summary>
    public interface IGPMessageManager
    {
        void AddMessage(esriGPMessageType type, int messageId, IGPMessages messages);
        void AddMessage1Args(esriGPMessageType type, int messageId, string argument, IGPMessages messages);
        void AddMessageText(esriGPMessageType type, int messageId, string text, IGPMessages messages);
        string GetMessage(int messageId);
        void SetMessage1Args(esriGPMessageType type, int messageId, string argument, int index, IGPMessages messages);
        void SetMessageText(esriGPMessageType type, int messageId, string text, int index, IGPMessages messages);
    }

    public interface IGPMessages
    {
        /// <summary>How a message manager (IGPMessageManager) adds the messages it makes.</summary>
        void Add(IGPMessage message);
        void AddMessage(string text);
        int Count { get; }
        IGPMessage GetMessage(int index);
        void InitializeMessages(int count);
        esriGPMessageSeverity MaxSeverity { get; }
        void Replace(int index, IGPMessage message);
    }

    public interface IGPMultiValue
    {
        void AddValue(IGPValue value);
        IEnumGPValue Values { get; }
    }

    public interface IGPMultiValueType : IGPDataType
    {
        IGPDataType MemberDataType { get; set; }
    }

    public interface IIndex
    {
        IFields Fields { get; }
    }

    public interface IIndexEdit
    {
        IFields Fields { get; set; }
        bool IsAscending { get; set; }
        bool IsUnique { get; set; }
        string Name { get; set; }
    }

    public interface IIndexes
    {
        IEnumIndex FindIndexesByFieldName(string fieldName);
    }

    /// <summary>An address locator. Geocoding itself is the host's engine.</summary>
    public interface ILocator
    {
        string Name { get; }
        ILocatorUI UserInterface { get; }
    }

    /// <summary>The host's dialogs for a locator.</summary>
    public interface ILocatorUI
    {
        void LocatorProperties(int hWnd, ILocator locator, string title);
    }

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

    public interface ILocatorDataset
    {
        ILocatorName FullName { get; }
    }

    public interface ILocatorManager
    {
        ILocatorWorkspace GetLocatorWorkspaceFromPath(string path);
    }

    public interface ILocatorName
    {
        ILocatorWorkspaceName LocatorWorkspaceName { get; }
        string Name { get; }
    }

    public interface ILocatorWorkspace
    {
        ILocator GetLocator(string name);
    }

    public interface ILocatorWorkspaceName
    {
        string Path { get; }
    }

    public interface IMetadata
    {
        IPropertySet Metadata { get; set; }
    }

    public interface INetworkAttribute
    {
        esriNetworkAttributeUsageType UsageType { get; }
    }

    public interface INetworkBarriersManager
    {
    }

    public interface INetworkDataset
    {
        int AttributeCount { get; }
        INetworkAttribute get_Attribute(int index);
    }

    public interface IQueryFilter
    {
        void AddField(string name);
        /// <summary>Comma-separated field names; "*" for all.</summary>
        string SubFields { get; set; }
        string WhereClause { get; set; }
    }

    public interface ISchemaLock
    {
        void ChangeSchemaLock(esriSchemaLock schemaLock);
    }

    public interface IServiceAreaSolver
    {
    }

    public interface IServiceAreaSolver2
    {
    }

    public interface IServiceAreaSolverInfo
    {
        string Name { get; }
        string SolverID { get; }
    }

    public interface ISupportsTimeOfDay
    {
    }

    public interface ITable
    {
        void AddIndex(IIndex index);
        IRow CreateRow();
        IRowBuffer CreateRowBuffer();
        IFields Fields { get; }
        int FindField(string name);
        IIndexes Indexes { get; }
        ICursor Insert(bool useBuffering);
        int RowCount(IQueryFilter filter);
        ICursor Search(IQueryFilter filter, bool recycling);
    }

    /// <summary>The fields of a layer or table view, with their display settings.</summary>
    public interface ITableFields
    {
        int FieldCount { get; }
        /// <summary>The field display settings by index, read as <c>tableFields.FieldInfo[i]</c>.</summary>
        IReadOnlyList<IFieldInfo> FieldInfo { get; }
        int FindField(string name);
        IField get_Field(int index);
        IFieldInfo get_FieldInfo(int index);
    }

    public interface ITableHistogram
    {
        string Field { get; set; }
        ITable Table { get; set; }
    }

    public interface ITravelModesManager
    {
    }

    public interface IWorkspace
    {
        IEnumDatasetName get_DatasetNames(esriDatasetType type);
        IEnumDataset get_Datasets(esriDatasetType type);
        bool IsDirectory();
        string PathName { get; }
        esriWorkspaceType Type { get; }
        IWorkspaceFactory WorkspaceFactory { get; }
    }

    public interface IWorkspaceExtensionManager
    {
        object FindExtension(UID extensionClsid);
    }

    public interface IWorkspaceFactory
    {
        IWorkspaceName Create(string parentDirectory, string name, IPropertySet connectionProperties, int hWnd);
        UID GetClassID();
        IWorkspace Open(IPropertySet connectionProperties, int hWnd);
        IWorkspace OpenFromFile(string fileName, int hWnd);
    }

    public interface IWorkspaceName
    {
        string PathName { get; set; }
    }

    // In-house types the files reach through this namespace. They are not the host's: they belong
    // in src/ (Boundaries.cs's own namespace); kept here until moved.

    public class DatasetInfo
    {
    }

    public class ReportFormats
    {
    }
}
