using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

namespace BADataAccessInterfacesLib
{

    /// <summary>Used by DataAccess/FolderTypes.cs.</summary>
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
    /// <summary>Used by DataAccess/BALayer.cs.</summary>
    public interface IBALayer
    {
        ILayer Layer { get; set; }
        void Save();
        IFeatureWorkspace Workspace { get; }
    }
    /// <summary>Used by DataAccess/Folder.cs, DataAccess/FolderItem.cs.</summary>
    public interface IFolder
    {
        dynamic CreateItem(string name);
        IDatasetName GetUnusedFeatureClassName(string name, string name2);
        bool ItemExist(string name);
        string[] Items { get; }
        IFolderItem OpenItem(string name);
    }
    /// <summary>Used by DataAccess/FolderItem.cs, DataAccess/FolderTypes.cs.</summary>
    public interface IFolderItem
    {
        IMetadata Metadata { get; }
        string Name { get; }
    }
    /// <summary>Used by DataAccess/MultiLayerItem.cs.</summary>
    public interface IMultiLayerItem
    {
        IBALayer MainLayer { get; }
    }
    /// <summary>Used by DataAccess/Folder.cs, DataAccess/FolderItem.cs.</summary>
    public class Project
    {
        public dynamic DataAccessProject { get; set; }
        public object Name { get; set; }
        public IWorkspace Workspace { get; set; }
    }
}
