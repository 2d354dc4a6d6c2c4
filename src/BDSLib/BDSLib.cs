using System;
using BABusinessObjectsLib;
using BACommonInterfacesLib;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using dalraRa.Shared;

namespace BDSLib
{

    /// <summary>Used by DatasetUtilities.cs.</summary>
    public class AccessWorkspaceFactory
    {
    }
    /// <summary>Used by BADSDataReader.cs, ScriptServiceDesktop.cs.</summary>
    public class BAScriptProcessorClass
    {
    }
    /// <summary>Used by ScriptServiceDesktop.cs.</summary>
    public class BAVBSFakeDataProviderClass
    {
    }
    /// <summary>Used by BADSDataReader.cs.</summary>
    public class BAVBSSimpleDataProviderClass
    {
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public class BDSDataSourceInfo
    {
        public string CLSID { get; set; }
        public string Dataset { get; set; }
        public string FeatureDataset { get; set; }
        public string FileToFind { get; set; }
        public string PathName { get; set; }
        public string PathType { get; set; }
        public string WSType { get; set; }
    }
    /// <summary>Used by DemoCalcSettings.cs.</summary>
    public class BDSHierarchy
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class BDSHierarchyFactoryClass
    {
    }
    /// <summary>Used by BADSDataReader.cs, DemoCalcIndexManager.cs, FeatureLayerWrap.cs, Utilities.cs.</summary>
    public class BDSInfoClass
    {
    }
    /// <summary>Used by DemoCalcIndexManager.cs, ReportTemplateMetadata.cs, Utilities.cs.</summary>
    public class BDSReaderProviderClass
    {
        public IBDSReader GetBDSReader(string name) { throw new NotImplementedException(); }
    }
    /// <summary>Used by Centers.cs, FeatureLayerWrap.cs.</summary>
    public class BDSSummarization
    {
        public string Name { get; set; }
    }
    /// <summary>Used by FeatureLayerWrap.cs, ReportTemplateMetadata.cs.</summary>
    public class BDSSummarizations
    {
        public int Count { get; set; }
        public object GetSum(int index) { throw new NotImplementedException(); }
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public class BDSWorkspaceFactory
    {
    }
    /// <summary>Used by BDSVariableSummarization.cs, FeatureLayerWrap.cs.</summary>
    public enum esriCalculationValueType
    {
        esriCalculationValueTypeCount,
        esriCalculationValueTypeCurrency,
        esriCalculationValueTypeOther,
        esriCalculationValueTypePercent,
        esriCalculationValueTypeText,
        esriCalculationValueTypeShape,
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public class FileGDBWorkspaceFactory
    {
    }
    /// <summary>Used by BADSDataReader.cs, ScriptServiceDesktop.cs.</summary>
    public interface IBADataProvider
    {
    }
    /// <summary>Used by ScriptServiceDesktop.cs.</summary>
    public interface IBAScriptErrorInfo
    {
        bool ErrorInScript { get; }
    }
    /// <summary>Used by BADSDataReader.cs, ScriptServiceDesktop.cs.</summary>
    public interface IBAScriptProcessor
    {
        void AddScript(string name, object value, object value2);
        void BeginAddScript();
        IBADataProvider DataProvider { get; set; }
        void EndAddScript();
        void ExecuteScript(string name);
    }
    /// <summary>Used by ScriptServiceDesktop.cs.</summary>
    public interface IBAScriptProcessor2
    {
        void ExecuteScript2(string name, int index);
        void ExecuteScriptEx(string name, bool flag);
    }
    /// <summary>Used by BADSDataReader.cs.</summary>
    public interface IBAVBSSimpleDataProvider
    {
        void SetValue(string name, object value);
    }
    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public interface IBDSBaseType3
    {
        string BaseField { get; }
        esriBaseTypeType BaseTypeType { get; }
        string get_BaseFieldByGeographyLevel(string name);
        string get_GLFieldByGeographyLevel(string name);
        string get_WeightFieldByGeographyLevel(string name);
        string GLField { get; }
        object Name { get; }
    }
    /// <summary>Used by DemoCalcSettings.cs.</summary>
    public interface IBDSCalculationMethodInfo
    {
        string CalculationType { get; }
        string LayerName { get; }
        string ThresholdArea { get; }
    }
    /// <summary>Used by BADSDataReader.cs, FeatureCursorWrap.cs, FeatureLayerWrap.cs, Utilities.cs.</summary>
    public interface IBDSDataReader
    {
        IFields AvailableFields { get; }
        int FindField(string name);
        object[] GetValues(object value);
        object[] GetValues2(int index, out IGeometry geometry);
        void SetFields(int[] ints);
    }
    /// <summary>Used by FeatureLayerWrap.cs.</summary>
    public interface IBDSDatasetHelper
    {
    }
    /// <summary>Used by DemoCalcIndexManager.cs, Utilities.cs.</summary>
    public interface IBDSDataSourceInfo
    {
        string IDFieldName { get; }
        string NameFieldName { get; }
        string PathName { get; set; }
        string PathType { get; set; }
    }
    /// <summary>Used by DemoCalcIndexManager.cs, Utilities.cs.</summary>
    public interface IBDSField
    {
        string Alias { get; set; }
        string Category { get; set; }
        string Name { get; set; }
    }
    /// <summary>Used by DemoCalcIndexManager.cs, Utilities.cs.</summary>
    public interface IBDSFields
    {
        int AppendField();
        int FindField(string name);
        IBDSField GetField(int index);
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IBDSGeographyLevelInfo
    {
        string FileName { get; }
    }
    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public interface IBDSGeographyLevelInfo3
    {
        object FileName { get; }
        object OIDFieldInBlocksLayer { get; }
    }
    /// <summary>Used by DemoCalcIndexManager.cs, DemoCalcSettings.cs, Utilities.cs.</summary>
    public interface IBDSHierarchy
    {
        object Alias { get; }
        int BaseTypeCount { get; }
        dynamic BlocksLayer { get; }
        object Defaults { get; }
        string FileName { get; }
        int FindGeographyLevel(string name);
        object get_BaseType(int index);
        IBDSGeographyLevelInfo get_GeographyLevel(int index);
        string Name { get; }
    }
    /// <summary>Used by DemoCalcSettings.cs.</summary>
    public interface IBDSHierarchyDefaults2
    {
        IBDSCalculationMethodInfo get_Method(int index);
        int MethodCount { get; }
        esriBAThresholdMeasureType ThresholdMeasureType { get; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IBDSHierarchyFactory
    {
        IBDSHierarchy OpenFromFile(string name);
    }
    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public interface IBDSIndexedBlockField
    {
        object BaseOIDFieldName { get; }
        object DiffFieldName { get; }
        object MultFieldName { get; }
        IName Name { get; }
    }
    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public interface IBDSIndexingParameters
    {
        string DefaultIndexFileName { get; }
        long DiskSpaceRequired { get; }
        string FindExistingIndex();
        IBDSIndexedBlockField get_IndexedBlockField(int index);
        string get_IndexedGeographyLevel(int index);
        int IndexedBlockFieldCount { get; }
        int IndexedGeographyLevelCount { get; }
    }
    /// <summary>Used by BADSDataReader.cs, DemoCalcIndexManager.cs, FeatureLayerWrap.cs, Utilities.cs.</summary>
    public interface IBDSInfo
    {
        IBDSDataReader GetBDSDataReader(object value);
        IBDSDatasetHelper GetBDSHelper(object value);
        IBDSReader GetBDSReader(IFeatureClass featureClass);
        IFeatureClass GetMainLayer(IFeatureClass featureClass);
    }
    /// <summary>Used by BADSDataReader.cs, BaseGPFunction.3.cs, DBUtilities.cs, DatasetUtilities.cs, DemoCalcIndexManager.cs, FeatureLayerWrap.cs, InMemoryFeatureClass.cs, ReportTemplateMetadata.cs, Utilities.cs.</summary>
    public interface IBDSReader
    {
        IBDSTables AdditionalTables { get; }
        dynamic CalculatedFields { get; }
        IBDSTable MainLayer { get; }
        void Save(string name);
        string StandardLayerDatasetID { get; }
        dynamic Summarizations { get; }
    }
    /// <summary>Used by DemoCalcIndexManager.cs, Utilities.cs.</summary>
    public interface IBDSReader2
    {
        string GeneralizedBDSName { get; }
        IBDSHierarchy Hierarchy { get; }
    }
    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public interface IBDSReader3
    {
        object Hierarchy { get; }
    }
    /// <summary>Used by FeatureCursorWrap.cs, FeatureLayerWrap.cs, Utilities.cs.</summary>
    public interface IBDSReader4
    {
        esriBAScriptLanguage ScriptLanguage { get; }
        IBDSSummarizations Summarizations { get; }
    }
    /// <summary>Used by DemoCalcIndexManager.cs, Utilities.cs.</summary>
    public interface IBDSReaderProvider
    {
        IBDSReader GetBDSReader(string name);
    }
    /// <summary>Used by ReportTemplateMetadata.cs.</summary>
    public interface IBDSReaderProvider2
    {
        IBDSReader GetBDSReader2(string name, bool flag);
    }
    /// <summary>Used by BADSDataReader.cs, BDSVariableSummarization.cs, BaseGPFunction.3.cs, FeatureLayerWrap.cs, Utilities.cs, ValueCell.cs, Variable.cs.</summary>
    public interface IBDSSummarization
    {
        string Alias { get; set; }
        string BaseType { get; set; }
        string Category { get; set; }
        string FieldName { get; set; }
        string IndexBaseValueName { get; set; }
        string Name { get; set; }
        string SummarizationScript { get; set; }
        string SummaryType { get; set; }
        string UsedFields { get; set; }
        string WeightField { get; set; }
    }
    /// <summary>Used by IndexBaseValueProvider.cs.cs.</summary>
    public interface IBDSSummarization3
    {
        object FieldName { get; }
        double IndexBaseValue { get; }
        object Name { get; }
        string UsedFields { get; }
    }
    /// <summary>Used by BDSVariableSummarization.cs, InMemoryFeatureClass.cs.</summary>
    public interface IBDSSummarization4
    {
        string Alias { get; }
        string CalcType { get; set; }
        double IndexBaseValue { get; set; }
        bool LandAreaFlag { get; set; }
        string LongDescription { get; set; }
        string PercentageField { get; set; }
        string PreviewValue { get; set; }
        bool RateBasedVariable { get; set; }
        esriFieldType Type { get; set; }
    }
    /// <summary>Used by BDSVariableSummarization.cs, Variable.cs.</summary>
    public interface IBDSSummarization6
    {
        string Alias { get; }
        string AverageBase { get; set; }
        string AverageBaseAlias { get; set; }
        string Category { get; }
        double IndexBaseValue { get; }
        string PercentageFieldAlias { get; set; }
        string SearchTags { get; set; }
        esriFieldType Type { get; }
    }
    /// <summary>Used by BADSDataReader.cs, BDSVariableSummarization.cs.</summary>
    public interface IBDSSummarization7
    {
        esriBAScriptLanguage ScriptLanguage { get; set; }
    }
    /// <summary>Used by BDSVariableSummarization.cs, FeatureLayerWrap.cs, Variable.cs.</summary>
    public interface IBDSSummarizationDefaults2
    {
        int DefaultDecimalPlaces { get; set; }
        string DefaultPercentageSummName { get; set; }
        esriCalculationValueType DefaultValueType { get; set; }
        bool IsIndexable { get; set; }
    }
    /// <summary>Used by BADSDataReader.cs, BaseGPFunction.3.cs, DBUtilities.cs, FeatureCursorWrap.cs, InMemoryFeatureClass.cs, ReportTemplateMetadata.cs, Utilities.cs.</summary>
    public interface IBDSSummarizations
    {
        int Count { get; }
        int FindSummarization(string name);
        IBDSSummarization GetSum(object value);
    }
    /// <summary>Used by DatasetUtilities.cs, DemoCalcIndexManager.cs, FeatureLayerWrap.cs, Utilities.cs.</summary>
    public interface IBDSTable
    {
        dynamic DataSourceInfo { get; }
        IBDSFields Fields { get; }
    }
    /// <summary>Used by DemoCalcIndexManager.cs, Utilities.cs.</summary>
    public interface IBDSTables
    {
        int Count { get; }
        IBDSTable GetTable(int index);
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public class SdeWorkspaceFactory
    {
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public class ShapefileWorkspaceFactory
    {
    }
    /// <summary>Used by FeatureLayerWrap.cs.</summary>
    public enum ShapeValueRequirement
    {
        Yes,
        No,
    }
}
