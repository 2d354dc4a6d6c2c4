using System;

namespace dalraRa.Common
{

    /// <summary>Used by ValueCell.cs.</summary>
    public enum AutoHeadingEnum
    {
        Row,
        Column,
    }
}
