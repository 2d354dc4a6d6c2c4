using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using dalraRa.Shared;

namespace BACommonInterfacesLib
{

    /// <summary>Used by BaseGPFunction.cs.</summary>
    public class DEUtilitiesClass
    {
    }
    /// <summary>Used by BADSDataReader.cs, ScriptServiceDesktop.cs, Utilities.cs.</summary>
    public enum esriBAScriptLanguage
    {
        esriBAScriptLanguageVBScript,
        esriBASL_Python,
        esriBASL_VBScript,
        esriBAScriptLanguagePython,
    }
    /// <summary>Used by DBUtilities.cs, DatasetUtilities.cs, DemoCalcIndexManager.cs, GPFunctionUtilities.cs, NWDataset.cs, NWDataset2.cs, ReportMetadata.cs.</summary>
    public enum esriBAWorkspaceFactoryTypes
    {
        esriBAWorkspaceFactorySde,
        esriBAWorkspaceFactoryGdb,
        esriBAFileGDBWorkspaceFactory,
        esriBAMDBWorkspaceFactory,
        esriBAPersonalGDBWorkspaceFactory,
        esriBAShapefileWorkspaceFactory,
        esriBABDSWorkspaceFactory,
        esriBAPersonalGeodatabaseWorkspaceFactory,
        esriBAFileGeodatabaseWorkspaceFactory,
        esriBAGDBWorkspaceFactory,
    }
    /// <summary>Used by Dataset/BADSRegionIDCalculationTask.cs.</summary>
    public interface IBADatasetTask
    {
    }
    /// <summary>Used by BaseGPFunction.cs.</summary>
    public interface IBAFolder
    {
    }
    /// <summary>Used by BaseGPFunction.cs.</summary>
    public interface IBAGPHelper
    {
        ITrackCancel GetTrackCancel();
    }
    /// <summary>Used by BaseGPFunction.cs, Utilities.cs.</summary>
    public interface IBAProject
    {
        IBAFolder AnalysesFolder { get; }
        IBAFolder CustomersFolder { get; }
        IBAFolder ModelsResultsFolder { get; }
        IBAFolder StoresFolder { get; }
        dynamic StudyAreasFolder { get; }
        dynamic TemporaryFolder { get; }
        IBAFolder TradeAreasFolder { get; }
    }
    /// <summary>Used by DBUtilities.cs, DatasetUtilities.cs, DemoCalcIndexManager.cs, GPFunctionUtilities.cs, NWDataset.cs, ReportMetadata.cs.</summary>
    public interface IBAWorkspaceFactoryProvider
    {
        IWorkspaceFactory GetWorkspaceFactory(esriBAWorkspaceFactoryTypes esriBAWorkspaceFactoryTypes);
    }
    /// <summary>Used by DatasetUtilities.cs, DemoCalcIndexManager.cs, Utilities.cs.</summary>
    public interface IDataQuery
    {
        IFeatureClass get_FeatureClass(object value, object value2);
    }
    /// <summary>Used by BaseGPFunction.cs.</summary>
    public interface IDEUtilities
    {
        IDataset OpenDataset(IDataElement dataElement);
    }
    /// <summary>Used by BAServiceAreaSolversFactory.cs, Dataset/BADSRegionIDCalculationTask.cs, Dataset/IdentifyTask.cs, DatasetUtilities.cs, GeoLevelInfoHelper.cs, LicenseCheckerForRequiredLayers.cs, NWDataset.cs, NWDataset2.cs, ProjectionsTask.cs, Utilities.cs.</summary>
    public interface IDSArrayProperties
    {
        IDSArrayProperty GetProperty(int index);
        IDSArrayProperty GetPropertyByName(string name);
    }
    /// <summary>Used by BAServiceAreaSolversFactory.cs, Dataset/BADSRegionIDCalculationTask.cs, Dataset/IdentifyTask.cs, DatasetUtilities.cs, GeoLevelInfoHelper.cs, LicenseCheckerForRequiredLayers.cs, NWDataset.cs, NWDataset2.cs, ProjectionsTask.cs, Utilities.cs.</summary>
    public interface IDSArrayProperty
    {
        int Count { get; }
        IDSComplexProperty GetProperty(int index);
        IDSComplexProperty GetPropertyByName(string name);
    }
    /// <summary>Used by BAOUtilities.cs.</summary>
    public interface IDSComplexProperties
    {
        int Count { get; }
        dynamic get_Property(int index);
    }
    /// <summary>Used by BAServiceAreaSolversFactory.cs, Dataset/BADSRegionIDCalculationTask.cs, Dataset/IdentifyTask.cs, DatasetUtilities.cs, GeoLevelInfoHelper.cs, LicenseCheckerForRequiredLayers.cs, NWDataset.cs, NWDataset2.cs, ProjectionsTask.cs, Utilities.cs.</summary>
    public interface IDSComplexProperty
    {
        dynamic ArrayProperties { get; }
        dynamic ComplexProperties { get; }
        string Name { get; }
        IDSSimpleProperties SimpleProperties { get; }
    }
    /// <summary>Used by BAOUtilities.cs, BAServiceAreaSolversFactory.cs, Dataset/BADSRegionIDCalculationTask.cs, Dataset/IdentifyTask.cs, DatasetUtilities.cs, GeoLevelInfoHelper.cs, LicenseCheckerForRequiredLayers.cs, NWDataset.cs, NWDataset2.cs, SRUtilities.cs, Utilities.cs.</summary>
    public interface IDSDataset
    {
        string DefaultHierarchy { get; }
        string ID { get; }
        dynamic Layers { get; }
        string PresetDataDir { get; }
        IDSTasks Tasks { get; }
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public interface IDSDatasets
    {
        int Count { get; }
        IDSDataset FindDatasetByID(string name);
        IDataset get_Dataset(int index);
    }
    /// <summary>Used by DatasetUtilities.cs, LicenseCheckerForRequiredLayers.cs.</summary>
    public interface IDSLayer
    {
        string ID { get; }
        string LayerName { get; }
        string PathType { get; }
        IDSSimpleProperties WorkspaceProperties { get; }
        string WorkspaceType { get; }
    }
    /// <summary>Used by Centers.cs, DatasetUtilities.cs.</summary>
    public interface IDSManager
    {
        IDSDatasets Datasets { get; }
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public interface IDSManagerFactory
    {
        IDSManager CreateDSManager(string name);
    }
    /// <summary>Used by BAOUtilities.cs, BAServiceAreaSolversFactory.cs, Dataset/IdentifyTask.cs, DatasetUtilities.cs, GeoLevelInfoHelper.cs, LicenseCheckerForRequiredLayers.cs, NWDataset.cs, NWDataset2.cs, ProjectionsTask.cs, Utilities.cs.</summary>
    public interface IDSSimpleProperties
    {
        int Count { get; }
        string get_PropertyValue(int index);
        string GetValueByName(string name);
        dynamic PropertyName { get; }
        dynamic PropertyValue { get; }
    }
    /// <summary>Used by BAOUtilities.cs, BAServiceAreaSolversFactory.cs, Dataset/BADSRegionIDCalculationTask.cs, Dataset/IdentifyTask.cs, DatasetUtilities.cs, GeoLevelInfoHelper.cs, LicenseCheckerForRequiredLayers.cs, NWDataset.cs, NWDataset2.cs, ProjectionsTask.cs, SRUtilities.cs, Utilities.cs.</summary>
    public interface IDSTask
    {
        IDSArrayProperties ArrayProperties { get; }
        dynamic ComplexProperties { get; }
        dynamic SimpleProperties { get; }
        dynamic SubTasks { get; }
    }
    /// <summary>Used by BAOUtilities.cs, BAServiceAreaSolversFactory.cs, Dataset/BADSRegionIDCalculationTask.cs, Dataset/IdentifyTask.cs, DatasetUtilities.cs, GeoLevelInfoHelper.cs, LicenseCheckerForRequiredLayers.cs, NWDataset.cs, NWDataset2.cs, SRUtilities.cs, Utilities.cs.</summary>
    public interface IDSTasks
    {
        IDSTask FindTaskByID(string name);
        IDSTask FindTaskByType(string name);
    }
    /// <summary>Used by DatasetUtilities.cs.</summary>
    public interface ILicenseChecker
    {
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs.</summary>
    public class InputFeatures
    {
        public string displayFieldName { get; set; }
        public object features { get; set; }
        public object fields { get; set; }
        public string geometryType { get; set; }
        public object spatialReference { get; set; }
    }
    /// <summary>Used by BaseGPFunction.cs.</summary>
    public interface IOutputParameters
    {
        IFeatureLayer AnalysisFL { get; }
    }
    /// <summary>Used by LicenseCheckerForRequiredLayers.cs.</summary>
    public class LicenseCheckerClass
    {
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs.</summary>
    public enum OutputFeaturesType
    {
        output_origin_destination_lines,
        output_origins,
        output_destinations,
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs.</summary>
    public class ParamsOfDesireLinesOnline
    {
        public esriDistanceCalcType CalculationMethod { get; set; }
        public bool UseTimeOfDay { get; set; }
    }
    /// <summary>Used by ScriptServiceDesktop.cs.</summary>
    public class ScriptValidationError
    {
        public ScriptValidationError(string name) { }
        public ScriptValidationError(object value, bool flag) { }
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs.</summary>
    public class SubmitJobParams
    {
        public SubmitJobParams(object value, object value2, string name) { }
        public string AsRESTQueryParams() { throw new NotImplementedException(); }
        public object distance_units { get; set; }
        public string impedance { get; set; }
        public object time_of_day { get; set; }
        public bool use_hierarchy { get; set; }
    }
    /// <summary>Used by BAOnlineTools/DesireLines/ODMatrixOnline.cs.</summary>
    public class TimeOfDay
    {
        public static object ToString() { throw new NotImplementedException(); }
    }
    /// <summary>Used by DBUtilities.cs, GPFunctionUtilities.cs, LicenseCheckerForRequiredLayers.cs.</summary>
    public enum WorkspaceTypeEx
    {
        Unknown,
        SDC,
        Shapefile,
        FGDB,
        MDB,
        Excel,
        FeatureService,
        BDS,
        Any,
    }
}
