using System;

namespace dalraRa.BACommon.Utilities.ProgressHelper
{

    /// <summary>Used by dalraRa/BACommon/Utilities/ProgressHelper/SingleAction.cs.</summary>
    public interface ISingleAction
    {
    }
}
