// Stand-in for the sibling library that manages the installed demographic datasets and checks
// their licences, which can't be had here. Its datasets are the ones registered in
// DSManagerFactoryClass.Datasets (none until a caller adds one), built from the classes below.
// The licence checker never grants a licence; the data query opens the layers of its datasets.
using System;
using System.Collections.Generic;
using BABusinessObjectsLib;
using BACommonInterfacesLib;
using dalraRa.Common;
using ESRI.ArcGIS.Geodatabase;

namespace BADatasetsManagerLib
{
    public class DSManagerFactoryClass : IDSManagerFactory
    {
        /// <summary>
        /// The datasets every manager lists.
        /// </summary>
        public static List<DSDataset> Datasets { get; } = new List<DSDataset>();

        public IDSManager CreateDSManager(string configuration)
        {
            return new DSManager();
        }

        private class DSManager : IDSManager, IDSDatasets
        {
            public IDSDatasets Datasets
            {
                get { return this; }
            }

            public int Count
            {
                get { return DSManagerFactoryClass.Datasets.Count; }
            }

            public IDSDataset get_Dataset(int index)
            {
                return DSManagerFactoryClass.Datasets[index];
            }

            /// <summary>
            /// Returns null for an ID no dataset has.
            /// </summary>
            public IDSDataset FindDatasetByID(string datasetID)
            {
                return DSManagerFactoryClass.Datasets.Find(d => string.Equals(d.ID, datasetID, StringComparison.OrdinalIgnoreCase));
            }
        }
    }

    /// <summary>
    /// Never grants a licence: the check runs (0) and answers not licensed.
    /// </summary>
    public class LicenseCheckerClass : ILicenseChecker
    {
        public int IsLicensedDataset(IDataset dataset, out bool licensed)
        {
            licensed = false;
            return 0;
        }
    }

    /// <summary>
    /// The data query of the dataset manager: opens the feature class of a dataset layer, named by
    /// its FileToFind property, in the first data folder of the dataset that holds the layer's file
    /// (FileToFind with the extension of its workspace type).
    /// </summary>
    public class DataQueryClass : IDataQuery
    {
        /// <summary>The workspace factory and file extension of each workspace type it opens.</summary>
        private static readonly Dictionary<string, Tuple<esriBAWorkspaceFactoryTypes, string>> s_workspaceTypes = new Dictionary<string, Tuple<esriBAWorkspaceFactoryTypes, string>>
        {
            { "SDCWorkspace", Tuple.Create(esriBAWorkspaceFactoryTypes.esriBAWorkspaceFactorySde, ".sdc") },
            { "BDSWorkspace", Tuple.Create(esriBAWorkspaceFactoryTypes.esriBABDSWorkspaceFactory, ".bds") },
            { "ShapefileWorkspace", Tuple.Create(esriBAWorkspaceFactoryTypes.esriBAShapefileWorkspaceFactory, ".shp") },
        };

        public DataQueryClass(int hWnd)
        {
        }

        public IFeatureClass get_FeatureClass(string layerID, string datasetID)
        {
            IDSDataset dataset = DatasetUtilities.GetDataset(datasetID);
            IDSLayer layer = dataset.Layers.FindLayerByID(layerID);
            Tuple<esriBAWorkspaceFactoryTypes, string> type = s_workspaceTypes[layer.WorkspaceType];
            string name = layer.WorkspaceProperties.GetValueByName("FileToFind");
            string folder = DatasetUtilities.GetFilePath2(layer, dataset, name + type.Item2);
            IWorkspace workspace = new BAWorkspaceFactoryProviderClass().GetWorkspaceFactory(type.Item1).OpenFromFile(folder, 0);
            return ((IFeatureWorkspace)workspace).OpenFeatureClass(name);
        }
    }

    public class DSDataset : IDSDataset
    {
        public string ID { get; set; }
        public string DefaultHierarchy { get; set; } = "";
        public string PresetDataDir { get; set; } = "";
        public DSLayers Layers { get; } = new DSLayers();
        public DSTasks Tasks { get; } = new DSTasks();

        IDSLayers IDSDataset.Layers { get { return Layers; } }
        IDSTasks IDSDataset.Tasks { get { return Tasks; } }
    }

    public class DSLayer : IDSLayer
    {
        public string ID { get; set; }
        public string LayerName { get; set; }
        public string PathType { get; set; }
        public string WorkspaceType { get; set; }
        public DSSimpleProperties WorkspaceProperties { get; } = new DSSimpleProperties();

        IDSSimpleProperties IDSLayer.WorkspaceProperties { get { return WorkspaceProperties; } }
    }

    public class DSLayers : List<DSLayer>, IDSLayers
    {
        /// <summary>
        /// Returns null for an ID no layer has.
        /// </summary>
        public IDSLayer FindLayerByID(string layerID)
        {
            return Find(l => string.Equals(l.ID, layerID, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class DSTask : IDSTask
    {
        public string ID { get; set; }
        public string Type { get; set; }
        public DSSimpleProperties SimpleProperties { get; } = new DSSimpleProperties();
        public DSComplexProperties ComplexProperties { get; } = new DSComplexProperties();
        public DSArrayProperties ArrayProperties { get; } = new DSArrayProperties();
        public DSTasks SubTasks { get; } = new DSTasks();

        IDSSimpleProperties IDSTask.SimpleProperties { get { return SimpleProperties; } }
        IDSComplexProperties IDSTask.ComplexProperties { get { return ComplexProperties; } }
        IDSArrayProperties IDSTask.ArrayProperties { get { return ArrayProperties; } }
        IDSTasks IDSTask.SubTasks { get { return SubTasks; } }
    }

    /// <summary>
    /// Tasks in order; lookups return null when nothing matches.
    /// </summary>
    public class DSTasks : List<DSTask>, IDSTasks
    {
        public IDSTask FindTaskByID(string taskID)
        {
            return Find(t => string.Equals(t.ID, taskID, StringComparison.OrdinalIgnoreCase));
        }

        public IDSTask FindTaskByType(string taskType)
        {
            return Find(t => string.Equals(t.Type, taskType, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Name and value pairs in the order added.
    /// </summary>
    public class DSSimpleProperties : IDSSimpleProperties
    {
        private readonly List<string> m_names = new List<string>();
        private readonly List<string> m_values = new List<string>();

        public void Add(string name, string value)
        {
            m_names.Add(name);
            m_values.Add(value);
        }

        public int Count
        {
            get { return m_names.Count; }
        }

        public string[] PropertyName
        {
            get { return m_names.ToArray(); }
        }

        public string[] PropertyValue
        {
            get { return m_values.ToArray(); }
        }

        public string get_PropertyValue(int index)
        {
            return m_values[index];
        }

        public string GetValueByName(string name)
        {
            int index = m_names.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            return index < 0 ? "" : m_values[index];
        }
    }

    public class DSComplexProperty : IDSComplexProperty
    {
        public string Name { get; set; }
        public DSSimpleProperties SimpleProperties { get; } = new DSSimpleProperties();
        public DSComplexProperties ComplexProperties { get; } = new DSComplexProperties();
        public DSArrayProperties ArrayProperties { get; } = new DSArrayProperties();

        IDSSimpleProperties IDSComplexProperty.SimpleProperties { get { return SimpleProperties; } }
        IDSComplexProperties IDSComplexProperty.ComplexProperties { get { return ComplexProperties; } }
        IDSArrayProperties IDSComplexProperty.ArrayProperties { get { return ArrayProperties; } }
    }

    public class DSComplexProperties : List<DSComplexProperty>, IDSComplexProperties
    {
        public IDSComplexProperty get_Property(int index)
        {
            return this[index];
        }

        public IDSComplexProperty GetProperty(int index)
        {
            return this[index];
        }

        /// <summary>
        /// Returns null for a name not there.
        /// </summary>
        public IDSComplexProperty GetPropertyByName(string name)
        {
            return Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// A named list of complex properties.
    /// </summary>
    public class DSArrayProperty : DSComplexProperties, IDSArrayProperty
    {
        public string Name { get; set; }
    }

    public class DSArrayProperties : List<DSArrayProperty>, IDSArrayProperties
    {
        public IDSArrayProperty GetProperty(int index)
        {
            return this[index];
        }

        /// <summary>
        /// Returns null for a name not there.
        /// </summary>
        public IDSArrayProperty GetPropertyByName(string name)
        {
            return Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
