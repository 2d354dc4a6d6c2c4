/*
 * Offers a generic shortcut that wraps a cursor-making delegate in a ClonableCursorProvider.
 */
using System;

namespace dalraRa.Common
{
	public class CursorProvider
	{
		static public ClonableCursorProvider<TCursor> New<TCursor>(Func<TCursor> cursorMaker) where TCursor : class
		{			
			return new ClonableCursorProvider<TCursor>(cursorMaker);
		}
	}
}
