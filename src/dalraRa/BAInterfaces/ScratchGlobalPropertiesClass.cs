using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by BAGlobalProperties.cs.</summary>
    public class ScratchGlobalPropertiesClass
    {
    }
}
