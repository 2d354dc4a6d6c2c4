using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

// The server repository's data access: projects, their typed folders, and the items in them.
namespace BADataAccessInterfacesLib
{
    public enum esriFolderType
    {
        esriFolderModelAnalyses,
        esriFolderLookupTables,
        esriFolderCustomerLayers,
        esriFolderModelResults,
        esriFolderReports,
        esriFolderReportTemplates,
        esriFolderSegmentationAnalysis,
        esriFolderSegmentationProfile,
        esriFolderSegmentationStudy,
        esriFolderSegmentation_TG,
        esriFolderStoreLayers,
        esriFolderStudyAreas,
        esriFolderTradeAreas,
    }

    public interface IProject
    {
        IFolder OpenFolder(esriFolderType folderType);
    }

    public interface IFolder
    {
        string[] Items { get; }
        bool ItemExist(string name);
        IFolderItem CreateItem(string name);
        IFolderItem OpenItem(string name);
        IDatasetName GetUnusedFeatureClassName(string itemName, string defaultFeatureClassName);
    }

    public interface IFolderItem
    {
        string Name { get; }
        IFolderItemMetadata Metadata { get; }
    }

    public interface IFolderItemMetadata
    {
        string Comments { get; set; }
    }

    /// <summary>
    /// An item made of a main layer and additional layers.
    /// </summary>
    public interface IMultiLayerItem
    {
        IBALayer MainLayer { get; }
        IBALayer[] AdditionalLayers { get; }
    }

    /// <summary>
    /// A layer kept in the repository, saved back on request.
    /// </summary>
    public interface IBALayer
    {
        ILayer Layer { get; set; }
        IFeatureWorkspace Workspace { get; }
        void Save();
    }
}
