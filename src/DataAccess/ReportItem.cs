using System;

namespace dalraRa.Common.DataAccess
{

    /// <summary>Used by DataAccess/FolderTypes.cs.</summary>
    public class ReportItem
    {
        public ReportItem(Folder folder) { }
    }
}
