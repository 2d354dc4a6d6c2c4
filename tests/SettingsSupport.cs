using System;
using System.Collections.Generic;
using System.IO;
using BADatasetsManagerLib;
using Microsoft.Win32;

namespace dalraRa.Common.Tests
{
    /// <summary>
    /// What a settings test changes, put back on Dispose: global settings it set, registry trees it
    /// keeps, datasets it registered (and their registry keys), and its temporary folder.
    /// </summary>
    sealed class SettingsScope : IDisposable
    {
        readonly Dictionary<string, object> m_saved = new Dictionary<string, object>();
        readonly List<DSDataset> m_datasets = new List<DSDataset>();
        readonly List<Action> m_restore = new List<Action>();
        string m_folder;

        /// <summary>Empties a key of the user's registry for the test and puts its tree back at the end.</summary>
        public void KeepTree(string keyPath)
        {
            Action restore = () => { };
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath))
            {
                if (key != null)
                    restore = Snapshot(key, keyPath);
            }
            Registry.CurrentUser.DeleteSubKeyTree(keyPath, false);
            m_restore.Add(() => { Registry.CurrentUser.DeleteSubKeyTree(keyPath, false); restore(); });
        }

        /// <summary>Deletes at the end the sub-keys of a user's registry key that the test added.</summary>
        public void DropNewKeys(string keyPath)
        {
            string[] before = SubKeyNames(keyPath);
            m_restore.Add(() =>
            {
                foreach (string name in SubKeyNames(keyPath))
                    if (Array.IndexOf(before, name) < 0)
                        Registry.CurrentUser.DeleteSubKeyTree(keyPath + @"\" + name, false);
            });
        }

        static string[] SubKeyNames(string keyPath)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath))
                return key == null ? new string[0] : key.GetSubKeyNames();
        }

        /// <summary>A new key of the machine's registry (as an installer writes), deleted at the end.</summary>
        public RegistryKey MachineKey(string keyPath)
        {
            m_restore.Add(() => Registry.LocalMachine.DeleteSubKeyTree(keyPath, false));
            return Registry.LocalMachine.CreateSubKey(keyPath);
        }

        static Action Snapshot(RegistryKey key, string keyPath)
        {
            Action restore = () => Registry.CurrentUser.CreateSubKey(keyPath).Close();
            foreach (string name in key.GetValueNames())
            {
                object value = key.GetValue(name);
                RegistryValueKind kind = key.GetValueKind(name);
                restore += () => { using (RegistryKey k = Registry.CurrentUser.CreateSubKey(keyPath)) k.SetValue(name, value, kind); };
            }
            foreach (string name in key.GetSubKeyNames())
                using (RegistryKey sub = key.OpenSubKey(name))
                    restore += Snapshot(sub, keyPath + @"\" + name);
            return restore;
        }

        public void SetGlobal(string name, object value)
        {
            if (!m_saved.ContainsKey(name))
                m_saved[name] = BARegistryUtilities.GetGlobalProperty(name);
            BARegistryUtilities.SetGlobalProperty(name, value);
        }

        /// <summary>A dataset of a new ID that the dataset manager lists.</summary>
        public string AddDataset()
        {
            var dataset = new DSDataset { ID = "ds_" + Guid.NewGuid().ToString("N") };
            m_datasets.Add(dataset);
            DSManagerFactoryClass.Datasets.Add(dataset);
            return dataset.ID;
        }

        /// <summary>A dataset made current, as the "Default Dataset ID" setting names it.</summary>
        public string AddCurrentDataset()
        {
            string id = AddDataset();
            SetGlobal("Default Dataset ID", id);
            bool notAvailable = DatasetUtilities.bDatasetNotAvailable;
            DatasetUtilities.bDatasetNotAvailable = false;
            m_restore.Add(() => DatasetUtilities.bDatasetNotAvailable = notAvailable);
            return id;
        }

        public string Folder
        {
            get { return m_folder ?? (m_folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName); }
        }

        /// <summary>A file with the given text, its folders made as needed.</summary>
        public string WriteFile(string relativePath, string text)
        {
            string path = Path.Combine(Folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        public void Dispose()
        {
            m_restore.ForEach(restore => restore());
            foreach (var pair in m_saved)
                BARegistryUtilities.SetGlobalProperty(pair.Key, pair.Value);
            foreach (var dataset in m_datasets)
            {
                DSManagerFactoryClass.Datasets.Remove(dataset);
                BARegistryUtilities.DeleteDatasetsSubKey(dataset.ID);
            }
            if (m_folder != null)
                IOUtilities.DeleteDirectory(m_folder);
        }
    }
}
