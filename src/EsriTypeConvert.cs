/*
 * Converts field types between the geodatabase enum and the reporting DataType in both directions,
 * throwing NotSupportedException for types with no counterpart.
 */
using ESRI.ArcGIS.Geodatabase;
using System;
using dalraRa.ReportingCoreBase;

namespace dalraRa.Common
{
    public static class EsriTypeConvert
    {
        /// <summary>
        /// Single and SmallInteger widen to DOUBLE and INT, so converting them back gives Double
        /// and Integer rather than the original type.
        /// </summary>
        public static DataType GetDataType(esriFieldType fieldType)
        {
            switch (fieldType)
            {
                // Date and DATETIME map to each other in both directions, so a round trip keeps
                // the type.
                case esriFieldType.esriFieldTypeDate:
                    return DataType.DATETIME;
                case esriFieldType.esriFieldTypeDouble:
                case esriFieldType.esriFieldTypeSingle:
                    return DataType.DOUBLE;
                case esriFieldType.esriFieldTypeInteger:
                case esriFieldType.esriFieldTypeSmallInteger:
                    return DataType.INT;
                case esriFieldType.esriFieldTypeString:
                    return DataType.TEXT;
                // Geometry, OID, blob and any other type not listed above are rejected.
                default:
                    throw new NotSupportedException();
            }

        }

        /// <summary>
        /// Each DataType maps to one geodatabase type: TEXT to String, DOUBLE to Double and INT to
        /// Integer.
        /// </summary>
        public static esriFieldType GetEsriType(DataType dataType)
        {
            
                switch (dataType)
                {
                    case DataType.TEXT:
                        return esriFieldType.esriFieldTypeString;
                    case DataType.DATETIME:
                        return esriFieldType.esriFieldTypeDate;
                    case DataType.DOUBLE:
                        return esriFieldType.esriFieldTypeDouble;
                    case DataType.INT:
                        return esriFieldType.esriFieldTypeInteger;
                    default:
                        throw new NotSupportedException();
                }
            
        }

        
    }
}
