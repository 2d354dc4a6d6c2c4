/*
 * Holds the shared constant "Business Search", so geoprocessing code can reference this category
 * name instead of repeating the literal.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Display;

using dalraRa;
using System.Resources;
using BAInterfaces;
using BACommonInterfacesLib;


using dalraRa.LoggingTables;
using dalraRa.DataAccessLayer;

namespace dalraRa.Common
{
    public class GPCategoryNames
    {
        public const string BusinessSearch = "Business Search";
    }
}
