using System;
using System.Drawing;

namespace dalraRa.Common
{

    /// <summary>Used by HeaderCell.cs, TemplateObjects.cs, ValueCell.cs.</summary>
    public class Cell
    {
        public Cell(CellTypeEnum cellTypeEnum, string name, string name2) { }
        public Cell(string name, string name2) { }
        public virtual KnownColor BackColor { get; set; }
        public CellTypeEnum CellType { get; set; }
        public virtual object Clone() { throw new NotImplementedException(); }
        public virtual KnownColor ForeColor { get; set; }
        public virtual string Formula { get; set; }
        public bool IsEmpty { get; set; }
        public string m_default { get; set; }
        public string m_text { get; set; }
        public object Name { get; set; }
    }
}
