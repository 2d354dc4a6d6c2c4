using System;
using System.Runtime.InteropServices;

namespace dalraRa.Common
{
	/// <summary>
	/// Lazily creates one cursor through the supplied factory and hands out fresh cursors on
	/// request; the factory is shared by every clone.
	/// </summary>
	public class ClonableCursorProvider<TCursor> where TCursor : class
	{
		private Func<TCursor> cursorMaker_;
        private TCursor cursor_;

		/// <summary>
		/// Initializes a new instance of the <see cref="ClonableCursorProvider"/> class.
		/// </summary>
		/// <param name="cursorMaker">The cursor maker.</param>
		public ClonableCursorProvider( Func<TCursor> cursorMaker )
		{
			cursorMaker_ = cursorMaker;
		}

		/// <summary>
		/// Gets the cursor.
		/// </summary>
		/// <value>The cursor.</value>
		public TCursor Cursor 
		{
			get
			{
				// The factory runs on first access only; later reads return the same instance,
				// including a null result, which is retried on the next read.
				if ( cursor_ == null ) 
				{
					cursor_ = cursorMaker_();
				}
				return cursor_;				
			}
		}
		
		/// <summary>
		/// Clones the cursor.
		/// </summary>
		/// <returns>Copy of the cursor.</returns>
		public TCursor CloneCursor()
		{
			// to create another cursor, we create a new provider, which doesn't have the cursor loaded automatically
			return Clone().Cursor;
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public ClonableCursorProvider<TCursor> Clone()
		{
			// A clone shares the factory but not the cursor, so its Cursor property builds a new
			// cursor independent of this one.
			return new ClonableCursorProvider<TCursor>( cursorMaker_ );
		}

        /// <summary>
        /// Release the cursor
        /// </summary>
        public void Release()
        {
            // The field is not cleared, so a later Cursor read returns the released COM object
            // rather than building a new one.
            if (cursor_ != null && Marshal.IsComObject(cursor_))
                Marshal.ReleaseComObject(cursor_);
        }
	}
}
