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

        /// <summary>Opens the report at the path, adding it when the folder has none of that name.</summary>
        public static ReportItem Open(IFolderItemPath path)
        {
            return (ReportItem)Open(path, FolderTypes.Reports);
        }
    }
}
