using System;
using dalraRa.Common;

namespace BAOReportCommon
{

    /// <summary>Used by BAOUtilities.cs.</summary>
    public class BAOPolygonDataContract
    {
        public BAOPolygonDataContract(BAOPolygon bAOPolygon) { }
    }
}
