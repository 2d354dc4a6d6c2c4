using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace dalraRa.Common
{
    /// <summary>
    /// This class is used to replace the mouse cursor with a Wait cursor. It will revert 
    /// to the original mouse cursor when the class is destroyed.
    /// </summary>
    [ComVisible(false)]
    public class WaitCursor : IDisposable
    {
        private Cursor saved;

        public WaitCursor()
        {
            saved = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// The finalizer runs on the finalizer thread, where resetting the cursor may not reach the
        /// UI thread.
        /// </summary>
        ~WaitCursor()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Restores the cursor saved when this object was created, so nested wait cursors must
            // be disposed in reverse order.
            System.Windows.Forms.Cursor.Current = saved;
            // Stops the finalizer from restoring the cursor again after Dispose.
            GC.SuppressFinalize(this);
        }
    }
}
