/*
 * Carries a progress value before and after a change as event data; both values are fixed by the
 * constructor, since their setters are private.
 */
using System;
using System.Windows.Forms;

namespace dalraRa.BACommon.Utilities.ProgressHelper
{
    public class ProgressChangedEventArgs : EventArgs
    {
        private int __oldProgress;
        private int __newProgress;

        public int OldProgress
        {
            get { return __oldProgress; }
            private set { __oldProgress = value; }
        }

        public int NewProgress
        {
            get { return __newProgress; }
            private set { __newProgress = value; }
        }

        /// <summary>
        /// Arguments are taken in old-then-new order.
        /// </summary>
        public ProgressChangedEventArgs(int oldProgress, int newProgress)
        {
            OldProgress = oldProgress;
            NewProgress = newProgress;
        }
    }
}
