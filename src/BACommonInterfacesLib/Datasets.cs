using ESRI.ArcGIS.Geodatabase;

// The dataset manager: the installed demographic datasets, their layers and their tasks, each
// task a tree of named simple, complex and array properties read from the dataset description.
namespace BACommonInterfacesLib
{
    public interface IDSManagerFactory
    {
        IDSManager CreateDSManager(string configuration);
    }

    public interface IDSManager
    {
        IDSDatasets Datasets { get; }
    }

    public interface IDSDatasets
    {
        int Count { get; }
        IDSDataset get_Dataset(int index);
        IDSDataset FindDatasetByID(string datasetID);
    }

    public interface IDSDataset
    {
        string ID { get; }
        string DefaultHierarchy { get; }
        string PresetDataDir { get; }
        IDSLayers Layers { get; }
        IDSTasks Tasks { get; }
    }

    public interface IDSLayers
    {
        IDSLayer FindLayerByID(string layerID);
    }

    public interface IDSLayer
    {
        string ID { get; }
        string LayerName { get; }
        string PathType { get; }
        string WorkspaceType { get; }
        IDSSimpleProperties WorkspaceProperties { get; }
    }

    public interface IDSTasks
    {
        IDSTask FindTaskByID(string taskID);
        IDSTask FindTaskByType(string taskType);
    }

    public interface IDSTask
    {
        IDSSimpleProperties SimpleProperties { get; }
        IDSComplexProperties ComplexProperties { get; }
        IDSArrayProperties ArrayProperties { get; }
        IDSTasks SubTasks { get; }
    }

    /// <summary>
    /// Name and value pairs, in description order.
    /// </summary>
    public interface IDSSimpleProperties
    {
        int Count { get; }
        string[] PropertyName { get; }
        string[] PropertyValue { get; }
        string get_PropertyValue(int index);

        /// <summary>
        /// Returns "" for a name not there.
        /// </summary>
        string GetValueByName(string name);
    }

    public interface IDSComplexProperty
    {
        string Name { get; }
        IDSSimpleProperties SimpleProperties { get; }
        IDSComplexProperties ComplexProperties { get; }
        IDSArrayProperties ArrayProperties { get; }
    }

    public interface IDSComplexProperties
    {
        int Count { get; }
        IDSComplexProperty get_Property(int index);
        IDSComplexProperty GetProperty(int index);
        IDSComplexProperty GetPropertyByName(string name);
    }

    /// <summary>
    /// A named list of complex properties.
    /// </summary>
    public interface IDSArrayProperty
    {
        int Count { get; }
        IDSComplexProperty GetProperty(int index);
        IDSComplexProperty GetPropertyByName(string name);
    }

    public interface IDSArrayProperties
    {
        IDSArrayProperty GetProperty(int index);
        IDSArrayProperty GetPropertyByName(string name);
    }

    /// <summary>
    /// Opens dataset layers by layer ID.
    /// </summary>
    public interface IDataQuery
    {
        IFeatureClass get_FeatureClass(string layerID, string datasetID);
    }

    /// <summary>
    /// Tells whether the data of a dataset may be used on this machine: the call gives its
    /// HRESULT (0 when the check ran) and the answer in licensed.
    /// </summary>
    public interface ILicenseChecker
    {
        int IsLicensedDataset(IDataset dataset, out bool licensed);
    }

    /// <summary>
    /// A task a dataset description configures.
    /// </summary>
    public interface IBADatasetTask
    {
    }
}
