/*
 * Turns a geodatabase field type into the name shown for it in data element dialogs, through one
 * switch that keeps no state between calls.
 */
using System;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.ReportTemplates
{
    public class DEGdbUtilitiesClass : IDEGdbUtilities
    {
        /// <summary>
        /// The name a field type is shown under; throws ArgumentException for a type it does not
        /// know.
        /// </summary>
        public string GetFieldTypeDescription(esriFieldType fieldType)
        {
            // Each listed type has its own case; any other value, including types added later,
            // reaches default and throws, so a new type needs a case here.
            switch (fieldType)
            {
                // The shown names differ from the enum names: SmallInteger is shown as "Short
                // Integer" and Integer as "Long Integer".
                case esriFieldType.esriFieldTypeSmallInteger: return "Short Integer";
                case esriFieldType.esriFieldTypeInteger: return "Long Integer";
                case esriFieldType.esriFieldTypeSingle: return "Float";
                case esriFieldType.esriFieldTypeDouble: return "Double";
                case esriFieldType.esriFieldTypeString: return "Text";
                case esriFieldType.esriFieldTypeDate: return "Date";
                case esriFieldType.esriFieldTypeOID: return "Object ID";
                case esriFieldType.esriFieldTypeGeometry: return "Geometry";
                case esriFieldType.esriFieldTypeBlob: return "Blob";
                case esriFieldType.esriFieldTypeRaster: return "Raster";
                case esriFieldType.esriFieldTypeGUID: return "GUID";
                case esriFieldType.esriFieldTypeGlobalID: return "Global ID";
                case esriFieldType.esriFieldTypeXML: return "XML";
                // The second argument names the parameter, so the exception's ParamName is
                // "fieldType".
                default: throw new ArgumentException("Unknown field type " + fieldType, "fieldType");
            }
        }
    }
}
