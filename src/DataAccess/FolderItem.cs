/*
 * Wraps one named item inside a repository folder and links it to two stores: a data-access object
 * opened from the parent folder by name, and a file container on disk. An item is built with its
 * parent folder and must then be initialized, either by name or with an already opened data-access
 * item; FolderTypes.CreateItemWrapper does both steps and chooses the concrete subclass.
 * Initialization sets the name and builds the file container path, while the data-access item is
 * opened lazily on first use and cached. The static Open resolves a folder through Repository2 and
 * returns the existing item or adds a new one.
 */
using System;
using System.Linq;
using System.IO;
using BADataAccessInterfacesLib;
using ESRI.ArcGIS.Geodatabase;
using dalraRa.ReportingCoreBase;

namespace dalraRa.Common.DataAccess
{
    public abstract class FolderItem
    {
        #region Fields

        // Data access item, should be initialized on get for the first time
        private IFolderItem dataAccessItem;

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Gets / sets item's comments (metadata).
        /// </summary>
        public string Comments
        {
            // Both accessors go through DataAccessItem, so the first read or write can open the
            // item and will throw if the item was never initialized.
            get { return DataAccessItem.Metadata.Comments; }
            set { DataAccessItem.Metadata.Comments = value; }
        }

        /// <summary>
        /// Gets a data access item.
        /// </summary>
        internal IFolderItem DataAccessItem
        {
            get 
            {
                // The item is opened only once; later calls return the cached object, and
                // Initialize(IFolderItem) fills the cache in advance.
                if (dataAccessItem == null)
                {
                    // A null Name means neither Initialize overload has run, because both of them
                    // set Name.
                    if (Name == null)
                        throw new InvalidOperationException("The object is not initialized. Call Initialize method first");
                    dataAccessItem = ParentFolder.DataAccessFolder.OpenItem(Name);
                }
                return dataAccessItem; 
            }
        }

        /// <summary>
        /// Gets the file container.
        /// </summary>
        public FileContainer Files { get; private set; }

        /// <summary>
        /// Gets parent item's folder.
        /// </summary>
        public Folder ParentFolder { get; private set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Gets the object's name.
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        #endregion Public Methods

        #region Constructor

        /// <summary>
        /// Name and Files stay null until one of the Initialize overloads is called.
        /// </summary>
        internal FolderItem(Folder parentFolder)
        {
            ParentFolder = parentFolder;
        }

        #endregion Constructor

        #region Protected Methods

        protected static FolderItem Open(IFolderItemPath path, string folderType)
        {
            BACollection<Folder> folders = Repository2.Workspaces[path.Workspace].Projects[path.Project].Folders;

            Folder folder = folders[folderType];

            // Contains is checked first, so an existing item is reused rather than added again.
            return folder.Items.Contains(path.Item) ? folder.Items[path.Item] : folder.Items.Add(path.Item);
        }

        #endregion Protected Methods

        #region Internal Methods

        internal void Initialize(string name)
        {
            Name = name;
            // Name must be set before this call because the file container path ends with Name. A
            // null name makes Path.Combine throw ArgumentNullException.
            InitializeInternally();
        }

        internal void Initialize(IFolderItem folderItem)
        {
            Name = folderItem.Name;
            // Storing the object that was passed in means DataAccessItem does not reopen it by
            // name.
            dataAccessItem = folderItem;
            InitializeInternally(); 
        }

        #endregion

        #region Private Methods

        private void InitializeInternally()
        {
            string workspacePath = "";

            RepositoryType type = GlobalProperties.ServerRepositoryType;
            // Any repository type other than these two leaves workspacePath empty. Path.Combine
            // skips the empty part, so the resulting path is relative and starts at the workspace
            // name.
            switch (type)
            {
                case RepositoryType.FileBased:
                    workspacePath = GlobalProperties.ServerRepositoryFileBasedRoot;
                    break;
                case RepositoryType.FGDB:
                    workspacePath = GlobalProperties.ServerRepositoryFGDBRoot;
                    break;
            }

            // For example, root "R", workspace "W", project "P", folder type "Trade Areas" and
            // item "A" give R\W\P\Trade Areas\A.
            workspacePath = Path.Combine(workspacePath, ParentFolder.Project.Workspace.Name,
                ParentFolder.Project.Name, ParentFolder.Type, Name);

            Files = new FileBasedFileContainer(workspacePath);
        }

        #endregion Private Methods
    }
}
