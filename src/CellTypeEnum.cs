namespace dalraRa.Common
{
    /// <summary>
    /// Kind of a report template cell.
    /// </summary>
    public enum CellTypeEnum
    {
        Empty,
        Value,
        RingValue,
        SectionHeader,
        RowHeader,
        ColHeader,
    }
}
