namespace dalraRa.Common.DataAccess
{
    /// <summary>
    /// An item of a project's Trade Areas folder: a trade-area layer and the layers that go with it.
    /// </summary>
    public class TradeAreaItem : MultiLayerItem
    {
        internal TradeAreaItem(Folder folder)
            : base(folder)
        {
        }

        /// <summary>Opens the trade area at the path, adding it when the folder has none of that name.</summary>
        public static TradeAreaItem Open(IFolderItemPath path)
        {
            return (TradeAreaItem)Open(path, FolderTypes.TradeAreas);
        }
    }
}
