using System;

namespace dalraRa.Shared
{

    /// <summary>Used by LocatorUtilities.cs, Utilities.cs.</summary>
    public class Win32
    {
        public static dynamic GetWindowLong(IntPtr intPtr, object value) { throw new NotImplementedException(); }
        public static object GWL_EXSTYLE { get; set; }
        public static object IDYES { get; set; }
        public static dynamic MB_ICONEXCLAMATION { get; set; }
        public static dynamic MB_YESNO { get; set; }
        public static int MessageBox(IntPtr intPtr, object value, string name, object value2) { throw new NotImplementedException(); }
        public static dynamic WS_EX_TOPMOST { get; set; }
    }
}
