using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Carto;

namespace BACommonInterfacesLib
{
    /// <summary>
    /// The workspace factory kinds the provider hands out. The files name several kinds two or
    /// three ways; such names share one value.
    /// </summary>
    public enum esriBAWorkspaceFactoryTypes
    {
        esriBAShapefileWorkspaceFactory = 0,
        esriBAFileGDBWorkspaceFactory = 1,
        esriBAFileGeodatabaseWorkspaceFactory = 1,
        esriBAGDBWorkspaceFactory = 1,
        esriBAWorkspaceFactoryGdb = 1,
        esriBAMDBWorkspaceFactory = 2,
        esriBAPersonalGDBWorkspaceFactory = 2,
        esriBAPersonalGeodatabaseWorkspaceFactory = 2,
        esriBAWorkspaceFactorySde = 3,
        esriBABDSWorkspaceFactory = 4,
    }

    public interface IBAWorkspaceFactoryProvider
    {
        IWorkspaceFactory GetWorkspaceFactory(esriBAWorkspaceFactoryTypes factoryType);
    }

    /// <summary>
    /// Workspace kinds as the library tells them apart.
    /// </summary>
    public enum WorkspaceTypeEx
    {
        Unknown,
        Any,
        Shapefile,
        FGDB,
        MDB,
        SDC,
        BDS,
        Excel,
        FeatureService,
    }

    /// <summary>
    /// A project of the extension: its folders of analyses, layers, results and study areas.
    /// </summary>
    public interface IBAProject
    {
        IBAFolder AnalysesFolder { get; }
        IBAFolder CustomersFolder { get; }
        IBAFolder ModelsResultsFolder { get; }
        IBAFolder StoresFolder { get; }
        IBAFolder StudyAreasFolder { get; }
        IBAFolder TradeAreasFolder { get; }
        IBATemporaryFolder TemporaryFolder { get; }
    }

    public interface IBAFolder
    {
        string Path { get; }
        object GetItem(string name, string type);
    }

    public interface IBATemporaryFolder : IBAFolder
    {
        string CreateTemporarySubFolder();
    }

    /// <summary>
    /// Gives a running tool the host's progress and cancel tracker.
    /// </summary>
    public interface IBAGPHelper
    {
        ITrackCancel GetTrackCancel();
    }

    public interface IDEUtilities
    {
        IDataset OpenDataset(IDataElement dataElement);
    }

    /// <summary>
    /// The output of a tool that made an analysis layer.
    /// </summary>
    public interface IOutputParameters
    {
        IFeatureLayer AnalysisFL { get; }
    }
}
