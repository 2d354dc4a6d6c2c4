using System;

namespace dalraRa.BACommon.Utilities.ProgressHelper
{

    /// <summary>Used by dalraRa/BACommon/Utilities/ProgressHelper/BaseAction.cs, dalraRa/BACommon/Utilities/ProgressHelper/ProgressHandler.cs.</summary>
    public interface IAction
    {
        event ActionProgressChanged ProgressChanged;
        event ActionStarted Started;
    }
}
