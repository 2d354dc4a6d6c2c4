using System;
using System.IO;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Geodatabase;

namespace dalraRa.Common.Tests
{
    /// <summary>A new temporary folder, deleted with everything in it on dispose.</summary>
    sealed class TempFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "g3_" + Guid.NewGuid().ToString("N"));

        public TempFolder() { Directory.CreateDirectory(Path); }

        public void Dispose() { Directory.Delete(Path, true); }
    }

    /// <summary>Sets a global setting in the registry and puts back the old value on dispose.</summary>
    sealed class GlobalSetting : IDisposable
    {
        readonly string m_name;
        readonly object m_old;

        public GlobalSetting(string name, object value)
        {
            m_name = name;
            m_old = BARegistryUtilities.GetGlobalProperty(name);
            BARegistryUtilities.SetGlobalProperty(name, value);
        }

        public void Dispose() { BARegistryUtilities.SetGlobalProperty(m_name, m_old); }
    }

    static class GeoprocessingData
    {
        /// <summary>A polygon feature class (OBJECTID, SHAPE) in a new in-memory file geodatabase.</summary>
        public static IFeatureClass NewFeatureClass(string name)
        {
            var workspace = (IFeatureWorkspace)new FileGDBWorkspaceFactoryClass().OpenFromFile("g3_" + Guid.NewGuid().ToString("N") + ".gdb", 0);
            IFields fields;
            string shapeField;
            GPFunctionUtilities.CreateBasicFields1(ESRI.ArcGIS.Geometry.esriGeometryType.esriGeometryPolygon, null, out fields, out shapeField);
            return workspace.CreateFeatureClass(name, fields, null, null, esriFeatureType.esriFTSimple, shapeField, "");
        }
    }
}
