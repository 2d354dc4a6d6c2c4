/*
 * Declares what the code expects from the host: the loaded extension with its active project,
 * dataset, analysis extent and data query; the portal sign-in helper with its token and locator
 * calls; and locator managers that hand out a default geocoding locator or one named by a string.
 */
using BACommonInterfacesLib;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace dalraRa.BAInterfaces
{
    /// <summary>
    /// The extension the host loads: active project, current dataset and analysis extent.
    /// </summary>
    public interface IBAExtension
    {
        IBAProject ActiveProject { get; }
        IGeometry AnalysisExtent { get; }
        IDSDataset CurrentDataset { get; }
        IDataQuery DataQueryObject { get; }
    }

    /// <summary>
    /// Sign-in to the portal, as the host's native helper offers it.
    /// </summary>
    public interface IBAAGOUtilities
    {
        string AGOUserName { get; }
        string Portal { get; }
        bool UseSSL { get; }
        IEnumLocatorName DefaultLocatorNames { get; }
        void GetToken(out string token, bool showSignInUI, out bool ssl, out bool isOrganizational, out string referer);
        void SignOut();
        /// <summary>
        /// Both answers come back only through out parameters; the method itself returns nothing.
        /// </summary>
        void IsPortalLocatorName(ILocatorName locatorName, out bool isPortalLocator, out bool isSearchBBOXSupported);
        void ApplyPortalSignOnProperties(ILocator locator, bool apply, out ILocator signedLocator);
    }

    public interface IBAComponentProcess
    {
    }

    public interface IBAComponentProcess2
    {
    }

    public interface IBALocatorManager
    {
        ILocator GetDefaultLocator();
    }

    /// <summary>
    /// Adds lookup by string to the default-locator contract. Since the provider's
    /// GetLocatorManager returns the base type, a caller must test for or cast to this interface
    /// before it can use GetLocatorFromString.
    /// </summary>
    public interface IBALocatorManager2 : IBALocatorManager
    {
        ILocator GetLocatorFromString(string locatorString);
    }

    public interface IBALocatorManagerProvider
    {
        IBALocatorManager GetLocatorManager();
    }

    public interface IBAVariable
    {
    }
}
