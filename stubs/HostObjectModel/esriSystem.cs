// Stand-in for the GIS host's ESRI.ArcGIS.esriSystem namespace, which can't be had here: declarations of what the library uses.
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;

namespace ESRI.ArcGIS.esriSystem
{

    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.cs, FieldList.cs, GEClient/GEDataCollection.cs, GPFunctionUtilities.cs.</summary>
    public class ArrayClass
    {
    }
    /// <summary>Used by BAServiceAreaSolversFactory.cs.</summary>
    public class CategoryFactoryClass
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public class DEFeatureClassClass
    {
    }
    /// <summary>Used by BaseGPFunction.3.cs, GPFunctionUtilities.cs.</summary>
    public class DEFeatureClassTypeClass
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public class DEFolderClass
    {
    }
    /// <summary>Used by BaseGPFunction.3.cs.</summary>
    public class DEFolderType
    {
    }
    /// <summary>Used by LocatorUtilities.cs, UnitConverterUtil.cs, Utilities.cs.</summary>
    public enum esriCaseAppearance
    {
        esriCaseAppearanceUnchanged,
        esriCaseAppearanceLower,
    }
    /// <summary>Used by Utilities.cs.</summary>
    public enum esriGPExtentEnum
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, GPFunctionUtilities.cs.</summary>
    public enum esriGPParameterDirection
    {
        esriGPParameterDirectionInput,
        esriGPParameterDirectionOutput,
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs.</summary>
    public enum esriGPParameterType
    {
        esriGPParameterTypeOptional,
        esriGPParameterTypeRequired,
        esriGPParameterTypeDerived,
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs, BAOnlineTools/DesireLines/OD_Matrix_Online_Results.cs.</summary>
    public enum esriJobStatus
    {
        esriJobSucceeded,
        esriJobFailed,
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs, BAPropertiesUtilities.cs, Centers.cs, DemoCalcSettings.cs, GEClient/AGOLocationAllocationSolver.cs, GEClient/Entities.cs, GeoenrichmentDemoCalc.cs, ImageCreator.cs, LocatorUtilities.cs, UnitConverterUtil.cs, Utilities.cs, WizardUtilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public enum esriUnits
    {
        esriMeters,
        esriDecimalDegrees,
        esriMiles,
        esriKilometers,
        esriFeet,
        esriYards,
        esriNauticalMiles,
        esriMillimeters,
        esriCentimeters,
        esriDecimeters,
        esriUnknownUnits,
        esriUnitsLast,
    }
    /// <summary>Used by BaseGPFunction.2.cs, GPFunctionUtilities.cs.</summary>
    public class GPBooleanClass
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public class GPBooleanTypeClass
    {
    }
    /// <summary>Used by BaseGPFunction.3.cs.</summary>
    public class GPCodedValueDomain
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public class GPCodedValueDomainClass
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public class GPDoubleTypeClass
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public class GPLayerTypeClass
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public class GPLongTypeClass
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public class GPNumericDomainClass
    {
    }
    /// <summary>Used by BaseGPFunction.3.cs.</summary>
    public class GPParameter
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public class GPParameterClass
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public class GPParamsComparer
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public class GPStringClass
    {
    }
    /// <summary>Used by BaseGPFunction.3.cs.</summary>
    public class GPStringType
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs, GPFunctionUtilities.cs.</summary>
    public class GPStringTypeClass
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs, DBUtilities.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public class GPUtilitiesClass
    {
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public class GPValueTableClass
    {
    }
    /// <summary>Used by GeocodingUtilities.cs, LocatorUtilities.cs.</summary>
    public interface IAddressGeocoding
    {
        IFields MatchFields { get; }
        void MatchTable(ITable table, string name, string name2, IFeatureClass featureClass, string name3, IPropertySet propertySet, ITrackCancel trackCancel);
        void Validate();
    }
    /// <summary>Used by GeocodingAddress.cs, GeocodingUtilities.cs.</summary>
    public interface IAddressInputs
    {
        IFields AddressFields { get; }
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, ExtensionMethods.cs, FieldList.cs, GEClient/GEDataCollection.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public interface IArray
    {
        void Add(object value);
        long Count { get; }
        object get_Element(int index);
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public interface IArray2
    {
        void Replace(int index, IGPValue gPValue);
    }
    /// <summary>Used by BAServiceAreaSolversFactory.cs.</summary>
    public interface ICategoryFactory
    {
        UID CategoryID { get; set; }
        object CreateNext();
    }
    /// <summary>Used by DBUtilities.cs, ExtensionMethods.cs, FeatureLayerWrap.cs, FeatureWrap.cs, GeocodingUtilities.cs, GeomUtilities.cs, ImageCreator.cs, InMemoryFeatureClass.cs, Utilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IClone
    {
        object Clone();
    }
    /// <summary>Used by GEClient/GEDataCollection.cs.</summary>
    public interface IDataCollection
    {
    }
    /// <summary>Used by BADataCollectionCalcResults.cs, GEClient/GEDataCollection.cs.</summary>
    public interface IDataCollectionCalcResults
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, DBUtilities.cs, GPFunctionUtilities.cs.</summary>
    public interface IDataElement
    {
        string CatalogPath { get; set; }
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public interface IDataLayer
    {
        void Connect(object value);
        string RelativeBase { get; set; }
    }
    /// <summary>Used by BaseGPFunction.cs.</summary>
    public interface IDataLayer2
    {
        void Disconnect();
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, DBUtilities.cs, GPFunctionUtilities.cs.</summary>
    public interface IDEFeatureClass
    {
        esriGeometryType ShapeType { get; }
    }
    /// <summary>Used by DemoCalcSettings.cs.</summary>
    public interface IDemoCalcSettingsInitializer
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IExtension
    {
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs, Utilities.cs.</summary>
    public interface IExternalODMatrixSolver
    {
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs.</summary>
    public interface IExternalODMatrixSolver2
    {
    }
    /// <summary>Used by FeatureLayerWrap.cs, Utilities.cs.</summary>
    public interface IGeoDataset
    {
        ISpatialReference SpatialReference { get; }
    }
    /// <summary>Used by BAComponentProcess.cs, GPFunctionUtilities.cs.</summary>
    public interface IGeoProcessorResult
    {
        IGPMessages GetResultMessages();
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public interface IGPBoolean
    {
        bool Value { get; set; }
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, GPFunctionUtilities.cs.</summary>
    public interface IGPCodedValueDomain
    {
        void AddCode(IGPValue gPValue, string name);
        void AddStringCode(object value, object value2);
        object FindValue(string name);
        IGPValue get_Value(int index);
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, GPFunctionUtilities.cs.</summary>
    public interface IGPDataType
    {
        IGPValue CreateValue(string name);
        IGPMessage ValidateValue(IGPValue gPValue, object value);
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs.</summary>
    public interface IGPDomain
    {
        IGPMessage MemberOf(IGPValue gPValue);
    }
    /// <summary>Used by BaseGPFunction.3.cs.</summary>
    public interface IGPDouble
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IGPEnvelope
    {
        dynamic Extent { get; }
    }
    /// <summary>Used by GPFunctionUtilities.cs, Utilities.cs.</summary>
    public interface IGPEnvironment
    {
        IGPValue Value { get; }
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, DatasetUtilities.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public interface IGPEnvironmentManager
    {
        IGPEnvironment FindEnvironment(string name);
        object GetEnvironments();
        dynamic GetLocalEnvironments();
        IGPEnvironmentManager Parent { get; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IGPExtent
    {
        IEnvelope GetExtent(out esriGPExtentEnum esriGPExtentEnum);
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IGPLayer
    {
    }
    /// <summary>Used by BaseGPFunction.3.cs.</summary>
    public interface IGPLong
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public interface IGPNumericDomain
    {
        bool AllowEmpty { get; set; }
        double LowLimit { get; set; }
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public interface IGPParameter
    {
        object DataType { get; }
        esriGPParameterDirection Direction { get; }
        string DisplayName { get; }
        IGPDomain Domain { get; }
        bool HasBeenValidated { get; }
        string Name { get; }
        IEnumBSTR ParameterDependencies { get; }
        esriGPParameterType ParameterType { get; }
        IGPValue Value { get; }
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public interface IGPParameterEdit
    {
        void AddDependency(string name);
        string Category { get; set; }
        dynamic DataType { get; set; }
        esriGPParameterDirection Direction { get; set; }
        string DisplayName { get; set; }
        int DisplayOrder { get; set; }
        IGPDomain Domain { get; set; }
        bool Enabled { get; set; }
        bool HasBeenValidated { get; set; }
        string Name { get; set; }
        esriGPParameterType ParameterType { get; set; }
        IGPValue Value { get; set; }
    }
    /// <summary>Used by GeomUtilities.cs, Utilities.cs.</summary>
    public interface IGPPolygon
    {
        int Count { get; }
        void GetCoords(int index, out double value, out double value2);
    }
    /// <summary>Used by BaseGPFunction.3.cs.</summary>
    public interface IGPString
    {
    }
    /// <summary>Used by BaseGPFunction.2.cs.</summary>
    public interface IGPTableView
    {
        IDETable DETable { get; }
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, DBUtilities.cs, GPFunctionUtilities.cs.</summary>
    public interface IGPUtilities
    {
        IGPValue CreateParameterValue(string name, DEFeatureClassTypeClass dEFeatureClassTypeClass, esriGPParameterDirection esriGPParameterDirection);
        IName CreateTableName(string name);
        IDETable DecodeDETable(IGPValue gPValue);
        void DecodeFeatureLayer(object value, out IFeatureClass featureClass, out IQueryFilter queryFilter);
        object DecodeLayer(IGPFeatureLayer gPFeatureLayer);
        IName GetNameObjectFromLocation(object value);
        IGPMessages InternalValidate(IArray array, IArray array2, bool flag, object value, IGPEnvironmentManager gPEnvironmentManager);
        void InternalValidateValue(IGPParameter gPParameter, object value, bool flag, bool flag2, object value2, IGPMessage gPMessage);
        bool IsDerived(object value);
        object MakeDataElementFromNameObject(IName name);
        IGPLayer MakeGPLayerFromLayer(IFeatureLayer featureLayer);
        IDataset OpenDatasetFromLocation(string name);
        IFeatureClass OpenFeatureClassFromString(object value);
        IFeatureLayer OpenFeatureLayerFromString(object value);
        ITable OpenTableFromString(object value);
        void PackGPValue(IGPValue gPValue, object value);
        void RefreshCatalog(IDataElement dataElement);
        IGPValue UnpackGPValue(object value);
    }
    /// <summary>Used by BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, DBUtilities.cs, GPFunctionUtilities.cs, Utilities.cs.</summary>
    public interface IGPValue
    {
        string GetAsText();
        bool IsEmpty();
        void SetAsText(object value);
    }
    /// <summary>Used by GPFunctionUtilities.cs.</summary>
    public interface IGPValueTable
    {
        void AddDataType(object value);
        void AddRecord(IArray array);
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IGPVariable
    {
        IGPValue Value { get; set; }
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs.</summary>
    public interface IMessage
    {
    }
    /// <summary>Used by BaseGPFunction.3.cs, BaseGPFunction.cs, DBUtilities.cs, DemoCalcIndexManager.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, InMemoryFeatureClass.cs, LocatorManager.cs.</summary>
    public interface IName
    {
        object Open();
        string ToUpper();
    }
    /// <summary>Used by GEClient/GEDataCollection.cs.</summary>
    public interface IPersist
    {
    }
    /// <summary>Used by BAPersistentProperties.cs.</summary>
    public interface IPersistVariant
    {
    }
    /// <summary>Used by ProgressorUtilities.cs.</summary>
    public interface IProgressDialog
    {
        void HideDialog();
        void ShowDialog();
    }
    /// <summary>Used by DBUtilities.cs, DemoCalcIndexManager.cs, GEClient/AGOLocationAllocationSolver.cs, ProgressorUtilities.cs.</summary>
    public interface IProgressor
    {
        string Message { get; set; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IProjectExplorer
    {
        void SwitchToActiveProject();
    }
    /// <summary>Used by AttachedLayerProperties.cs, BACommon.cs, BAPersistentProperties.cs, DemoCalcSettings.cs, ExtensionMethods.cs, GEClient/AGOLocationAllocationSolver.cs, GPFunctionUtilities.cs, GeocodingAddress.cs, GeocodingUtilities.cs, InMemoryFeatureClass.cs, MetadataValues.cs, PropertySetUtils.cs, ReportTemplateMetadata.cs, TimeOfDayOptions.cs, Utilities.cs, WizardUtilities.cs.</summary>
    public interface IPropertySet
    {
        void GetAllProperties(out object value, out object value2);
        object GetProperty(string name);
        void RemoveProperty(string name);
        void SetProperty(string name, object value);
    }
    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public interface IRowBuffer
    {
        void set_Value(int index, string name);
    }
    /// <summary>Used by FeatureLayerWrap.cs, StatisticsResults.cs.</summary>
    public interface IStatisticsResults
    {
    }
    /// <summary>Used by IOUtilities.cs, InMemoryFeatureClass.cs, ProgressorUtilities.cs, dalraRa/BACommon/Utilities/ProgressHelper/ProgressHandler.cs.</summary>
    public interface IStepProgressor
    {
        void Hide();
        int MaxRange { get; set; }
        int MinRange { get; set; }
        int Position { get; set; }
        void Show();
        void Step();
        int StepValue { get; set; }
    }
    /// <summary>Used by ReportMetadata.cs.</summary>
    public interface IStream
    {
    }
    /// <summary>Used by ExtensionMethods.cs, ReportTemplateMetadata.cs, Utilities.cs.</summary>
    public interface IStringArray
    {
        void Add(string name);
        int Count { get; }
        string get_Element(int index);
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface ITopologicalOperator
    {
        object Buffer(double value);
        void Simplify();
    }
    /// <summary>Used by GeomUtilities.cs.</summary>
    public interface ITopologicalOperator2
    {
        bool IsKnownSimple { get; set; }
        void Simplify();
    }
    /// <summary>Used by BADataCollectionCalcResults.cs, BaseGPFunction.cs, Centers.cs, DBUtilities.cs, DemoCalcIndexManager.cs, GEClient/AGOLocationAllocationSolver.cs, GEClient/GEDataCollection.cs, GeocodingUtilities.cs, InMemoryFeatureClass.cs, ProgressorUtilities.cs, dalraRa/BACommon/Utilities/ProgressHelper/ProgressHandler.cs.</summary>
    public interface ITrackCancel
    {
        bool Continue();
        IProgressor Progressor { get; }
    }
    /// <summary>Used by RendererUtilities.cs, Utilities.cs.</summary>
    public interface IUID
    {
        string Value { get; set; }
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs.</summary>
    public interface IUniqueValueRenderer
    {
        void AddValue(string name, string name2, ISymbol symbol);
        string ColorScheme { get; set; }
        string DefaultLabel { get; set; }
        ISymbol DefaultSymbol { get; set; }
        int FieldCount { get; set; }
        string get_Label(string name);
        object get_Symbol(string name);
        string get_Value(object value);
        void set_Field(int index, object value);
        void set_FieldType(int index, bool flag);
        void set_Label(string name, object value);
        void set_Symbol(string name, ISymbol symbol);
        bool UseDefaultSymbol { get; set; }
        int ValueCount { get; }
    }
    /// <summary>Used by LocatorUtilities.cs, UnitConverterUtil.cs, Utilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public interface IUnitConverter
    {
        double ConvertUnits(double value, esriUnits esriUnits, esriUnits esriUnits2);
        string EsriUnitsAsString(esriUnits esriUnits, esriCaseAppearance esriCaseAppearance, bool flag);
    }
    /// <summary>Used by BAComponentProcess.cs.</summary>
    public interface IVariantArray
    {
        void Add(object value);
    }
    /// <summary>Used by BAPersistentProperties.cs.</summary>
    public interface IVariantStream
    {
        object Read();
        void Write(IPropertySet propertySet);
    }
    /// <summary>Used by LocatorUtilities.cs.</summary>
    public class MessageBoxManager
    {
        public static string Cancel { get; set; }
        public static string No { get; set; }
        public static string OK { get; set; }
        public static void Register() { throw new NotImplementedException(); }
        public static void Unregister() { throw new NotImplementedException(); }
        public static string Yes { get; set; }
    }
    /// <summary>Used by GeomUtilities.cs.</summary>
    public class MultipointClass
    {
        public object SpatialReference { get; set; }
    }
    /// <summary>Used by AttachedLayerProperties.cs, BACommon.cs, BAPersistentProperties.cs, DBUtilities.cs, DemoCalcSettings.cs, GPFunctionUtilities.cs, GeocodingAddress.cs, GeocodingUtilities.cs.</summary>
    public class PropertySetClass
    {
    }
    /// <summary>Used by BACommon.cs.</summary>
    public class SourceTypes
    {
    }
    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public class StrArrayClass
    {
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public class StreetMapWorkspaceFactory
    {
    }
    /// <summary>Used by BAPersistentProperties.cs, BAServiceAreaSolversFactory.cs, BaseGPFunction.3.cs, DBUtilities.cs, DatasetUtilities.cs, NWDataset.cs, NWDataset2.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public class UID
    {
        public bool Compare(UID uID) { throw new NotImplementedException(); }
        public string Value { get; set; }
    }
    /// <summary>Used by BAPersistentProperties.cs, BAServiceAreaSolversFactory.cs, BaseGPFunction.3.cs, DBUtilities.cs, DatasetUtilities.cs, NWDataset.cs, NWDataset2.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public class UIDClass
    {
        public string Value { get; set; }
    }
    /// <summary>Used by GPFunctionUtilities.cs, RendererUtilities.cs.</summary>
    public class UniqueValueRendererClass
    {
    }
    /// <summary>Used by LocatorUtilities.cs, UnitConverterUtil.cs, Utilities.cs, dalraRa/BAOClient/BoundariesBuilder.cs.</summary>
    public class UnitConverterClass
    {
    }
    /// <summary>Used by BAComponentProcess.cs.</summary>
    public class VarArrayClass
    {
    }
}
