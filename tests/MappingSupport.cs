using System;
using System.Globalization;
using System.IO;
using System.Threading;
using BADatasetsManagerLib;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Microsoft.Win32;

namespace dalraRa.Common.Tests
{
    /// <summary>A temp folder holding an empty locator file, Streets.loc; deleted on dispose.</summary>
    sealed class TempLocatorFile : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "g4_" + Guid.NewGuid().ToString("N"));
        public readonly string LocPath;

        public TempLocatorFile()
        {
            Directory.CreateDirectory(Folder);
            LocPath = Path.Combine(Folder, "Streets.loc");
            File.WriteAllText(LocPath, "");
        }

        public void Dispose() { Directory.Delete(Folder, true); }
    }

    /// <summary>
    /// A global setting (registry value) set for a test, or removed when the value is null; restored
    /// on dispose, its key dropped if it was made for it.
    /// </summary>
    sealed class TempGlobalValue : IDisposable
    {
        static readonly string GlobalKey = BARegistryUtilities.BA_KEY_PATH + @"\" + BARegistryUtilities.BA_GLOBAL_PROPERTIES_KEY_NAME;
        readonly string name;
        readonly object former;
        readonly bool keyMade;

        public TempGlobalValue(string name, string value)
        {
            this.name = name;
            keyMade = Registry.CurrentUser.OpenSubKey(GlobalKey) == null;
            using (var key = Registry.CurrentUser.CreateSubKey(GlobalKey))
            {
                former = key.GetValue(name);
                if (value == null) key.DeleteValue(name, false);
                else key.SetValue(name, value);
            }
        }

        public void Dispose()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(GlobalKey))
            {
                if (former == null) key.DeleteValue(name, false);
                else key.SetValue(name, former);
            }
            if (keyMade)
                Registry.CurrentUser.DeleteSubKeyTree(GlobalKey, false);
        }
    }

    /// <summary>The thread's culture set for a test; restored on dispose.</summary>
    sealed class TempCulture : IDisposable
    {
        readonly CultureInfo former = Thread.CurrentThread.CurrentCulture;

        public TempCulture(string name) { Thread.CurrentThread.CurrentCulture = new CultureInfo(name); }

        public void Dispose() { Thread.CurrentThread.CurrentCulture = former; }
    }

    /// <summary>
    /// A dataset the dataset manager lists, made current; on dispose it is unlisted, its registry
    /// settings dropped and the former current dataset restored.
    /// </summary>
    sealed class TempDataset : IDisposable
    {
        public readonly string ID = "G4_" + Guid.NewGuid().ToString("N");
        readonly DSDataset dataset;
        readonly TempGlobalValue current;

        public TempDataset()
        {
            dataset = new DSDataset { ID = ID };
            DSManagerFactoryClass.Datasets.Add(dataset);
            current = new TempGlobalValue("Default Dataset ID", ID);
        }

        public void Set(string name, string value) { new BADatasetProperties(ID).SetProperty(name, value); }

        public void Dispose()
        {
            DSManagerFactoryClass.Datasets.Remove(dataset);
            BARegistryUtilities.DeleteDatasetsSubKey(ID);
            current.Dispose();
        }
    }

    /// <summary>The host's view of a map: it keeps its extent and records what it is asked to draw.</summary>
    sealed class HostView : IActiveView
    {
        public IEnvelope Extent { get; set; }
        public IMap FocusMap { get; } = new MapClass();
        public tagRECT Drawn;
        public int Dpi;

        public void Output(int hDC, int dpi, ref tagRECT pixelBounds, object visibleBounds, object trackCancel)
        {
            Dpi = dpi;
            Drawn = pixelBounds;
        }
    }

    /// <summary>The host's feature layer as the selection it holds.</summary>
    sealed class HostSelection : IFeatureSelection
    {
        public ISelectionSet SelectionSet { get; set; }
    }

    static class MappingData
    {
        public static IEnvelope Envelope(double xMin, double yMin, double xMax, double yMax)
        {
            var env = new EnvelopeClass();
            env.PutCoords(xMin, yMin, xMax, yMax);
            return env;
        }

        /// <summary>A new workspace of the in-memory geodatabase.</summary>
        public static IFeatureWorkspace NewWorkspace()
        {
            return (IFeatureWorkspace)new FileGDBWorkspaceFactoryClass().OpenFromFile("g4_" + Guid.NewGuid().ToString("N") + ".gdb", 0);
        }

        public static IField Field(string name, esriFieldType type)
        {
            return new FieldClass { Name = name, Type = type, Length = 50 };
        }

        /// <summary>A feature class of the given shape type and fields (an object ID and Shape first), holding features without shapes of the given values.</summary>
        public static IFeatureClass FeatureClass(IFeatureWorkspace ws, esriGeometryType shapeType, IField[] fields, params object[][] rows)
        {
            var all = new FieldsClass();
            all.AddField(Field("OBJECTID", esriFieldType.esriFieldTypeOID));
            all.AddField(new FieldClass { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry, GeometryDef = new GeometryDefClass { GeometryType_2 = shapeType } });
            foreach (var f in fields)
                all.AddField(f);
            IFeatureClass fc = ws.CreateFeatureClass("fc" + Guid.NewGuid().ToString("N"), all, new UIDClass(), null, esriFeatureType.esriFTSimple, "Shape", "");
            foreach (var values in rows)
            {
                IFeature feature = fc.CreateFeature();
                for (int i = 0; i < values.Length; i++)
                    feature.set_Value(i + 2, values[i]);
                feature.Store();
            }
            return fc;
        }

        /// <summary>A table of the given fields (an object ID first) holding the given rows.</summary>
        public static ITable Table(IFeatureWorkspace ws, string name, IField[] fields, params object[][] rows)
        {
            var all = new FieldsClass();
            all.AddField(Field("OBJECTID", esriFieldType.esriFieldTypeOID));
            foreach (var f in fields)
                all.AddField(f);
            ITable table = ws.CreateTable(name, all, new UIDClass(), null, "");
            ICursor insert = table.Insert(false);
            foreach (var values in rows)
            {
                IRowBuffer buffer = table.CreateRowBuffer();
                for (int i = 0; i < values.Length; i++)
                    buffer.set_Value(i + 1, values[i]);
                insert.InsertRow(buffer);
            }
            return table;
        }
    }
}
