using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessing;

namespace dalraRa.Common
{
	/// <summary>
	/// The generic Business Analyst exception.
	/// </summary>
	internal class BAOnlineException : BAUserInfoException
	{
		public BAOnlineException(string message, Exception inner, int errorCode)
			: base(message, inner)
		{
			this.HResult = errorCode;
		}
	}

	/// <summary>
	/// Generic business analyst exception with a specific HResult determined by the constructor.
	/// </summary>
	public class AGOException : BAUserInfoException
	{
		public AGOException(string message, Exception inner, int errorCode)
			: base(message, inner)
		{
			this.HResult = errorCode;
		}
	}

	public class NotImplementedForServerRepositoryException : NotImplementedException
	{
		public NotImplementedForServerRepositoryException()
			: base("The operation is not implemented for new Server Repository") { }
	}

}
