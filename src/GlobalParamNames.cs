/*
 * Holds two constant keys whose values contain spaces, unlike the PascalCase keys elsewhere.
 */
namespace dalraRa.Common
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public abstract class GlobalParamNames
    {
        public const string DATA_FORMAT = "Data Format";

        public const string DEFAULT_DISTANCE_UNITS = "Distance Units";
    }
}
