using System;

namespace dalraRa.BACommon.Utilities.ProgressHelper
{
    /// <summary>Raised when an action starts.</summary>
    public delegate void ActionStarted(object sender, EventArgs e);

    /// <summary>Raised when an action finishes.</summary>
    public delegate void ActionFinished(object sender, EventArgs e);

    /// <summary>Raised when an action's progress grows.</summary>
    public delegate void ActionProgressChanged(object sender, ProgressChangedEventArgs e);
}
