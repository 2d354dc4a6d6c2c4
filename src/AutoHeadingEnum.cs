using System;

namespace dalraRa.Common
{
    /// <summary>
    /// Axes on which a report value gets its heading automatically; the values combine as flags.
    /// </summary>
    [Flags]
    public enum AutoHeadingEnum
    {
        None = 0,
        Row = 1,
        Column = 2,
    }
}
