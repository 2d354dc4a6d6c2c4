/*
 * Creates empty polygon feature classes for the geoprocessing tests. Each one lives in a new file
 * geodatabase whose name carries a fresh GUID, so separate calls get separate workspaces.
 */
using System;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common.Tests
{
    static class GeoprocessingData
    {
        /// <summary>A polygon feature class (OBJECTID, SHAPE) in a new in-memory file geodatabase.</summary>
        public static IFeatureClass NewFeatureClass(string name)
        {
            var workspace = (IFeatureWorkspace)new FileGDBWorkspaceFactoryClass().OpenFromFile("g3_" + Guid.NewGuid().ToString("N") + ".gdb", 0);
            IFields fields;
            string shapeField;
            // The basic field set is built first because CreateFeatureClass needs the shape field
            // name it returns.
            GPFunctionUtilities.CreateBasicFields1(ESRI.ArcGIS.Geometry.esriGeometryType.esriGeometryPolygon, null, out fields, out shapeField);
            return workspace.CreateFeatureClass(name, fields, null, null, esriFeatureType.esriFTSimple, shapeField, "");
        }
    }
}
