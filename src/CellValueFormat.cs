using System;
using System.Xml.Serialization;
using BDSLib;

namespace dalraRa.Common
{
    /// <summary>
    /// What a report value cell shows: the variable (its formula and display text) and the heading
    /// the template gives it.
    /// </summary>
    public class CellValueFormat : ICloneable
    {
        private string m_formula = "";
        private string m_text = "";
        private string m_customName = "";

        /// <summary>The variable's field name, as the report calculates it; empty for no variable.</summary>
        [XmlAttribute("formula")]
        public string Formula
        {
            get { return m_formula; }
            set { m_formula = value ?? ""; }
        }

        /// <summary>The variable's alias.</summary>
        [XmlAttribute("text")]
        public string Text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        /// <summary>The heading given in the template; shown in place of Text when set.</summary>
        [XmlAttribute("customName")]
        public string CustomName
        {
            get { return m_customName; }
            set { m_customName = value ?? ""; }
        }

        [XmlIgnore]
        public ValueCell ParentCell { get; set; }

        [XmlIgnore]
        public bool IsEmpty
        {
            get { return m_formula.Length == 0; }
        }

        /// <summary>A formula that no variable stands behind (no text for it) is not valid.</summary>
        [XmlIgnore]
        public bool IsValid
        {
            get { return !IsEmpty && m_text.Length > 0; }
        }

        /// <summary>Takes the variable and heading of another format; null clears this one.</summary>
        public void Init(CellValueFormat source)
        {
            Formula = source == null ? "" : source.Formula;
            Text = source == null ? "" : source.Text;
            CustomName = source == null ? "" : source.CustomName;
        }

        /// <summary>Shows the summarization (none when null) under the given heading.</summary>
        public void SetSumm(IBDSSummarization summarization, string heading)
        {
            Formula = summarization == null ? "" : (string.IsNullOrEmpty(summarization.FieldName) ? summarization.Name : summarization.FieldName);
            Text = summarization == null ? "" : (string.IsNullOrEmpty(summarization.Alias) ? summarization.Name : summarization.Alias);
            CustomName = heading;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
