using System;
using System.Drawing;
using System.Xml.Serialization;

namespace dalraRa.Common
{
    /// <summary>
    /// A cell of a report template (see HeaderCell, ValueCell): its name, kind, shown text and the
    /// default text shown while it is empty. Written to the template's objects file by XmlSerializer.
    /// </summary>
    public abstract class Cell : ICloneable
    {
        protected string m_name = "";
        protected string m_text = "";
        protected string m_default = "";
        private CellTypeEnum m_cellType = CellTypeEnum.Empty;

        protected Cell()
        {
        }

        protected Cell(string name, string defaultText)
            : this(CellTypeEnum.Empty, name, defaultText)
        {
        }

        protected Cell(CellTypeEnum cellType, string name, string defaultText)
        {
            m_cellType = cellType;
            m_name = name ?? "";
            m_default = defaultText ?? "";
            m_text = m_default;
        }

        [XmlAttribute("name")]
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        [XmlAttribute("type")]
        public CellTypeEnum CellType
        {
            get { return m_cellType; }
            set { m_cellType = value; }
        }

        [XmlAttribute("default")]
        public string DefaultText
        {
            get { return m_default; }
            set { m_default = value ?? ""; }
        }

        [XmlIgnore]
        public string Text
        {
            get { return m_text; }
        }

        /// <summary>A cell shows its default text until something else is put in it.</summary>
        [XmlIgnore]
        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(m_text) || m_text == m_default; }
        }

        /// <summary>The formula behind the cell's value; header cells have none.</summary>
        [XmlIgnore]
        public virtual string Formula
        {
            get { return ""; }
        }

        public abstract KnownColor ForeColor { get; }

        public abstract KnownColor BackColor { get; }

        public abstract object Clone();
    }
}
