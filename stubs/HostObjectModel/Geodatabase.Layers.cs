// Stand-in for the GIS host's feature layers, which can't be had here. Every file that uses them
// imports this namespace, one (BACommonInterfacesLib.cs) not Carto, so they are declared here. A
// feature layer is a plain holder of its feature class, settings, extensions and transparency, and
// is the dataset of its feature class; drawing is the host's engine.
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    public interface IEnumLayer
    {
        ILayer Next();
        void Reset();
    }

    public interface IFeatureLayer : ILayer
    {
        string DisplayField { get; set; }
        IFeatureClass FeatureClass { get; set; }
        IFeatureCursor Search(IQueryFilter filter, bool recycling);
        bool Selectable { get; set; }
    }

    public interface IFeatureLayerDefinition
    {
        string DefinitionExpression { get; }
    }

    public interface IGeoFeatureLayer : IFeatureLayer
    {
        IFeatureClass DisplayFeatureClass { get; }
        IFeatureRenderer Renderer { get; set; }
        UID RendererPropertyPageClassID { get; set; }
        IFeatureCursor SearchDisplayFeatures(IQueryFilter filter, bool recycling);
    }

    /// <summary>
    /// A feature layer over a feature class. Searches add the definition expression to the
    /// filter's where clause; the layer shows every field of its class under the field's alias.
    /// As a dataset it answers for its feature class.
    /// </summary>
    public class FeatureLayer : IGeoFeatureLayer, IFeatureLayerDefinition, ITableFields, IDataset, ILayerExtensions, ILayerEffects
    {
        private string _name;
        private readonly List<object> _extensions = new List<object>();

        public FeatureLayer()
        {
            Selectable = true;
            DefinitionExpression = "";
        }

        public IFeatureClass FeatureClass { get; set; }
        public IFeatureClass DisplayFeatureClass { get { return FeatureClass; } }

        /// <summary>The class's name until one is set.</summary>
        public string Name
        {
            get { return _name ?? (FeatureClass is IDataset ? ((IDataset)FeatureClass).Name : ""); }
            set { _name = value; }
        }

        public string DisplayField { get; set; }
        public bool Selectable { get; set; }
        public string DefinitionExpression { get; set; }
        public IFeatureRenderer Renderer { get; set; }
        public UID RendererPropertyPageClassID { get; set; }
        public int Transparency { get; set; }

        public int ExtensionCount { get { return _extensions.Count; } }
        public object get_Extension(int index) { return _extensions[index]; }
        public void AddExtension(object extension) { _extensions.Add(extension); }

        private IDataset Dataset { get { return (IDataset)FeatureClass; } }
        string IDataset.BrowseName { get { return Dataset.BrowseName; } }
        bool IDataset.CanDelete() { return Dataset.CanDelete(); }
        void IDataset.Delete() { Dataset.Delete(); }
        IName IDataset.FullName { get { return Dataset.FullName; } }
        string IDataset.Name { get { return Dataset.Name; } }
        IPropertySet IDataset.PropertySet { get { return Dataset.PropertySet; } }
        IWorkspace IDataset.Workspace { get { return Dataset.Workspace; } }

        public IFeatureCursor Search(IQueryFilter filter, bool recycling)
        {
            if (string.IsNullOrWhiteSpace(DefinitionExpression))
                return FeatureClass.Search(filter, recycling);
            var defined = filter is IClone ? (IQueryFilter)((IClone)filter).Clone() : new QueryFilterClass();
            defined.WhereClause = string.IsNullOrWhiteSpace(defined.WhereClause)
                ? DefinitionExpression
                : DefinitionExpression + " AND " + defined.WhereClause;
            return FeatureClass.Search(defined, recycling);
        }

        public IFeatureCursor SearchDisplayFeatures(IQueryFilter filter, bool recycling)
        {
            return Search(filter, recycling);
        }

        public int FieldCount { get { return FeatureClass.Fields.FieldCount; } }
        public IField get_Field(int index) { return FeatureClass.Fields.get_Field(index); }
        public int FindField(string name) { return FeatureClass.FindField(name); }

        public IFieldInfo get_FieldInfo(int index) { return new LayerFieldInfo(get_Field(index).AliasName); }

        public IReadOnlyList<IFieldInfo> FieldInfo
        {
            get { return Enumerable.Range(0, FieldCount).Select(get_FieldInfo).ToList(); }
        }

        private sealed class LayerFieldInfo : IFieldInfo
        {
            public LayerFieldInfo(string alias) { Alias = alias; }

            public string Alias { get; private set; }
        }
    }

    public class FeatureLayerClass : FeatureLayer
    {
    }
}
