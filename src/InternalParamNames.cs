/*
 * Holds two constant keys; UNITS holds MeasureUnits, the same text as
 * GPFunctionsParamNames.IN_DISTANCE_UNIT.
 */
namespace dalraRa.Common
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public abstract class InternalParamNames
    {
        public const string UNITS = "MeasureUnits";

        public const string CACHED_PORTAL_TEMPLATES = "CachedPortalTemplates";
    }
}
