using System;
using BDSLib;

namespace dalraRa.Common
{

    /// <summary>Used by ValueCell.cs.</summary>
    public class CellValueFormat
    {
        public object Clone() { throw new NotImplementedException(); }
        public string CustomName { get; set; }
        public string Formula { get; set; }
        public void Init(object value) { throw new NotImplementedException(); }
        public bool IsEmpty { get; set; }
        public bool IsValid { get; set; }
        public ValueCell ParentCell { get; set; }
        public void SetSumm(IBDSSummarization bDSSummarization, string name) { throw new NotImplementedException(); }
        public string Text { get; set; }
    }
}
