namespace dalraRa.Common.DataAccess
{
    /// <summary>
    /// An item of a project's Reports folder.
    /// </summary>
    public class ReportItem : FolderItem
    {
        internal ReportItem(Folder folder)
            : base(folder)
        {
        }
    }
}
