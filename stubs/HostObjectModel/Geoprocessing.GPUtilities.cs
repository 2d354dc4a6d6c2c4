// Stand-in for the GIS host's geoprocessing utilities and layer values (ESRI.ArcGIS.Geoprocessing),
// which can't be had here. Values are packed into and unpacked from parameters and layers are
// decoded here; the catalog (opening data by path), the map and the message catalogue are the
// host's, so those calls give the plainest answer (nothing found, a message named by its ID).
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    public interface IGeoProcessorResult
    {
        IGPMessages GetResultMessages();
    }

    /// <summary>A layer given as a tool value.</summary>
    public interface IGPLayer : IGPValue
    {
    }

    /// <summary>Holds a map layer, or only the text it was named by.</summary>
    internal class GPLayer : GPTextValue, IGPLayer
    {
        public ILayer Layer;

        public override string GetAsText()
        {
            return Layer != null ? Layer.Name : Text;
        }

        public override bool IsEmpty()
        {
            return Layer == null && Text.Length == 0;
        }
    }

    /// <summary>Holds a feature layer; its data element is named after the layer and has the feature class's shape type.</summary>
    internal sealed class GPFeatureLayer : GPLayer, IGPFeatureLayer
    {
        public IDEFeatureClass DEFeatureClass
        {
            get
            {
                IFeatureClass featureClass = ((IFeatureLayer)Layer).FeatureClass;
                return new DEFeatureClassClass
                {
                    CatalogPath = Layer.Name,
                    ShapeType = featureClass != null ? featureClass.ShapeType : default(Geometry.esriGeometryType),
                };
            }
        }
    }

    public class GPLayerTypeClass : GPDataType
    {
        protected override IGPValue NewValue() { return new GPLayer(); }
    }

    public interface IGPUtilities
    {
        IGPValue CreateParameterValue(string text, IGPDataType dataType, esriGPParameterDirection direction);
        IGPValue UnpackGPValue(object value);
        void PackGPValue(IGPValue value, object parameter);
        bool IsDerived(object value);
        IGPMessages InternalValidate(IArray paramInfo, IArray values, bool updateValues, bool validateDerived, IGPEnvironmentManager envMgr);
        void InternalValidateValue(IGPParameter parameter, object value, bool updateValues, bool validateDerived, IGPEnvironmentManager envMgr, IGPMessage message);
        IGPLayer MakeGPLayerFromLayer(ILayer layer);
        ILayer DecodeLayer(IGPValue value);
        void DecodeFeatureLayer(IGPValue value, out IFeatureClass featureClass, out IQueryFilter queryFilter);
        IDETable DecodeDETable(IGPValue value);
        bool Exists(IGPValue value);
        void Delete(IGPValue value);
        void RefreshCatalog(IDataElement element);
        IName CreateTableName(string catalogPath);
        IName GetNameObjectFromLocation(string catalogPath);
        IDataElement MakeDataElementFromNameObject(IName name);
        IDataset OpenDatasetFromLocation(string catalogPath);
        IFeatureClass OpenFeatureClassFromString(string catalogPath);
        IFeatureLayer OpenFeatureLayerFromString(string catalogPath);
        ITable OpenTableFromString(string catalogPath);
        IEnumLayer GetMapLayers();
    }

    public class GPUtilitiesClass : IGPUtilities, IGPUtilities3, IGPMessageManager
    {
        public IGPValue CreateParameterValue(string text, IGPDataType dataType, esriGPParameterDirection direction)
        {
            return dataType.CreateValue(text);
        }

        /// <summary>The value of a parameter or environment, or the value itself; null for anything else.</summary>
        public IGPValue UnpackGPValue(object value)
        {
            IGPParameter parameter = value as IGPParameter;
            if (parameter != null)
                return parameter.Value;
            IGPEnvironment environment = value as IGPEnvironment;
            if (environment != null)
                return environment.Value;
            return value as IGPValue;
        }

        public void PackGPValue(IGPValue value, object parameter)
        {
            IGPParameterEdit edit = parameter as IGPParameterEdit;
            if (edit == null)
                throw new ArgumentException("A value can only be packed into a parameter.", "parameter");
            edit.Value = value;
        }

        public bool IsDerived(object value)
        {
            IGPParameter parameter = value as IGPParameter;
            return parameter != null && parameter.ParameterType == esriGPParameterType.esriGPParameterTypeDerived;
        }

        /// <summary>
        /// One message per parameter: an error for a value its data type or domain refuses, empty
        /// otherwise. Empty values are left to the tool's own checks.
        /// </summary>
        public IGPMessages InternalValidate(IArray paramInfo, IArray values, bool updateValues, bool validateDerived, IGPEnvironmentManager envMgr)
        {
            IGPMessages messages = (IGPMessages)new GPMessagesClass();
            messages.InitializeMessages(values.Count);
            for (int i = 0; i < values.Count; i++)
            {
                IGPParameter parameter = values.get_Element(i) as IGPParameter;
                if (parameter != null && parameter.Value != null && !parameter.Value.IsEmpty() && parameter.DataType != null)
                    messages.Replace(i, parameter.DataType.ValidateValue(parameter.Value, parameter.Domain));
            }
            return messages;
        }

        /// <summary>Checking data sources and outputs against the catalog is the host's; the message is left as it is.</summary>
        public void InternalValidateValue(IGPParameter parameter, object value, bool updateValues, bool validateDerived, IGPEnvironmentManager envMgr, IGPMessage message)
        {
        }

        /// <summary>A feature layer gives a feature layer value.</summary>
        public IGPLayer MakeGPLayerFromLayer(ILayer layer)
        {
            return layer is IFeatureLayer ? new GPFeatureLayer { Layer = layer } : new GPLayer { Layer = layer };
        }

        public ILayer DecodeLayer(IGPValue value)
        {
            GPLayer layer = value as GPLayer;
            return layer != null ? layer.Layer : null;
        }

        /// <summary>The feature class of a layer value; the layer's own filter is the host's, so the filter is null.</summary>
        public void DecodeFeatureLayer(IGPValue value, out IFeatureClass featureClass, out IQueryFilter queryFilter)
        {
            IFeatureLayer layer = DecodeLayer(value) as IFeatureLayer;
            featureClass = layer != null ? layer.FeatureClass : null;
            queryFilter = null;
        }

        public IDETable DecodeDETable(IGPValue value)
        {
            IDETable table = value as IDETable;
            if (table != null)
                return table;
            IGPTableView view = value as IGPTableView;
            return view != null ? view.DETable : null;
        }

        // Finding, opening and deleting data by catalog path is the host's catalog: nothing is
        // found here and there is nothing to delete or refresh.

        public bool Exists(IGPValue value)
        {
            return false;
        }

        public void Delete(IGPValue value)
        {
        }

        public void RefreshCatalog(IDataElement element)
        {
        }

        public IName CreateTableName(string catalogPath)
        {
            return null;
        }

        public IName GetNameObjectFromLocation(string catalogPath)
        {
            return null;
        }

        public IDataElement MakeDataElementFromNameObject(IName name)
        {
            return null;
        }

        public IDataset OpenDatasetFromLocation(string catalogPath)
        {
            return null;
        }

        public IFeatureClass OpenFeatureClassFromString(string catalogPath)
        {
            return null;
        }

        public IFeatureLayer OpenFeatureLayerFromString(string catalogPath)
        {
            return null;
        }

        public ITable OpenTableFromString(string catalogPath)
        {
            return null;
        }

        /// <summary>There is no map here.</summary>
        public IEnumLayer GetMapLayers()
        {
            return null;
        }

        /// <summary>The environment of that name (ignoring case) in an array of environments, or null.</summary>
        public IGPEnvironment GetEnvironment(IArray environments, string name)
        {
            for (int i = 0; environments != null && i < environments.Count; i++)
            {
                IGPEnvironment environment = environments.get_Element(i) as IGPEnvironment;
                if (environment != null && string.Equals(environment.Name, name, StringComparison.OrdinalIgnoreCase))
                    return environment;
            }
            return null;
        }

        /// <summary>The message texts are the host's message catalogue; a message is named by its ID here.</summary>
        public string GetMessage(int id)
        {
            return "Message " + id;
        }

        public void AddMessage(esriGPMessageType type, int id, IGPMessages messages)
        {
            messages.Add(new GPMessageClass(type, GetMessage(id)));
        }

        public void AddMessage1Args(esriGPMessageType type, int id, string arg, IGPMessages messages)
        {
            messages.Add(new GPMessageClass(type, GetMessage(id) + ": " + arg));
        }

        public void AddMessageText(esriGPMessageType type, int id, string text, IGPMessages messages)
        {
            messages.Add(new GPMessageClass(type, text));
        }

        public void SetMessage1Args(esriGPMessageType type, int id, string arg, int index, IGPMessages messages)
        {
            messages.Replace(index, new GPMessageClass(type, GetMessage(id) + ": " + arg));
        }

        public void SetMessageText(esriGPMessageType type, int id, string text, int index, IGPMessages messages)
        {
            messages.Replace(index, new GPMessageClass(type, text));
        }
    }
}
