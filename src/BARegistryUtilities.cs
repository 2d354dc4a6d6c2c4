using System;

namespace dalraRa.Common
{

    /// <summary>Used by BADatasetProperties.cs, BAGlobalProperties.cs, BAPropertiesUtilities.cs, GeocodingUtilities.cs, GlobalProperties.cs, LicenseCheckerForRequiredLayers.cs, NWDataset.cs, NWDataset2.cs, Utilities.cs.</summary>
    public class BARegistryUtilities
    {
        public static object BA_GLOBAL_PROPERTIES_KEY_NAME { get; set; }
        public static string BA_KEY_PATH { get; set; }
        public static RegistryRoots BA_REG_ROOT_GLOBAL_PROPERTIES { get; set; }
        public static void ChangeCurrentDatasetAtStartupIfNeeded() { throw new NotImplementedException(); }
        public static void CopyDefaultParametersIfNeeded() { throw new NotImplementedException(); }
        public static bool DeleteDatasetsSubKey(string name) { throw new NotImplementedException(); }
        public static bool DeleteGlobalSubKey(string name) { throw new NotImplementedException(); }
        public static object GetDatasetProperty(string name, string name2) { throw new NotImplementedException(); }
        public static object GetDatasetProperty(string name) { throw new NotImplementedException(); }
        public static object GetDefaultGlobalProperty(string name) { throw new NotImplementedException(); }
        public static object GetGlobalProperty(string name) { throw new NotImplementedException(); }
        public static object GetGlobalProperty(string name, string name2) { throw new NotImplementedException(); }
        public static object GetValue(object value, string name, string name2) { throw new NotImplementedException(); }
        public static bool IsCurrentUserFirstRun { get; set; }
        public static bool SetDatasetProperty(string name, string name2, object value) { throw new NotImplementedException(); }
        public static bool SetGlobalProperty(string name, object value) { throw new NotImplementedException(); }
        public static bool SetGlobalProperty(string name, string name2, object value) { throw new NotImplementedException(); }
        public static void SetValue(object value, string name, string name2, string name3) { throw new NotImplementedException(); }
        public static void SynchronizeDatasets() { throw new NotImplementedException(); }
        public static void SynchronizeHierarchySettings() { throw new NotImplementedException(); }
        public static void UpdateRegistryFromUpdates() { throw new NotImplementedException(); }
    }
}
