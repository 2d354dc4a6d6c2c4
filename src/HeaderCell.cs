using System.Drawing;
using System.Xml.Serialization;
using ReportPatternSchema;

namespace dalraRa.Common
{
    /// <summary>
    ///     Cell class for holding labels of Both header cells and section header cells.
    /// </summary>
    public class HeaderCell : Cell
    {
        //Text value of Heading Cell in pattern definition
        [XmlAttribute("heading")]
        public string Heading
        {
            get { return m_heading; }
            // Trim throws on null, so the heading can be cleared only with "", never with null.
            set { m_heading = value.Trim(); }
        }

        [XmlAttribute("text")]
        public new string Text
        {
            get { return m_text; }
            set
            {
                value = value.Trim();
                // Whitespace-only input trims to "" and falls back to the default label, so the
                // stored text is never empty unless the default is.
                m_text = value == "" ? m_default : value;
            }
        }

        //IsManaged from Heading Cell Element.
        public bool IsManaged
        {
            get { return m_isManaged; }
            set { m_isManaged = value; }
        }

        /// <summary>
        ///     Property set based on color value
        /// </summary>
        public override KnownColor ForeColor
        {
            // Colours depend only on IsEmpty, so a cell's appearance changes as soon as its
            // content does, without any stored colour.
            get { return IsEmpty ? KnownColor.Navy : KnownColor.Black; }
        }

        /// <summary>
        ///     Property set based on background color value
        /// </summary>
        public override KnownColor BackColor
        {
            get { return IsEmpty ? KnownColor.Window : KnownColor.AliceBlue; }
        }

        #region Private variables

        private string m_heading = "";
        private bool m_isManaged = true;

        #endregion

        /// <summary>
        ///     Constructor
        /// </summary>
        public HeaderCell()
        {
        }

        /// <summary>
        ///     Overload Constructor
        /// </summary>
        /// <param name="pElement">Pattern elemetn</param>
        /// <param name="name">Cell name as string</param>
        /// <param name="defaultText">Deafult test value as string.</param>
        public HeaderCell(PatternElement pElement, string name, string defaultText)
            : base(name, defaultText)
        {
            var type = pElement.ElementType;
            if (type == PatternElementType.Section)
            {
                CellType = CellTypeEnum.SectionHeader;
                // The Section element type is taken to mean the element is a CellsSection; any
                // other element with that type makes this cast throw.
                Heading = (((CellsSection) pElement).Text);
            }
            else
            {
                //shouldn't reach this
                CellType = CellTypeEnum.Empty;
            }
        }

        /// <summary>
        ///     Overload Constructor
        /// </summary>
        /// <param name="pHeader">Header pattern element</param>
        /// <param name="name">Cell name as string</param>
        /// <param name="defaultText">Deafult test value as string.</param>
        public HeaderCell(PatternHeader pHeader, string name, string defaultText)
            : base(name, defaultText)
        {
            switch (pHeader.ElementType)
            {
                case PatternElementType.RowHeader:
                    CellType = CellTypeEnum.RowHeader;
                    break;
                case PatternElementType.ColHeader:
                    CellType = CellTypeEnum.ColHeader;
                    break;
                default:
                    CellType = CellTypeEnum.Empty;
                    // Returning here leaves Heading at "" for any header that is neither a row nor
                    // a column header.
                    return;
            }
            //conditionally copy header info from pattern.
            Heading = (pHeader.Heading);
        }

        /// <summary>
        ///     Class Clone method
        /// </summary>
        /// <returns>Class Object</returns>
        public override object Clone()
        {
            // MemberwiseClone copies IsManaged, CellType and the rest of the state, so only the
            // strings are reassigned below.
            var rtnCell = MemberwiseClone() as HeaderCell;

            // Assigning through the Text setter re-trims the value and replaces an empty string
            // with the default, so the clone keeps the same visible label as the source.
            rtnCell.Text = (string) rtnCell.Text.Clone();
            rtnCell.Heading = (string) rtnCell.Heading.Clone();

            return rtnCell;
        }
    }
}
