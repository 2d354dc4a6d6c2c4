using System;

namespace dalraRa.Shared
{

    /// <summary>Used by SummaryTypes.cs.</summary>
    public class BDSVariableSummaryTypes
    {
    }
}
