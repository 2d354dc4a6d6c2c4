using System;

namespace dalraRa.BACommon.Utilities.ProgressHelper
{

    /// <summary>Used by dalraRa/BACommon/Utilities/ProgressHelper/BaseAction.cs.</summary>
    public delegate void ActionStarted(object sender, EventArgs eventArgs);
}
