using System;

namespace dalraRa.Common
{

    /// <summary>Used by HeaderCell.cs, ValueCell.cs.</summary>
    public enum CellTypeEnum
    {
        Value,
        RingValue,
        Empty,
        SectionHeader,
        RowHeader,
        ColHeader,
    }
}
