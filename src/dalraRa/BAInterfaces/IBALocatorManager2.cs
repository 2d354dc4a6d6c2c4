using System;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by LocatorManager.cs, LocatorUtilities.cs.</summary>
    public interface IBALocatorManager2 : IBALocatorManager
    {
        ILocator GetLocatorFromString(string name);
    }
}
