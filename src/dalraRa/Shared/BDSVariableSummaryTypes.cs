namespace dalraRa.Shared
{
    /// <summary>
    /// Base of the summary-type catalogue of data set variables (dalraRa.Common.SummaryTypes);
    /// the files use no member of it.
    /// </summary>
    public class BDSVariableSummaryTypes
    {
    }
}
