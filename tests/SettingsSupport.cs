using System;
using System.Collections.Generic;
using System.IO;
using BADatasetsManagerLib;

namespace dalraRa.Common.Tests
{
    /// <summary>
    /// What a settings test changes, put back on Dispose: global settings it set, datasets it
    /// registered (and their registry keys), and its temporary folder.
    /// </summary>
    sealed class SettingsScope : IDisposable
    {
        readonly Dictionary<string, object> m_saved = new Dictionary<string, object>();
        readonly List<DSDataset> m_datasets = new List<DSDataset>();
        string m_folder;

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
            foreach (var pair in m_saved)
                BARegistryUtilities.SetGlobalProperty(pair.Key, pair.Value);
            foreach (var dataset in m_datasets)
            {
                DSManagerFactoryClass.Datasets.Remove(dataset);
                BARegistryUtilities.DeleteDatasetsSubKey(dataset.ID);
            }
            if (m_folder != null)
                Directory.Delete(m_folder, true);
        }
    }
}
