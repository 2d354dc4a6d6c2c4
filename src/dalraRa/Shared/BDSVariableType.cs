namespace dalraRa.Shared
{
    /// <summary>
    /// Kind of a data set variable.
    /// </summary>
    public enum BDSVariableType
    {
        Summary,
        Average,
        Median,
        Category,
        Quantitative,
        Rate,
    }
}
