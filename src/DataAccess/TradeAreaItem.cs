namespace dalraRa.Common.DataAccess
{
    /// <summary>
    /// An item of a project's Trade Areas folder.
    /// </summary>
    public class TradeAreaItem : FolderItem
    {
        internal TradeAreaItem(Folder folder)
            : base(folder)
        {
        }

        /// <summary>
        /// Opens the trade area the path names, adding it when it does not exist yet.
        /// </summary>
        public static TradeAreaItem Open(IFolderItemPath path)
        {
            return (TradeAreaItem)Open(path, FolderTypes.TradeAreas);
        }
    }
}
