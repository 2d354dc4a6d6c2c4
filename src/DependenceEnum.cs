namespace dalraRa.Common
{
    /// <summary>
    /// Place of a value cell in a primary/dependent link.
    /// </summary>
    public enum DependenceEnum
    {
        None,
        Primary,
        Dependent,
    }
}
