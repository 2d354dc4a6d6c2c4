namespace BABusinessObjects
{
    /// <summary>
    /// The user-interface elements a host configuration switches off.
    /// </summary>
    public interface IDisabledUIElements
    {
    }

    public interface IDisabledUIElementsInfo
    {
    }
}
