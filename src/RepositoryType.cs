using System;

namespace dalraRa.Common
{

    /// <summary>Used by DataAccess/FolderItem.cs, GlobalProperties.cs.</summary>
    public enum RepositoryType
    {
        FileBased,
        FGDB,
    }
}
