using System;

namespace dalraRa.Common
{
	/// <summary>
	/// Exception class that replaces COM interop exception that all BA geoprocessing functions and 
	/// component fire. This exception class gives the ability to specify higher level of the geoprocessing
	/// error id.
	/// </summary>
	public class BAGPException : BAException
	{
		/// <summary>
		/// This constructor initializes the exception data from a GP Function error id.
		/// </summary>
		/// <param name="id">GP Function Error Id</param>
		public BAGPException(int id, Exception inner, string[] arguments)
			: base(GPFunctionUtilities.FormatMessage(id, arguments), inner, id)
		{ }

		/// <summary>
		/// This constructor initializes the exception data from a GP Function error id.
		/// </summary>
		/// <param name="id">GP Function Error Id</param>
		public BAGPException(int id, Exception inner, string arg1, string arg2)
			: base(GPFunctionUtilities.FormatMessage(id, arg1, arg2), inner, id)
		{ }

		/// <summary>
		/// This constructor initializes the exception data from a GP Function error id.
		/// </summary>
		/// <param name="id">GP Function Error Id</param>
		public BAGPException(int id, Exception inner, string arg1)
			: base(GPFunctionUtilities.FormatMessage(id, arg1), inner, id)
		{ }

		/// <summary>
		/// This constructor initializes the exception data from a GP Function error Id.
		/// </summary>
		/// <param name="id">GP Function Error Id</param>
		public BAGPException(int id, Exception inner)
			: base(GPFunctionUtilities.GetMessage(id), inner, id)
		{
		}

		/// <summary>
		/// This constructor initializes the exception data from a GP Function error id.
		/// </summary>
		/// <param name="id">GP Function Error Id</param>
		public BAGPException(int id) 
			: base(GPFunctionUtilities.GetMessage(id), null, id)
        {
        }

		/// <summary>
		/// This constructor initializes the exception data from a string and an inner exception.
		/// </summary>
		/// <param name="text">A text ID or a GP Function Error ID</param>
		public BAGPException(string text, int id, Exception inner) : base(text, inner, id)
		{ }

		/// <summary>
		/// This constructor initializes the exception data from a string.
		/// </summary>
		/// <param name="text">A text ID or a GP Function Error ID</param>
		public BAGPException(string text, int id) : base(text, null, id)
		{ }
	}

	/// <summary>
	/// Exception that is used for reporting errors that happen in BA functionality during GP Function call.
	/// Different from BAGPException (even though the hierarchy is the same) this excetion sends additional
	/// information which can be used by the desktop application.
	/// </summary>
	public class BAGPUserInfoException : BAUserInfoException
	{
		/// <summary>
		/// This constructor initializes the exception data from a GP Function error id.
		/// </summary>
		/// <param name="id">GP Function Error Id</param>
		public BAGPUserInfoException(int id, Exception inner, string[] arguments)
			: base(GPFunctionUtilities.FormatMessage(id, arguments), inner, id)
		{ }

		/// <summary>
		/// This constructor initializes the exception data from a GP Function error id.
		/// </summary>
		/// <param name="id">GP Function Error Id</param>
		public BAGPUserInfoException(int id, Exception inner, string arg1, string arg2)
			: base(GPFunctionUtilities.FormatMessage(id, arg1, arg2), inner, id)
		{ }

		/// <summary>
		/// This constructor initializes the exception data from a GP Function error id.
		/// </summary>
		/// <param name="id">GP Function Error Id</param>
		public BAGPUserInfoException(int id, Exception inner, string arg1) 
			: base(GPFunctionUtilities.FormatMessage(id, arg1), inner, id)
		{ }

		/// <summary>
		/// This constructor initializes the exception data from a GP Function error Id.
		/// </summary>
		/// <param name="id">GP Function Error Id</param>
		public BAGPUserInfoException(int id, Exception inner)
			: base(GPFunctionUtilities.GetMessage(id), inner, id)
		{
		}

		/// <summary>
		/// This constructor initializes the exception data from a GP Function error id.
		/// </summary>
		/// <param name="id">GP Function Error Id</param>
		public BAGPUserInfoException(int id) 
			: base(GPFunctionUtilities.GetMessage(id), null, id)
        {
        }

		/// <summary>
		/// This constructor initializes the exception data from a string and an inner exception.
		/// </summary>
		/// <param name="text">A text ID or a GP Function Error ID</param>
		public BAGPUserInfoException(string text, int id, Exception inner)
			: base(text, inner, id)
		{ }

		/// <summary>
		/// This constructor initializes the exception data from a string.
		/// </summary>
		/// <param name="text">A text ID or a GP Function Error ID</param>
		public BAGPUserInfoException(string text, int id)
			: base(text, null, id)
		{ }
	}
}
