using System;
using BADataAccessInterfacesLib;

namespace dalraRa.Common.DataAccess
{

    /// <summary>Used by DataAccess/FolderItem.cs, DataAccess/FolderItemPath.cs.</summary>
    public interface IFolderItemPath
    {
        string Item { get; }
        string Project { get; set; }
        string Workspace { get; set; }
    }
}
