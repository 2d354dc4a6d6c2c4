using System;
using System.Windows.Forms;

namespace dalraRa.BACommon.Geocoding.Locators
{

    /// <summary>Used by LocatorUtilities.cs.</summary>
    public class LargeMessageForm
    {
        public void SetButtons(int index) { throw new NotImplementedException(); }
        public void SetText(string name, string name2, string name3) { throw new NotImplementedException(); }
        public DialogResult ShowDialog(IWin32Window win32Window) { throw new NotImplementedException(); }
        public DialogResult ShowDialog() { throw new NotImplementedException(); }
    }
}
