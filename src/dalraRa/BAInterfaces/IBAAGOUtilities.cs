using System;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.BAInterfaces
{

    /// <summary>Used by AGOUtilities.cs.</summary>
    public interface IBAAGOUtilities
    {
        string AGOUserName { get; }
        void ApplyPortalSignOnProperties(ILocator locator, bool flag, out ILocator locator2);
        IEnumLocatorName DefaultLocatorNames { get; }
        void GetToken(out string name, bool flag, out bool flag2, out bool flag3, out string name2);
        void IsPortalLocatorName(ILocatorName locatorName, out bool flag, out bool flag2);
        string Portal { get; }
        void SignOut();
        bool UseSSL { get; }
    }
}
