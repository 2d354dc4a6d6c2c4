namespace dalraRa.Common
{
    /// <summary>
    /// Storage of the server repository (GlobalProperties.ServerRepositoryType, parsed ignoring case).
    /// </summary>
    public enum RepositoryType
    {
        FileBased,
        FGDB,
        SDE,
    }
}
