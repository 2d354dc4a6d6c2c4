namespace dalraRa.Shared
{
    /// <summary>
    /// Kind of a data set variable.
    /// </summary>
    public enum BDSVariableType
    {
        Category,
        Quantitative,
        Rate,
    }
}
