using System;
using System.Runtime.InteropServices;

namespace dalraRa.Shared
{
    /// <summary>
    /// Calls into the Windows user interface library, with the constants the callers pass.
    /// </summary>
    public static class Win32
    {
        public const int MB_YESNO = 0x4;
        public const int MB_ICONEXCLAMATION = 0x30;
        public const int IDYES = 6;
        public const int GWL_EXSTYLE = -20;
        public const int WS_EX_TOPMOST = 0x8;

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int MessageBox(IntPtr hWnd, string text, string caption, int type);

        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int index);
    }
}
