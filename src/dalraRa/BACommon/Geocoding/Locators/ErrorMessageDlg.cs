using System;
using System.Windows.Forms;

namespace dalraRa.BACommon.Geocoding.Locators
{

    /// <summary>Used by LocatorUtilities.cs.</summary>
    public class ErrorMessageDlg
    {
        public ErrorMessageDlg(Exception exception) { }
        public DialogResult ShowDialog(WindowObject windowObject) { throw new NotImplementedException(); }
        public bool TopMost { get; set; }
    }
}
