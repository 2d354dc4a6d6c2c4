using System;
using dalraRa.Common;

namespace ReportPatternSchema
{

    /// <summary>Used by HeaderCell.cs.</summary>
    public class CellsSection
    {
        public string Text { get; set; }
    }
    /// <summary>Used by HeaderCell.cs.</summary>
    public class PatternElement
    {
        public PatternElementType ElementType { get; set; }
    }
    /// <summary>Used by HeaderCell.cs.</summary>
    public enum PatternElementType
    {
        Section,
        RowHeader,
        ColHeader,
    }
    /// <summary>Used by HeaderCell.cs.</summary>
    public class PatternHeader
    {
        public PatternElementType ElementType { get; set; }
        public string Heading { get; set; }
    }
    /// <summary>Used by Utilities.cs, ValueCell.cs.</summary>
    public class Value
    {
        public AutoHeadingEnum AutoHeadingType { get; set; }
        public string GetAsText() { throw new NotImplementedException(); }
        public object ValueFormat { get; set; }
    }
}
