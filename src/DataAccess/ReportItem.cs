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

        /// <summary>
        /// Opens the report the path names, adding it when it does not exist yet.
        /// </summary>
        public static ReportItem Open(IFolderItemPath path)
        {
            return (ReportItem)Open(path, FolderTypes.Reports);
        }
    }
}
