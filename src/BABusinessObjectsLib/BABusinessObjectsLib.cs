using System;
using BACommonInterfacesLib;
using BDSLib;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using Interop.TerritoryDesign;
using ReportPatternSchema;

namespace BABusinessObjectsLib
{

    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public class BADemoCalcIndexInitializerClass
    {
    }
    /// <summary>Used by Centers.cs.</summary>
    public class BADemoCalcSummary
    {
    }
    /// <summary>Used by Centers.cs.</summary>
    public class BADemoLayerInfo
    {
    }
    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public class BADemoLayerInfoClass
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class BATDLayerInfoClass
    {
        public object Layer { get; set; }
    }
    /// <summary>Used by DBUtilities.cs, DatasetUtilities.cs, DemoCalcIndexManager.cs, GPFunctionUtilities.cs, NWDataset.cs, NWDataset2.cs, ReportMetadata.cs.</summary>
    public class BAWorkspaceFactoryProviderClass
    {
        public IWorkspaceFactory GetWorkspaceFactory(esriBAWorkspaceFactoryTypes esriBAWorkspaceFactoryTypes) { throw new NotImplementedException(); }
    }
    /// <summary>Used by Centers.cs.</summary>
    public enum esriBADemoCalcMethods
    {
        BADemoCalcCostGE,
    }
    /// <summary>Used by GEClient/AGOServiceAreaSolver.cs.</summary>
    public enum esriBAServiceAreaCalcMethod
    {
        esriBAServiceAreaByDistance,
        esriBAServiceAreaByTime,
        esriBAServiceAreaByTravelMode,
    }
    /// <summary>Used by DemoCalcSettings.cs.</summary>
    public enum esriBAThresholdMeasureType
    {
        esriBAThresholdMeasureTypeLinear,
    }
    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public interface IBADemoCalcIndexBuilderInitializer
    {
        IDataQuery dataQuery { get; set; }
        IDSDataset Dataset { get; set; }
        void InitCustom(IFeatureClass featureClass, object value, string name, string name2);
    }
    /// <summary>Used by Centers.cs.</summary>
    public interface IBADemoCalcMethodGE
    {
    }
    /// <summary>Used by BADataCollectionCalcResult.cs, Centers.cs, DemocalcResult.cs, GeoenrichmentDemoCalc.cs, Utilities.cs.</summary>
    public interface IBADemoCalcSummary
    {
        string get_SummarizationName(int index);
        int SummarizationsCount { get; }
        dynamic Value { get; }
    }
    /// <summary>Used by Centers.cs.</summary>
    public interface IBADemoCalcSummary2
    {
    }
    /// <summary>Used by Centers.cs.</summary>
    public interface IBADemoCalcSummary7
    {
    }
    /// <summary>Used by DemoCalcIndexManager.cs.</summary>
    public interface IBADemoLayerInfo4
    {
        void Init3(IFields fields, IFeatureClass featureClass, IDSDataset dSDataset, IDataQuery dataQuery, object value);
        IBDSHierarchy UnderlyingHierarchy { get; }
        string UnderlyingLayerID { get; }
    }
    /// <summary>Used by DBUtilities.cs, GPFunctionUtilities.cs, LocatorManager.cs, RendererUtilities.cs, Utilities.cs.</summary>
    public interface IBADesktopUtilities
    {
        void AddLayerToDocument(ILayer layer, object value, bool flag);
        ITrackCancel CreateStepProgressor(object value, string name, int index, int index2);
        object DockableBAWindowObject { get; }
        object FindLayerInDocByName(object value, object value2);
        object GetDockableWindowUserData(object value);
        ISymbol GetDocumentDefaultFillSymbol(object value);
        ISymbol GetDocumentDefaultLineSymbol(object value);
        ISymbol GetDocumentDefaultMarkerSymbol(object value);
        ILocator GetLocatorFromDocument(string name);
        object GetMxDocumentProperty(object value, string name);
        void RefreshFolder(object value);
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IBAServiceAreaSolver5
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IBAStudyAreaItem
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IBATDLayerInfo
    {
        string Datasource { get; }
        bool IsTerritoryLayer { get; }
        void Save();
        ITDLayer TerritoryExtension { get; }
    }
    /// <summary>Used by GEClient/AGOServiceAreaSolver.cs, GEClient/AGOTravelMode.cs.</summary>
    public interface IBATravelMode
    {
        string ID { get; }
        string Name { get; }
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IBAWindow2
    {
        object ProjectExplorer { get; }
    }
    /// <summary>Used by IndexBaseValueProvider.cs.cs.</summary>
    public interface IIndexBaseValueProvider
    {
        int Find(object value);
        double get_BaseValueValue(int index);
    }
    /// <summary>Used by Utilities.cs.</summary>
    public interface IIndexingConfiguration2
    {
        void LoadConfigFile();
        dynamic Paths { get; }
        void ResetConfigFile();
    }
    /// <summary>Used by IndexBaseValueProvider.cs.cs.</summary>
    public class IndexBaseValueProviderClass
    {
    }
    /// <summary>Used by Utilities.cs.</summary>
    public class IndexingConfigurationClass
    {
    }
    /// <summary>Used by DemoCalcSettings.cs.</summary>
    public interface IScratchDemoCalcSettings
    {
        void GetAllCascadingToleraceProperties(out object value, out object value2);
        object GetCascadingToleraceProperty(string name);
        string MethodSelectionMode { get; }
        int ThresholdsCount { get; }
        bool UseIt { get; }
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public interface IScratchWorkspaceFactory
    {
        IWorkspace DefaultScratchWorkspace { get; }
    }
    /// <summary>Used by ProgressorUtilities.cs.</summary>
    public class PartialProgressorClass
    {
        public void Init(ITrackCancel trackCancel) { throw new NotImplementedException(); }
        public int MasterMaxRange { get; set; }
        public int MasterMinRange { get; set; }
        public string PhasePrefix { get; set; }
        public void StartPhase() { throw new NotImplementedException(); }
    }
    /// <summary>Used by DemoCalcSettings.cs.</summary>
    public class ScratchDemoCalcSettingsClass
    {
    }
    /// <summary>Used by DBUtilities.cs.</summary>
    public class ScratchWorkspaceFactoryClass
    {
    }
}
