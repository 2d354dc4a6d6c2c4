// Stand-in for the GIS host's Add Field tool (ESRI.ArcGIS.Geoprocessing), which can't be had here.
// It takes a layer value as its table and adds the field to the in-memory table behind the layer.
using System;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    /// <summary>
    /// Adds a field to a table through the geoprocessing tool interface: ParameterInfo declares
    /// five parameters, Validate requires the first two, and Execute appends the field, reporting
    /// any failure as an error message. Unlike the host's Add Field tool, which accepts tables and
    /// feature classes, this stub only works on a feature layer backed by a MemoryTable.
    /// </summary>
    public class GPAddFieldClass : IGPFunction
    {
        private static readonly string[] s_types = { "TEXT", "FLOAT", "DOUBLE", "SHORT", "LONG", "DATE", "BLOB" };
        private static readonly esriFieldType[] s_fieldTypes =
        {
            esriFieldType.esriFieldTypeString, esriFieldType.esriFieldTypeSingle, esriFieldType.esriFieldTypeDouble,
            esriFieldType.esriFieldTypeSmallInteger, esriFieldType.esriFieldTypeInteger, esriFieldType.esriFieldTypeDate,
            esriFieldType.esriFieldTypeBlob,
        };

        /// <summary>in_table, field_name, field_type (coded), field_precision, field_scale.</summary>
        public IArray ParameterInfo
        {
            get
            {
                var types = new GPCodedValueDomainClass();
                foreach (string type in s_types)
                    types.AddStringCode(type, type);
                IArray parameters = new ArrayClass();
                parameters.Add(Parameter("in_table", new GPLayerTypeClass(), null));
                parameters.Add(Parameter("field_name", new GPStringTypeClass(), null));
                parameters.Add(Parameter("field_type", new GPStringTypeClass(), types));
                parameters.Add(Parameter("field_precision", new GPLongTypeClass(), null));
                parameters.Add(Parameter("field_scale", new GPLongTypeClass(), null));
                return parameters;
            }
        }

        private static GPParameterClass Parameter(string name, IGPDataType type, IGPDomain domain)
        {
            return new GPParameterClass { Name = name, DisplayName = name, DataType = type, Domain = domain, Value = type.CreateValue("") };
        }

        /// <summary>The values' own checks, and a table and field name must be given.</summary>
        public IGPMessages Validate(IArray paramvalues, bool updateValues, IGPEnvironmentManager envMgr)
        {
            IGPMessages messages = new GPUtilitiesClass().InternalValidate(ParameterInfo, paramvalues, updateValues, false, envMgr);
            for (int i = 0; i < 2; i++)
            {
                IGPValue value = ((IGPParameter)paramvalues.get_Element(i)).Value;
                if (value == null || value.IsEmpty())
                    messages.Replace(i, new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, "A value is required."));
            }
            return messages;
        }

        public void Execute(IArray paramvalues, ITrackCancel trackCancel, IGPEnvironmentManager envMgr, IGPMessages message)
        {
            Func<int, string> text = i => ((IGPParameter)paramvalues.get_Element(i)).Value.GetAsText();
            try
            {
                IFeatureLayer layer = new GPUtilitiesClass().DecodeLayer(((IGPParameter)paramvalues.get_Element(0)).Value) as IFeatureLayer;
                MemoryTable table = layer != null ? layer.FeatureClass as MemoryTable : null;
                if (table == null)
                    throw new ArgumentException("The input is not a table.");
                var field = new FieldClass { Name = text(1), Type = s_fieldTypes[Array.IndexOf(s_types, text(2))] };
                int number;
                if (int.TryParse(text(3), out number))
                    field.Precision = number;
                if (int.TryParse(text(4), out number))
                    field.Scale = number;
                table.AppendField(field);
            }
            catch (Exception e)
            {
                message.Add(new GPMessageClass(esriGPMessageType.esriGPMessageTypeError, e.Message));
            }
        }
    }
}
