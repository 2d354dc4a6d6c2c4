using System;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by LocatorManager.cs, LocatorUtilities.cs.</summary>
    public interface IBALocatorManagerProvider
    {
        IBALocatorManager GetLocatorManager();
    }
}
