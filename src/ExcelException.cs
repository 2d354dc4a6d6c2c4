using System;

namespace dalraRa.Common
{
	/// <summary>
	/// Exception raised when a spreadsheet operation fails.
	/// </summary>
	public class ExcelException : BAGPException
	{
        public ExcelException()
            : base(80272)
        {
        }
	}
}
