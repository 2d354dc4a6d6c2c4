namespace dalraRa.Shared
{
    /// <summary>
    /// Values a data collection calculated for one feature.
    /// </summary>
    public interface IDataCollectionCalcResult
    {
        int ObjectID { get; }

        double Value(string variableName);
    }
}
