namespace dalraRa.Shared
{
    /// <summary>
    /// A variable of a data set: its name, alias, category and kind.
    /// </summary>
    public interface IBDSVariable
    {
        string Name { get; }
        string Alias { get; }
        string Category { get; }
        BDSVariableType Type { get; }
    }
}
