/*
 * Defines the exception for a user cancel, with a fixed message and HResult, plus a helper that
 * finds one nested inside another exception.
 */
using System;

namespace dalraRa.Common
{
	/// <summary>
	/// Exception raised when user decides to cancel operation.
	/// </summary>
	public class CancelException : BAException
	{
        public CancelException()
            :
            this(null)
        {
        }


        public CancelException(Exception innerException)
            : base("User Cancel", innerException)
        {
            HResult = -2147221230;
        }

        public static CancelException GetFromException(Exception e)
        {
            // Checks only the inner exceptions, not e itself, and returns the outermost
            // CancelException in the chain, or null if there is none.
            while (e.InnerException != null)
            {
                if (e.InnerException is CancelException)
                {
                    return (CancelException)e.InnerException;
                }
                e = e.InnerException;
            }

            return null;
        }

	}
}
