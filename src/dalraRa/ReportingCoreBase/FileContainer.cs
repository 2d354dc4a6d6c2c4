using System;

namespace dalraRa.ReportingCoreBase
{

    /// <summary>Used by DataAccess/FolderItem.cs.</summary>
    public class FileContainer
    {
    }
}
