using System;

namespace dalraRa.Common
{

    /// <summary>Used by AGOUtilities.cs, BAOutputFormatTypes.cs, BaseGPFunction.2.cs, BaseGPFunction.3.cs, BaseGPFunction.cs, DBUtilities.cs, DataAccess/FolderTypes.cs, DemoCalcIndexManager.cs, FeatureLayerWrap.cs, GEClient/AGOServiceAreaSolver.cs, GPFunctionUtilities.cs, GeocodingUtilities.cs, GeomUtilities.cs, IOUtilities.cs, LocatorUtilities.cs, NWDataset.cs, NWDataset2.cs, ProgressorUtilities.cs, RendererUtilities.cs, TimeOfDayOptions.cs, Utilities.cs, WizardUtilities.cs.</summary>
    public class RMW
    {
        public static string GetStr(string name, object value) { throw new NotImplementedException(); }
        public static string GetStrAsIs(string name, Type type) { throw new NotImplementedException(); }
        public static string ReplaceCustAndStoreToAlias(string name) { throw new NotImplementedException(); }
    }
}
