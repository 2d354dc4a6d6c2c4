/*
 * Wraps a native window handle as a WinForms IWin32Window so it can be passed wherever an owner
 * window is expected, such as the owner argument of dialog Show calls.
 */
using System;

namespace dalraRa
{
    /// <summary>
    /// Summary description for the WindowObject
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class WindowObject : System.Windows.Forms.IWin32Window
    {
        private IntPtr m_handle;

        public WindowObject(int hwnd)
        {
            m_handle = new IntPtr(hwnd);
        }

        public WindowObject(IntPtr handle)
        {
            m_handle = handle;
        }

        public IntPtr Handle
        {
            get { return m_handle; }
        }
    }
}
