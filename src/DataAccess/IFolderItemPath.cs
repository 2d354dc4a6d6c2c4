namespace dalraRa.Common.DataAccess
{
    /// <summary>
    /// Workspace, project and (optional) item names that locate an item in the repository.
    /// </summary>
    public interface IFolderItemPath
    {
        string Item { get; set; }
        string Project { get; set; }
        string Workspace { get; set; }
    }
}
