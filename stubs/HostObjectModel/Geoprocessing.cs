// Stand-in for the GIS host's ESRI.ArcGIS.Geoprocessing namespace (tool interfaces, field and
// feature-layer parameter types, toolboxes), which can't be had here. Domains and values keep what
// is set on them; running host tools is the host's work.
using System;
using System.Collections.Generic;
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geoprocessing
{
    /// <summary>A geoprocessing tool: its parameters, their validation and its run.</summary>
    public interface IGPFunction
    {
        IArray ParameterInfo { get; }
        IGPMessages Validate(IArray paramvalues, bool updateValues, IGPEnvironmentManager envMgr);
        void Execute(IArray paramvalues, ITrackCancel trackCancel, IGPEnvironmentManager envMgr, IGPMessages message);
    }

    public interface IGPTool
    {
    }

    public interface IGPFunctionTool
    {
        IGPFunction Function { get; }
    }

    public interface IGPUtilities3
    {
        IGPEnvironment GetEnvironment(IArray environments, string name);
    }

    public interface IGPFieldInfo
    {
        int FindFieldByNewName(string newName);
        string GetFieldName(int index);
    }

    public interface IGPFeatureLayer : IGPLayer
    {
        IDEFeatureClass DEFeatureClass { get; }
    }

    /// <summary>The parameter type of feature layers; its values are feature-layer values.</summary>
    public class GPFeatureLayerTypeClass : IGPDataType
    {
        public IGPValue CreateValue(string text)
        {
            var value = new GPFeatureLayerValue();
            value.SetAsText(text);
            return value;
        }

        /// <summary>
        /// A feature-layer value passes, or fails with the domain's message when a domain is given;
        /// any other value fails.
        /// </summary>
        public IGPMessage ValidateValue(IGPValue value, IGPDomain domain)
        {
            if (!(value is IGPFeatureLayer))
            {
                return new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "The value is not a feature layer.");
            }
            return domain != null ? domain.MemberOf(value) : new GPMessageClass(esriGPMessageType.esriGPMessageTypeEmpty, "");
        }
    }

    /// <summary>A feature layer given by its text (name or path); the host resolves it to data.</summary>
    internal class GPFeatureLayerValue : IGPValue, IGPFeatureLayer
    {
        private string m_text = "";

        public IDEFeatureClass DEFeatureClass
        {
            get { return null; }
        }

        public string GetAsText()
        {
            return m_text;
        }

        public bool IsEmpty()
        {
            return m_text.Length == 0;
        }

        public IGPMessage SetAsText(string text)
        {
            m_text = text ?? "";
            return new GPMessageClass(esriGPMessageType.esriGPMessageTypeEmpty, "");
        }
    }

    public interface IGPFieldDomain
    {
        void AddType(esriFieldType fieldType);
        int KeyFieldCount { get; }
        string get_KeyField(int index);
    }

    /// <summary>The field types a field parameter accepts, in the order added.</summary>
    public class GPFieldDomainClass : IGPFieldDomain, IGPDomain
    {
        private readonly List<esriFieldType> m_types = new List<esriFieldType>();
        private readonly List<string> m_keyFields = new List<string>();

        public void AddType(esriFieldType fieldType)
        {
            if (!m_types.Contains(fieldType))
            {
                m_types.Add(fieldType);
            }
        }

        public int TypeCount
        {
            get { return m_types.Count; }
        }

        public esriFieldType get_Type(int index)
        {
            return m_types[index];
        }

        public int KeyFieldCount
        {
            get { return m_keyFields.Count; }
        }

        public string get_KeyField(int index)
        {
            return m_keyFields[index];
        }

        /// <summary>
        /// Field values carry only the field's name here, so any field passes; checking the field's
        /// type against the table is the host's validation.
        /// </summary>
        public IGPMessage MemberOf(IGPValue value)
        {
            return new GPMessageClass(esriGPMessageType.esriGPMessageTypeEmpty, "");
        }
    }


    public interface IGPToolbox
    {
    }

    public interface IToolboxWorkspace
    {
        IGPToolbox OpenToolbox(string name);
        IGPToolbox CreateToolbox(string name, string alias);
    }

    /// <summary>Opens a folder as a workspace of toolboxes, each a "name.tbx" file holding its alias.</summary>
    public class ToolboxWorkspaceFactoryClass : IWorkspaceFactory
    {
        public IWorkspace OpenFromFile(string path, int hWnd)
        {
            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException("No toolbox folder at " + path);
            }
            return new ToolboxWorkspace(this, path);
        }

        /// <summary>The callers create the folder before opening it, so only opening by path is supported.</summary>
        public IWorkspaceName Create(string parentDirectory, string name, IPropertySet connectionProperties, int hWnd)
        {
            throw new NotSupportedException("Create the toolbox folder, then open it.");
        }

        public IWorkspace Open(IPropertySet connectionProperties, int hWnd)
        {
            throw new NotSupportedException("Open a toolbox folder by its path.");
        }

        public UID GetClassID()
        {
            return new UIDClass { Value = GetType().GUID.ToString("B") };
        }

        private class ToolboxWorkspace : IWorkspace, IToolboxWorkspace
        {
            private readonly IWorkspaceFactory m_factory;

            public ToolboxWorkspace(IWorkspaceFactory factory, string path)
            {
                m_factory = factory;
                PathName = path;
            }

            public string PathName { get; private set; }

            public string Name
            {
                get { return Path.GetFileName(PathName); }
            }

            public esriWorkspaceType Type
            {
                get { return esriWorkspaceType.esriFileSystemWorkspace; }
            }

            public IWorkspaceFactory WorkspaceFactory
            {
                get { return m_factory; }
            }

            public bool IsDirectory()
            {
                return true;
            }

            /// <summary>A toolbox folder holds no datasets.</summary>
            public IEnumDataset get_Datasets(esriDatasetType datasetType)
            {
                throw new NotSupportedException("A toolbox folder holds no datasets.");
            }

            public IEnumDatasetName get_DatasetNames(esriDatasetType datasetType)
            {
                throw new NotSupportedException("A toolbox folder holds no datasets.");
            }

            public IGPToolbox OpenToolbox(string name)
            {
                string file = ToolboxFile(name);
                if (!File.Exists(file))
                {
                    throw new FileNotFoundException("No toolbox " + name, file);
                }
                return new Toolbox();
            }

            public IGPToolbox CreateToolbox(string name, string alias)
            {
                File.WriteAllText(ToolboxFile(name), alias ?? "");
                return new Toolbox();
            }

            private string ToolboxFile(string name)
            {
                return Path.Combine(PathName, name.EndsWith(".tbx", StringComparison.OrdinalIgnoreCase) ? name : name + ".tbx");
            }
        }

        private class Toolbox : IGPToolbox
        {
        }
    }
}
