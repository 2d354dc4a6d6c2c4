using System;

namespace dalraRa.BACommon.Utilities.ProgressHelper
{

    /// <summary>Used by dalraRa/BACommon/Utilities/ProgressHelper/BaseAction.cs.</summary>
    public delegate void ActionProgressChanged(object sender, ProgressChangedEventArgs progressChangedEventArgs);
}
