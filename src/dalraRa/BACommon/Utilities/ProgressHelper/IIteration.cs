using System;

namespace dalraRa.BACommon.Utilities.ProgressHelper
{

    /// <summary>Used by dalraRa/BACommon/Utilities/ProgressHelper/Iteration.cs.</summary>
    public interface IIteration
    {
    }
}
