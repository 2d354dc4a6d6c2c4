using System;

namespace dalraRa.Common
{
	/// <summary>
	/// Exception raised when a spreadsheet operation fails.
	/// </summary>
	public class ExcelException : BAGPException
	{
        public ExcelException()
            : base(GPMessageIDs.GPM_EXCEL_EXCEPTION)
        {
        }
	}
}
