using System;
using System.Runtime.InteropServices;

namespace dalraRa.Common.DataAccess
{
    /// <summary>
    /// Contains workspace-project-item path. The item name is optional and should be null
    /// if there is no need to specify it.
    /// </summary>
    [ComVisible(true)]
    [Guid("84E0B2B0-8DD0-4256-B45A-5D7AD2301F92")]
    public class FolderItemPath : IFolderItemPath
    {
        /// <summary>
        /// Gets / sets item name (can be null).
        /// </summary>
        public string Item { get; set; }

        /// <summary>
        /// Gets / sets project name (should not be null if item is specified).
        /// </summary>
        public string Project { get; set; }

        /// <summary>
        /// Gets / sets workspace name.
        /// </summary>
        public string Workspace { get; set; }

        /// <summary>
        /// Creates a clone of the object.
        /// </summary>
        public FolderItemPath Clone()
        {
            // This is a shallow copy of three strings, so the clone shares no mutable state with
            // the original.
            return new FolderItemPath() 
            { 
                Item = Item, 
                Project = Project, 
                Workspace = Workspace 
            };
        }

        /// <summary>
        /// With the workspace only, this returns "W". With a project, it returns "W\P". With an
        /// item, it returns "W\P\\I", which has a double backslash before the item. If the project
        /// is empty, only the workspace is returned, even when an item is set.
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(Workspace) || String.IsNullOrEmpty(Project))
                return Workspace;
            if (string.IsNullOrEmpty(Item))
                return string.Format("{0}\\{1}", Workspace, Project);
            return string.Format("{0}\\{1}\\\\{2}", Workspace, Project, Item);
        }
    }
}
