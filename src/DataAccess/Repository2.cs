using System;
using BADataAccessInterfacesLib;
using dalraRa.ReportingCoreBase;

namespace dalraRa.Common.DataAccess
{
    /// <summary>
    /// The server repository: its workspaces, their projects and the projects' folders, read from
    /// the data-access repository under the root the settings name.
    /// </summary>
    public static class Repository2
    {
        public const string DefaultProjectName = "Default Project";

        private static string s_root;
        private static BACollection<RepositoryWorkspace> s_workspaces;

        /// <summary>Raised by OnActiveProjectChanged.</summary>
        public static event EventHandler ActiveProjectChanged;

        /// <summary>Read again when the repository root setting has changed.</summary>
        public static BACollection<RepositoryWorkspace> Workspaces
        {
            get
            {
                string root = GlobalProperties.ServerRepositoryFileBasedRoot;
                if (s_workspaces == null || root != s_root)
                {
                    var repository = new FileBasedRepository(root);
                    var workspaces = new BACollection<RepositoryWorkspace>(w => w.Name);
                    foreach (string name in repository.Workspaces)
                        workspaces.Add(new RepositoryWorkspace(repository, name));
                    s_workspaces = workspaces;
                    s_root = root;
                }
                return s_workspaces;
            }
        }

        public static void OnActiveProjectChanged()
        {
            EventHandler handler = ActiveProjectChanged;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A repository workspace: a named set of projects.
    /// </summary>
    public class RepositoryWorkspace
    {
        internal RepositoryWorkspace(FileBasedRepository repository, string name)
        {
            Name = name;
            Projects = new BACollection<Project>(p => p.Name);
            foreach (string project in repository.GetProjects(name))
                Projects.Add(new Project(this, project, repository.OpenProject(name, project)));
        }

        public string Name { get; private set; }

        public BACollection<Project> Projects { get; private set; }
    }

    /// <summary>
    /// A project of a repository workspace, over the data-access project its folders open from.
    /// </summary>
    public class Project
    {
        /// <summary>The folder types the data access knows.</summary>
        private static readonly string[] s_folderTypes =
        {
            FolderTypes.Analyses, FolderTypes.CustomData, FolderTypes.CustomerLayers, FolderTypes.ModelResults,
            FolderTypes.Reports, FolderTypes.ReportTemplates, FolderTypes.SegAnalyses, FolderTypes.SegProfiles,
            FolderTypes.SegStudies, FolderTypes.SegTGs, FolderTypes.StoreLayers, FolderTypes.StudyAreas, FolderTypes.TradeAreas,
        };

        internal Project(RepositoryWorkspace workspace, string name, IProject dataAccessProject)
        {
            Workspace = workspace;
            Name = name;
            DataAccessProject = dataAccessProject;
            Folders = new BACollection<Folder>(f => f.Type);
            foreach (string type in s_folderTypes)
                Folders.Add(new Folder(this, type));
        }

        public RepositoryWorkspace Workspace { get; private set; }

        public string Name { get; private set; }

        public IProject DataAccessProject { get; private set; }

        public BACollection<Folder> Folders { get; private set; }
    }
}
