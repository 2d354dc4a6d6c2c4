using System;

namespace dalraRa.Common
{

    /// <summary>Used by TaskProgress.cs.</summary>
    public delegate void DisplayProgressCallback(object sender, string name);
}
