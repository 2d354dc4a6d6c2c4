using dalraRa.Common;

// The pattern a table report template is laid out by: sections, row and column headers, and the
// value cells with their formats.
namespace ReportPatternSchema
{
    public enum PatternElementType
    {
        Section,
        RowHeader,
        ColHeader,
    }

    public class PatternElement
    {
        public PatternElementType ElementType { get; set; }
    }

    /// <summary>
    /// A section of cells, with its title.
    /// </summary>
    public class CellsSection : PatternElement
    {
        public CellsSection()
        {
            ElementType = PatternElementType.Section;
        }

        public string Text { get; set; }
    }

    /// <summary>
    /// A row or column header.
    /// </summary>
    public class PatternHeader : PatternElement
    {
        public string Heading { get; set; }
    }

    /// <summary>
    /// A value cell of the pattern.
    /// </summary>
    public class Value
    {
        /// <summary>
        /// The axes whose headings the cell takes automatically.
        /// </summary>
        public AutoHeadingEnum AutoHeadingType { get; set; }

        /// <summary>
        /// The cell's format.
        /// </summary>
        public dalraRa.Common.CellValueFormat ValueFormat { get; set; }
    }
}
