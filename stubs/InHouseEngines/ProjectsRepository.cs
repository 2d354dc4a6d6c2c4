// Stand-in for the sibling library that keeps the extension's file-based projects repository,
// which can't be had here. The repository is the folder of the "RepositoryFolder" setting: a
// project is a folder under "Projects" (null when there is none), its folders are sub-folders
// named after them, and the current dataset's report templates are "Report Templates_<dataset ID>".
// An item is a sub-folder of its folder, its main layer the layer file named after it.
using System.IO;
using BABusinessObjectsLib;
using BACommonInterfacesLib;
using dalraRa.Common;
using dalraRa.ReportTemplates;

namespace dalraRa.Repository
{
    public class BARepositoryFactory : IBARepositoryFactory
    {
        public IBARepository Repository
        {
            get { return new BARepository(Utilities.RepositoryFolderPath); }
        }

        private class BARepository : IBARepository
        {
            private readonly string m_root;

            public BARepository(string root)
            {
                m_root = root;
            }

            public IBAProject GetProject(string name)
            {
                string path = Path.Combine(Path.Combine(m_root, "Projects"), name);
                return string.IsNullOrEmpty(name) || !Directory.Exists(path) ? null : new BAProject(path);
            }

            public IBAFolder ReportTemplatesFolder
            {
                get { return new BAFolder(Path.Combine(m_root, "Report Templates_" + DatasetUtilities.CurrentDatasetID)); }
            }
        }

        private class BAProject : IBAProject
        {
            private readonly string m_path;

            public BAProject(string path)
            {
                m_path = path;
            }

            public IBAFolder AnalysesFolder { get { return new BAFolder(Path.Combine(m_path, "Analyses")); } }
            public IBAFolder CustomersFolder { get { return new BAFolder(Path.Combine(m_path, "Customers")); } }
            public IBAFolder ModelsResultsFolder { get { return new BAFolder(Path.Combine(m_path, "ModelsResults")); } }
            public IBAFolder StoresFolder { get { return new BAFolder(Path.Combine(m_path, "Stores")); } }
            public IBAFolder StudyAreasFolder { get { return new BAFolder(Path.Combine(m_path, "StudyAreas")); } }
            public IBAFolder TradeAreasFolder { get { return new BAFolder(Path.Combine(m_path, "TradeAreas")); } }
            public IBATemporaryFolder TemporaryFolder { get { return new BAFolder(Path.Combine(m_path, "Temporary")); } }
        }

        private class BAFolder : IBATemporaryFolder
        {
            public BAFolder(string path)
            {
                Path = path;
            }

            public string Path { get; private set; }

            /// <summary>The item held in the sub-folder of that name; null when there is none.</summary>
            public object GetItem(string name, string type)
            {
                string item = System.IO.Path.Combine(Path, name);
                return Directory.Exists(item) ? new BAItem(item) : null;
            }

            /// <summary>
            /// Creates a uniquely named folder in this one and gives its path.
            /// </summary>
            public string CreateTemporarySubFolder()
            {
                return Directory.CreateDirectory(System.IO.Path.Combine(Path, System.IO.Path.GetRandomFileName())).FullName;
            }
        }

        private class BAItem : IBAStudyAreaItem, IBAMultiLayerItem
        {
            public BAItem(string path)
            {
                MainLayerPath = Path.Combine(path, Path.GetFileName(path) + ".lyr");
            }

            public string MainLayerPath { get; private set; }
        }
    }
}
