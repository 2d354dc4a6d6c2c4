using System;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;

namespace dalraRa.Common
{
    /// <summary>
    /// Settings kept in the current user's registry under BA_KEY_PATH:
    /// "GlobalProperties[\sub\path]" holds the global settings and "Datasets\&lt;dataset ID&gt;[\sub\path]"
    /// those of each dataset, one registry value per setting. The same tree in the local machine
    /// hive holds the installed defaults, and "Updates\&lt;name&gt;" there holds later changes to
    /// apply once to every user.
    /// </summary>
    public static class BARegistryUtilities
    {
        public static readonly string BA_KEY_PATH = IOUtilities.REG_PATH_BA;
        public const string BA_GLOBAL_PROPERTIES_KEY_NAME = "GlobalProperties";
        public const RegistryRoots BA_REG_ROOT_GLOBAL_PROPERTIES = RegistryRoots.CURRENT_USER;

        private const string DatasetsKeyName = "Datasets";
        private const string UpdatesKeyName = "Updates";
        private const string DemoCalcSettingsKeyName = "DemoCalcSettings";
        private const string CurrentDatasetProperty = "Default Dataset ID";
        private static readonly string GlobalPath = BA_KEY_PATH + @"\" + BA_GLOBAL_PROPERTIES_KEY_NAME;
        private static readonly string DatasetsPath = BA_KEY_PATH + @"\" + DatasetsKeyName;

        /// <summary>Taken before this process writes anything.</summary>
        private static readonly bool s_firstRun = !KeyExists(Registry.CurrentUser, GlobalPath);

        /// <summary>True when the user had no settings when this process started.</summary>
        public static bool IsCurrentUserFirstRun
        {
            get { return s_firstRun; }
        }

        public static object GetGlobalProperty(string name)
        {
            return GetValue(BA_REG_ROOT_GLOBAL_PROPERTIES, GlobalPath, name);
        }

        public static object GetGlobalProperty(string subPropertyPath, string name)
        {
            return GetValue(BA_REG_ROOT_GLOBAL_PROPERTIES, Combine(GlobalPath, subPropertyPath), name);
        }

        /// <summary>The installed default of a global setting.</summary>
        public static object GetDefaultGlobalProperty(string name)
        {
            return GetValue(RegistryRoots.LOCAL_MACHINE, GlobalPath, name);
        }

        /// <summary>Writes the setting (a null value removes it); false when the registry refuses.</summary>
        public static bool SetGlobalProperty(string name, object value)
        {
            return TryWrite(GlobalPath, name, value);
        }

        public static bool SetGlobalProperty(string subPropertyPath, string name, object value)
        {
            return TryWrite(Combine(GlobalPath, subPropertyPath), name, value);
        }

        public static bool DeleteGlobalSubKey(string subPropertyPath)
        {
            return TryDeleteTree(Combine(GlobalPath, subPropertyPath));
        }

        /// <summary>A setting of the current dataset (global "Default Dataset ID"); null when none is set.</summary>
        public static object GetDatasetProperty(string name)
        {
            string datasetID = GetGlobalProperty(CurrentDatasetProperty) as string;
            return string.IsNullOrEmpty(datasetID) ? null : GetDatasetProperty(datasetID, name);
        }

        /// <summary>datasetPath is a dataset ID, optionally followed by a sub-key path.</summary>
        public static object GetDatasetProperty(string datasetPath, string name)
        {
            return GetValue(RegistryRoots.CURRENT_USER, Combine(DatasetsPath, datasetPath), name);
        }

        public static bool SetDatasetProperty(string datasetPath, string name, object value)
        {
            return TryWrite(Combine(DatasetsPath, datasetPath), name, value);
        }

        public static bool DeleteDatasetsSubKey(string datasetPath)
        {
            return TryDeleteTree(Combine(DatasetsPath, datasetPath));
        }

        /// <summary>A value of any key; null when the key or the value is missing.</summary>
        public static object GetValue(RegistryRoots root, string keyPath, string valueName)
        {
            using (RegistryKey key = OpenRoot(root).OpenSubKey(keyPath))
            {
                return key == null ? null : key.GetValue(valueName);
            }
        }

        public static void SetValue(RegistryRoots root, string keyPath, string valueName, string value)
        {
            using (RegistryKey key = OpenRoot(root).CreateSubKey(keyPath))
            {
                key.SetValue(valueName, value);
            }
        }

        /// <summary>
        /// Applies, once for this user, each change set installed under the machine's "Updates" key,
        /// and records its name in the user's "Updates" key.
        /// </summary>
        public static void UpdateRegistryFromUpdates()
        {
            using (RegistryKey updates = Registry.LocalMachine.OpenSubKey(Combine(BA_KEY_PATH, UpdatesKeyName)))
            {
                if (updates == null)
                    return;
                using (RegistryKey user = Registry.CurrentUser.CreateSubKey(BA_KEY_PATH))
                using (RegistryKey applied = user.CreateSubKey(UpdatesKeyName))
                {
                    foreach (string name in updates.GetSubKeyNames().Where(n => applied.GetValue(n) == null).OrderBy(n => n, StringComparer.Ordinal))
                    {
                        using (RegistryKey update = updates.OpenSubKey(name))
                        {
                            CopyTree(update, user, true);
                        }
                        applied.SetValue(name, DateTime.Now.ToString("s", CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>
        /// On the user's first run, gives the user the installed defaults (values already set, by
        /// an update for instance, are kept).
        /// </summary>
        public static void CopyDefaultParametersIfNeeded()
        {
            if (!s_firstRun)
                return;
            CopyFromMachine(GlobalPath, false);
            CopyFromMachine(DatasetsPath, false);
            Registry.CurrentUser.CreateSubKey(GlobalPath).Close();
        }

        /// <summary>
        /// Makes an installed dataset current when the current one is unset or no longer installed.
        /// </summary>
        public static void ChangeCurrentDatasetAtStartupIfNeeded()
        {
            string[] datasets = SubKeyNames(Registry.CurrentUser, DatasetsPath)
                .Union(SubKeyNames(Registry.LocalMachine, DatasetsPath), StringComparer.OrdinalIgnoreCase)
                .ToArray();
            string current = GetGlobalProperty(CurrentDatasetProperty) as string;
            if (datasets.Length > 0 && !datasets.Contains(current, StringComparer.OrdinalIgnoreCase))
                SetGlobalProperty(CurrentDatasetProperty, datasets[0]);
        }

        /// <summary>Gives the user the settings of datasets installed since the last run.</summary>
        public static void SynchronizeDatasets()
        {
            string[] userDatasets = SubKeyNames(Registry.CurrentUser, DatasetsPath);
            foreach (string dataset in SubKeyNames(Registry.LocalMachine, DatasetsPath))
            {
                if (!userDatasets.Contains(dataset, StringComparer.OrdinalIgnoreCase))
                    CopyFromMachine(Combine(DatasetsPath, dataset), true);
            }
        }

        /// <summary>
        /// Adds to each dataset of the user the demographic-calculation settings of hierarchies
        /// installed since the last run, keeping the user's own values.
        /// </summary>
        public static void SynchronizeHierarchySettings()
        {
            foreach (string dataset in SubKeyNames(Registry.CurrentUser, DatasetsPath))
                CopyFromMachine(Combine(Combine(DatasetsPath, dataset), DemoCalcSettingsKeyName), false);
        }

        private static RegistryKey OpenRoot(RegistryRoots root)
        {
            switch (root)
            {
                case RegistryRoots.LOCAL_MACHINE:
                    return Registry.LocalMachine;
                case RegistryRoots.LOCAL_MACHINE_x64:
                    return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                default:
                    return Registry.CurrentUser;
            }
        }

        private static string Combine(string keyPath, string subPath)
        {
            return string.IsNullOrEmpty(subPath) ? keyPath : keyPath + @"\" + subPath.Trim('\\');
        }

        private static bool KeyExists(RegistryKey root, string keyPath)
        {
            using (RegistryKey key = root.OpenSubKey(keyPath))
            {
                return key != null;
            }
        }

        private static string[] SubKeyNames(RegistryKey root, string keyPath)
        {
            using (RegistryKey key = root.OpenSubKey(keyPath))
            {
                return key == null ? new string[0] : key.GetSubKeyNames();
            }
        }

        private static bool TryWrite(string keyPath, string name, object value)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyPath))
                {
                    if (value == null)
                        key.DeleteValue(name, false);
                    else if (value is int || value is string || value is string[] || value is byte[])
                        key.SetValue(name, value);
                    else
                        key.SetValue(name, Convert.ToString(value));
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.Trace(e.ToString());
                return false;
            }
        }

        private static bool TryDeleteTree(string keyPath)
        {
            try
            {
                Registry.CurrentUser.DeleteSubKeyTree(keyPath, false);
                return true;
            }
            catch (Exception e)
            {
                Logger.Trace(e.ToString());
                return false;
            }
        }

        /// <summary>Copies a key of the machine hive to the same path of the user's hive.</summary>
        private static void CopyFromMachine(string keyPath, bool overwrite)
        {
            using (RegistryKey source = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                if (source == null)
                    return;
                using (RegistryKey target = Registry.CurrentUser.CreateSubKey(keyPath))
                {
                    CopyTree(source, target, overwrite);
                }
            }
        }

        private static void CopyTree(RegistryKey source, RegistryKey target, bool overwrite)
        {
            foreach (string name in source.GetValueNames())
            {
                if (overwrite || target.GetValue(name) == null)
                    target.SetValue(name, source.GetValue(name), source.GetValueKind(name));
            }
            foreach (string name in source.GetSubKeyNames())
            {
                using (RegistryKey sourceChild = source.OpenSubKey(name))
                using (RegistryKey targetChild = target.CreateSubKey(name))
                {
                    CopyTree(sourceChild, targetChild, overwrite);
                }
            }
        }
    }
}
