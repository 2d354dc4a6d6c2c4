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
    }
}
