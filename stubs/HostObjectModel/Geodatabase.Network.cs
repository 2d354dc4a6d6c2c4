// Stand-in for the GIS host's network datasets (the network dataset workspace extension of
// ESRI.ArcGIS.Geodatabase), which can't be had here. A network dataset named N of a workspace is
// kept as the text file N.nd in the workspace folder, one network attribute a line: its name, a
// comma, and its usage type (a member name of esriNetworkAttributeUsageType). Solving on the
// network is the host's engine and is not here.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    internal sealed class NetworkDatasets : IDatasetContainer2
    {
        public const string ExtensionID = "esriGeoDatabase.NetworkDatasetWorkspaceExtension";

        private readonly IWorkspace _workspace;

        public NetworkDatasets(IWorkspace workspace) { _workspace = workspace; }

        /// <summary>Fails, as the host does, when the folder has no network of that name.</summary>
        public IDataset get_DatasetByName(esriDatasetType type, string name)
        {
            string path = Path.Combine(_workspace.PathName, name + ".nd");
            if (type != esriDatasetType.esriDTNetworkDataset || !File.Exists(path))
                throw new COMException("No network dataset " + name + " in " + _workspace.PathName + ".");
            return new NetworkDataset(_workspace, name, File.ReadAllLines(path));
        }
    }

    internal sealed class NetworkDataset : INetworkDataset, IDataset, IDatasetComponent
    {
        private readonly INetworkAttribute[] _attributes;

        public NetworkDataset(IWorkspace workspace, string name, string[] lines)
        {
            Workspace = workspace;
            Name = name;
            _attributes = lines.Where(l => l.Trim().Length > 0).Select(l => (INetworkAttribute)new Attribute(l)).ToArray();
        }

        public string Name { get; private set; }
        public string BrowseName { get { return Name; } }
        public IWorkspace Workspace { get; private set; }
        /// <summary>No name object or properties are kept; the network is not deleted from here.</summary>
        public IName FullName { get { return null; } }
        public IPropertySet PropertySet { get { return new PropertySetClass() as IPropertySet; } }
        public bool CanDelete() { return false; }
        public void Delete() { throw new NotSupportedException("Network datasets are deleted by the host."); }
        public int AttributeCount { get { return _attributes.Length; } }
        public INetworkAttribute get_Attribute(int index) { return _attributes[index]; }

        /// <summary>The file keeps no traffic data, so no data element describes the network.</summary>
        public IDataElement DataElement { get { return null; } }

        private sealed class Attribute : INetworkAttribute
        {
            public Attribute(string line)
            {
                string[] parts = line.Split(',');
                UsageType = (esriNetworkAttributeUsageType)Enum.Parse(typeof(esriNetworkAttributeUsageType), parts[parts.Length - 1].Trim());
            }

            public esriNetworkAttributeUsageType UsageType { get; private set; }
        }
    }
}
