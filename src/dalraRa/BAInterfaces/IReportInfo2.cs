using System;
using BAInterfaces;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by ReportMetadata.cs.</summary>
    public interface IReportInfo2 : IReportInfo
    {
    }
}
