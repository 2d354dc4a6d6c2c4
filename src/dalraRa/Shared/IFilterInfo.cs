namespace dalraRa.Shared
{
    /// <summary>
    /// Something a list can be filtered on by its search keywords (null when it has none).
    /// </summary>
    public interface IFilterInfo
    {
        string[] Keywords { get; }
    }
}
