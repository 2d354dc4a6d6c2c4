// Stand-in for the sibling library's server-repository data access, which can't be had here: a
// file-based repository. Workspaces, projects, typed folders and items are folders on disk under
// the repository root; an item keeps its comments in a text file and its layers as layer files
// beside the data of its own shapefile workspace.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.Geodatabase;

namespace BADataAccessInterfacesLib
{
    public class FileBasedRepository
    {
        public FileBasedRepository(string root)
        {
            Root = root;
        }

        public string Root { get; private set; }

        public string[] Workspaces
        {
            get { return SubFolders(Root); }
        }

        public string[] GetProjects(string workspace)
        {
            return SubFolders(Path.Combine(Root, workspace));
        }

        public IProject OpenProject(string workspace, string project)
        {
            return new FileBasedProject(Path.Combine(Path.Combine(Root, workspace), project));
        }

        internal static string[] SubFolders(string path)
        {
            return Directory.Exists(path) ? Directory.GetDirectories(path).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
        }
    }

    internal class FileBasedProject : IProject
    {
        /// <summary>Folder names on disk: the library's names of the folder types.</summary>
        private static readonly Dictionary<esriFolderType, string> s_names = new Dictionary<esriFolderType, string>
        {
            { esriFolderType.esriFolderModelAnalyses, "Analyses" },
            { esriFolderType.esriFolderLookupTables, "Custom Data" },
            { esriFolderType.esriFolderCustomerLayers, "Customer Layers" },
            { esriFolderType.esriFolderModelResults, "ModelResults" },
            { esriFolderType.esriFolderReports, "Reports" },
            { esriFolderType.esriFolderReportTemplates, "Report Templates" },
            { esriFolderType.esriFolderSegmentationAnalysis, "Segmentation Analysis" },
            { esriFolderType.esriFolderSegmentationProfile, "Profiles" },
            { esriFolderType.esriFolderSegmentationStudy, "Segmentation Studies" },
            { esriFolderType.esriFolderSegmentation_TG, "Target Groups" },
            { esriFolderType.esriFolderStoreLayers, "Store Layers" },
            { esriFolderType.esriFolderStudyAreas, "Study Areas" },
            { esriFolderType.esriFolderTradeAreas, "Trade Areas" },
        };

        private readonly string m_path;

        public FileBasedProject(string path)
        {
            m_path = path;
        }

        public IFolder OpenFolder(esriFolderType folderType)
        {
            return new FileBasedFolder(Path.Combine(m_path, s_names[folderType]));
        }
    }

    internal class FileBasedFolder : IFolder
    {
        private readonly string m_path;

        public FileBasedFolder(string path)
        {
            m_path = path;
        }

        public string[] Items
        {
            get { return FileBasedRepository.SubFolders(m_path); }
        }

        public bool ItemExist(string name)
        {
            return Directory.Exists(Path.Combine(m_path, name));
        }

        public IFolderItem CreateItem(string name)
        {
            Directory.CreateDirectory(Path.Combine(m_path, name));
            return new FileBasedItem(m_path, name);
        }

        public IFolderItem OpenItem(string name)
        {
            if (!ItemExist(name))
                throw new DirectoryNotFoundException("No item " + name + " in " + m_path);
            return new FileBasedItem(m_path, name);
        }

        /// <summary>The default name, or the first of name_1, name_2, ... that the item's workspace lacks.</summary>
        public IDatasetName GetUnusedFeatureClassName(string itemName, string defaultFeatureClassName)
        {
            IWorkspace workspace = FileBasedItem.OpenWorkspace(Path.Combine(m_path, itemName));
            var used = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
            IEnumDatasetName names = workspace.get_DatasetNames(esriDatasetType.esriDTAny);
            for (IDatasetName n = names.Next(); n != null; n = names.Next())
                used.Add(n.Name);
            string name = defaultFeatureClassName;
            for (int i = 1; used.Contains(name); i++)
                name = defaultFeatureClassName + "_" + i;
            return new FeatureClassNameClass { Name = name, WorkspaceName = (IWorkspaceName)((IDataset)workspace).FullName };
        }
    }

    internal class FileBasedItem : IFolderItem, IFolderItemMetadata, IMultiLayerItem
    {
        private const string CommentsFile = "Comments.txt";
        private readonly string m_path;

        public FileBasedItem(string folderPath, string name)
        {
            Name = name;
            m_path = Path.Combine(folderPath, name);
        }

        internal static IWorkspace OpenWorkspace(string path)
        {
            return new ShapefileWorkspaceFactoryClass().OpenFromFile(path, 0);
        }

        public string Name { get; private set; }

        public IFolderItemMetadata Metadata
        {
            get { return this; }
        }

        public string Comments
        {
            get { return File.Exists(Path.Combine(m_path, CommentsFile)) ? File.ReadAllText(Path.Combine(m_path, CommentsFile)) : ""; }
            set { File.WriteAllText(Path.Combine(m_path, CommentsFile), value ?? ""); }
        }

        /// <summary>The layer file named after the item.</summary>
        public IBALayer MainLayer
        {
            get { return new FileBasedLayer(m_path, Name + ".lyr"); }
        }

        /// <summary>The item's other layer files, by name.</summary>
        public IBALayer[] AdditionalLayers
        {
            get
            {
                return Directory.GetFiles(m_path, "*.lyr").Select(Path.GetFileName)
                    .Where(f => !string.Equals(f, Name + ".lyr", System.StringComparison.OrdinalIgnoreCase))
                    .OrderBy(f => f).Select(f => (IBALayer)new FileBasedLayer(m_path, f)).ToArray();
            }
        }
    }

    internal class FileBasedLayer : IBALayer
    {
        private readonly string m_itemPath;
        private readonly string m_file;
        private ILayer m_layer;

        public FileBasedLayer(string itemPath, string fileName)
        {
            m_itemPath = itemPath;
            m_file = Path.Combine(itemPath, fileName);
        }

        /// <summary>Read from the layer file on first use; null while there is none.</summary>
        public ILayer Layer
        {
            get
            {
                if (m_layer == null && File.Exists(m_file))
                {
                    var layerFile = new LayerFileClass();
                    layerFile.Open(m_file);
                    m_layer = layerFile.Layer;
                }
                return m_layer;
            }
            set { m_layer = value; }
        }

        public IFeatureWorkspace Workspace
        {
            get { return (IFeatureWorkspace)FileBasedItem.OpenWorkspace(m_itemPath); }
        }

        public void Save()
        {
            var layerFile = new LayerFileClass();
            layerFile.New(m_file);
            layerFile.ReplaceContents(m_layer);
            layerFile.SaveAs(m_file);
        }
    }
}
